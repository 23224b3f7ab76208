using UnityEngine;

/// <summary>
/// An item whose reward comes from a rewarded video and is then spent for a while.
/// </summary>
public abstract class TimeBasedItem : MonoBehaviour
{
    public string rewardType;
    public bool available = true;

    /// <summary>
    /// Saves when the item was last used, under its reward type.
    /// </summary>
    public void UpdateLastTime()
    {
        PlayerPrefs.SetString("LastTime" + rewardType, System.DateTime.Now.ToBinary().ToString());
    }

    public abstract void OnVideoShown();

    public abstract void UpdateEffect();
}
