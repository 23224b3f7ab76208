/*
 * Disables the tas tweens in Awake once the SingleTimeAnimations key exists; RemoveAnimation only
 * sets the key, so tweens stop from the next awake.
 */
using UnityEngine;

public class SingleTimeAnimations : MonoBehaviour {

	public TweenAlphaReverser[] tas;


	void Awake (){
		if (PlayerPrefs.HasKey("SingleTimeAnimations")){
			foreach (var item in tas) {
				item.enabled = false;
			}
		}
	}

	public void RemoveAnimation (){
		if (!PlayerPrefs.HasKey("SingleTimeAnimations")){
			PlayerPrefs.SetInt("SingleTimeAnimations", 1);
		}
	}
}
