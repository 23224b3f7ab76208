/*
 * Grants the helix game's second chance after a rewarded video. A click routes the request through
 * the video controller, and the video callback uses up the item.
 */
using UnityEngine;
public class HelixSecondChanceTBI : TimeBasedItem {
    private void OnEnable() {
        
    }

    private void OnDisable() {
        
    }

    private void Awake() {
    }

    public override void OnVideoShown() {
        if (HelixGame.Instance != null) {
            HelixGame.Instance.ActivateSecondChance();
        }
        // Marks the item spent and stamps its time, then detaches from rewarded-video
        // notifications so later videos grant nothing.
        available = false;
        UpdateLastTime();
        AdMob.OnRewardedVideoShown -= OnVideoShown;
    }

    public override void UpdateEffect(){

    }

    private void OnClick() {
        if (RewardedVideoController.Instance) {
            RewardedVideoController.Instance.SetTimeBasedItem(this);
            RewardedVideoController.Instance.ShowRewardDialog(rewardType, true);
            RewardedVideoController.Instance.RewardDialogYes();
        }
    }
}
