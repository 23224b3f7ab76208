/*
 * Steps a button's sprite through an array on each call, wrapping around.
 */
using UnityEngine;

public class ChangeSprite : MonoBehaviour {
    public int counter = 0;
    public UI2DSprite btn;
    public Sprite[] sprites;

    public void Change () {
        // With three sprites, counter runs 1, 2, 0, 1.
        if(counter < sprites.Length-1)
        {
            counter++;
        }else
        {
            counter = 0;
        }
        btn.sprite2D = sprites[counter];
	}
}
