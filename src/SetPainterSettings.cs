/*
 * SetColor forwards a color to any SetBrushColor method on this object's components via
 * SendMessage.
 */
using UnityEngine;

public class SetPainterSettings : MonoBehaviour {

	public static SetPainterSettings I;
	

	public void SetColor(Color color)
	{
		this.SendMessage("SetBrushColor", color);
	}

	void Awake (){
		I = this;
	}
}
