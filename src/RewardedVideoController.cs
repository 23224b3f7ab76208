using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the player's currency (saved) and the lock lists of the select grid, and hands a finished
/// rewarded video to the time based item that asked for it.
/// </summary>
public class RewardedVideoController : MonoBehaviour
{
    public static RewardedVideoController Instance;

    /// <summary>
    /// One list a category, in Game.Mode order.
    /// </summary>
    public List<ListOfList> lockItems = new List<ListOfList>();

    public int currency;
    public UILabel currencyLabel;

    [Header("Reward dialog")]
    public GameObject rewardDialog;
    public string rewardType;

    TimeBasedItem timeBasedItem;

    void Awake()
    {
        Instance = this;
        // The inspector value is the currency of a first launch.
        currency = PlayerPrefs.GetInt("Currency", currency);
    }

    void Start()
    {
        UpdateCurrencyUI();
    }

    /// <summary>
    /// Gives each shown lock item its index (the category's startingIndex plus its place) and its
    /// state: open unless it is locked on start and was never unlocked.
    /// </summary>
    public void InitLockItems()
    {
        foreach (ListOfList category in lockItems)
        {
            for (int i = 0; i < category.listItems.Count; i++)
            {
                LockItem lockItem = category.listItems[i].lockItem;
                if (lockItem != null)
                {
                    lockItem.itemIndex = category.startingIndex + i;
                    lockItem.available = !category.listItems[i].lockOnStart || PlayerPrefs.GetInt("LockItem" + lockItem.itemIndex) == 1;
                }
            }
        }
    }

    /// <summary>
    /// Adds amount (a price is negative) and saves it. itemIndex is the lock item that this amount
    /// pays for, which is unlocked; -1 pays for none.
    /// </summary>
    public void AddCurrency(int amount, int itemIndex)
    {
        currency += amount;
        PlayerPrefs.SetInt("Currency", currency);
        UpdateCurrencyUI();
        if (itemIndex < 0)
        {
            return;
        }
        foreach (ListOfList category in lockItems)
        {
            foreach (ListItem item in category.listItems)
            {
                if (item.lockItem != null && item.lockItem.itemIndex == itemIndex)
                {
                    item.lockItem.Unlock();
                    return;
                }
            }
        }
    }

    public void UpdateCurrencyUI()
    {
        if (currencyLabel != null)
        {
            currencyLabel.text = currency.ToString();
        }
    }

    public void SetTimeBasedItem(TimeBasedItem item)
    {
        timeBasedItem = item;
    }

    public void ShowRewardDialog(string type, bool show)
    {
        rewardType = type;
        if (rewardDialog != null)
        {
            rewardDialog.SetActive(show);
        }
    }

    /// <summary>
    /// Plays a rewarded video; when it finishes, AdMob calls the registered item's OnVideoShown.
    /// </summary>
    public void RewardDialogYes()
    {
        if (rewardDialog != null)
        {
            rewardDialog.SetActive(false);
        }
        if (timeBasedItem != null)
        {
            AdMob.OnRewardedVideoShown -= timeBasedItem.OnVideoShown;
            AdMob.OnRewardedVideoShown += timeBasedItem.OnVideoShown;
        }
        if (AdMob.Instance)
        {
            AdMob.Instance.ShowVideoBanner();
        }
    }
}
