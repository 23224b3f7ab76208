/*
 * Switches a tab between its on and off sprites, setting both the displayed sprite and, when a
 * UIButton exists, its normal sprite so button state changes keep the chosen look.
 */
using UnityEngine;

public class Tab : MonoBehaviour {

    public Sprite spriteOn, spriteOff;

    public void TabSetActive(bool isOn) {
        GetComponent<UI2DSprite>().sprite2D = isOn ? spriteOn : spriteOff;
        if (GetComponent<UIButton>() != null) {
            GetComponent<UIButton>().normalSprite2D = isOn ? spriteOn : spriteOff;
        }
    }

    /// <summary>
    /// Parameterless wrappers let click events call the switch without passing an argument.
    /// </summary>
    public void TabSetActive_True() {
        TabSetActive(true);
    }

    public void TabSetActive_False() {
        TabSetActive(false);
    }
}
