/*
 * Keeps the slider value within min and max, reapplied each frame in LateUpdate.
 */
using UnityEngine;

public class SliderClamp : MonoBehaviour {

	public UISlider slider;
	public float min;
	public float max;

	void LateUpdate () {
		slider.value = Mathf.Clamp (slider.value, min, max);
	}
}
