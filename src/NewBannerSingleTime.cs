/*
 * Shows a banner until it is dismissed once; a PlayerPrefs flag then destroys it on every later
 * load.
 */
using UnityEngine;

public class NewBannerSingleTime : MonoBehaviour {

    private void Awake() {
        if (PlayerPrefs.HasKey("SingleTimeNewBanner")) {
            Destroy(gameObject);
        }
    }

    public void RemoveBanner() {
        if (!PlayerPrefs.HasKey("SingleTimeNewBanner")) {
            PlayerPrefs.SetInt("SingleTimeNewBanner", 1);
            Destroy(gameObject);
        }
    }
}
