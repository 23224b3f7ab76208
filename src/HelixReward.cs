/*
 * Floating reward label that tweens from its start toward a random point within the given bounds;
 * EndTween destroys the whole object.
 */
using UnityEngine;

public class HelixReward : MonoBehaviour 
{
    public UILabel rewardLabel;
    public TweenPosition tweenPos;
    public Vector2 minEndPosition;
    public Vector2 maxEndPosition;

    public void ChangeText(string labelText)
    {
        rewardLabel.text = labelText;
    }
    public void ChangeColor(Color _clr)
    {
        rewardLabel.color = _clr;
    }

	// Use this for initialization
	void Start () 
    {
        // Each axis is drawn independently between minEndPosition and maxEndPosition, and z stays
        // 0.
        tweenPos.to = new Vector3 (Random.Range (minEndPosition.x, maxEndPosition.x),Random.Range (minEndPosition.y, maxEndPosition.y),0f);

        tweenPos.ResetToBeginning ();
        tweenPos.PlayForward ();
	}

    public void EndTween()
    {
        Destroy (gameObject);
    }
    
}
