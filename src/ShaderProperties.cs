/*
 * Component whose only state is a Shader reference, settable in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class ShaderProperties : MonoBehaviour
{
	public Shader shader;
}
