using UnityEngine;

/// <summary>
/// Lock of one select grid item. A click on an available item plays its design; a click on a
/// locked one opens it as its lock says, by price or by a rewarded video.
/// </summary>
public class LockItem : MonoBehaviour
{
    public delegate void LockItemUnlockEvent(int index);

    /// <summary>
    /// Raised with the item's index whenever an item is unlocked.
    /// </summary>
    public static event LockItemUnlockEvent OnLockItemUnlock;

    public TypeOfLock typeLock;
    public bool lockOnStart;
    public int price;
    public bool useChoice;
    public int levelNumber;

    /// <summary>
    /// Index over all categories, set by RewardedVideoController.InitLockItems; the saved lock
    /// state is kept under it.
    /// </summary>
    public int itemIndex;
    public bool available;

    void OnClick()
    {
        if (available)
        {
            GetComponent<Item>().SetTextures();
        }
        else if (typeLock == TypeOfLock.Currency)
        {
            // Too little currency leaves the item locked.
            if (RewardedVideoController.Instance.currency >= price)
            {
                RewardedVideoController.Instance.AddCurrency(-price, itemIndex);
            }
        }
        else if (AdMob.Instance)
        {
            AdMob.OnRewardedVideoShown += OnVideoShown;
            AdMob.OnRewardedVideoNotShown += OnVideoNotShown;
            AdMob.Instance.ShowVideoBanner();
        }
    }

    void OnVideoShown()
    {
        OnVideoNotShown();
        Unlock();
    }

    void OnVideoNotShown()
    {
        AdMob.OnRewardedVideoShown -= OnVideoShown;
        AdMob.OnRewardedVideoNotShown -= OnVideoNotShown;
    }

    public void Unlock()
    {
        available = true;
        PlayerPrefs.SetInt("LockItem" + itemIndex, 1);
        if (OnLockItemUnlock != null)
        {
            OnLockItemUnlock(itemIndex);
        }
    }
}
