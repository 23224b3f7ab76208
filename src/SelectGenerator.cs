/*
 * Fills an NGUI grid with a pool of lock-item buttons and reconfigures them for each category.
 * Start runs a coroutine that spawns a few items per frame until the pool reaches maxItems, then
 * hands the pool to the grid and notifies Game. UpdateItemsAndShow takes the category's list from
 * RewardedVideoController and grows the pool at once if needed. It then loads that category's
 * sprites, fills or hides each pooled item and re-enables the grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectGenerator : MonoBehaviour
{

    /// <summary>
    /// Set by each Awake, so the last instance to wake is the one used.
    /// </summary>
    public static SelectGenerator Instance;
    public bool useGenerator;
    public GameObject lockItemPrefab;
    public GridResizer gridScript;
    public SelectItemsSettings itemsSettings;
    RewardedVideoController rvc;
    /// <summary>
    /// Counts the pooled items created so far; it is compared with maxItems.
    /// </summary>
    int currentItemCnt;
    GameObject selectSpritesPrefab;
    public Sprite[] itemsSprites;
	/// <summary>
	/// Pool size target; UpdateItemsAndShow raises it when a category needs more items.
	/// </summary>
	public int maxItems = 40;
	public int itemsPerFrame = 2;
	public List<SelectItem> levelItems = new List<SelectItem>();
    WaitForEndOfFrame wfeof = new WaitForEndOfFrame();
    /// <summary>
    /// Items of the category currently shown; its entries are linked to the pooled buttons.
    /// </summary>
    List<ListItem> currentItems = new List<ListItem>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        rvc = RewardedVideoController.Instance;
        StartCoroutine(SpawnItems());
    }

    /// <summary>
    /// Adds itemsPerFrame items, waits for the end of the frame, and starts itself again until the
    /// count reaches maxItems. Whole batches are added, so the pool can overshoot: maxItems 40 with
    /// 3 per frame ends at 42.
    /// </summary>
    IEnumerator SpawnItems()
    {
		for (int i = 0; i < itemsPerFrame; i++)
		{
			GameObject go = NGUITools.AddChild(gridScript.gameObject, lockItemPrefab);
			SelectItem item = new SelectItem();
			item.lockItem = go.GetComponent<LockItem>();
			item.settingsItem = go.GetComponent<Item>();
			levelItems.Add(item);
            currentItemCnt++;
        }
        yield return wfeof;
        if(currentItemCnt >= maxItems)
        {
            gridScript.SetSelectWidgets(levelItems);
            gridScript.UpdateGrid();
            Game.I.UpdateSelectMode();
        }
        else
        {
            StartCoroutine(SpawnItems());
        }
	}

    /// <summary>
    /// Synchronous variant that stops exactly at maxItems; it runs when a category outgrows the
    /// pool.
    /// </summary>
    void Spawn()
    {
        while (currentItemCnt < maxItems)
        {
            GameObject go = NGUITools.AddChild(gridScript.gameObject, lockItemPrefab);
            SelectItem item = new SelectItem();
            item.lockItem = go.GetComponent<LockItem>();
            item.settingsItem = go.GetComponent<Item>();
            levelItems.Add(item);
            currentItemCnt++;
        }
        
            gridScript.SetSelectWidgets(levelItems);
            gridScript.UpdateGrid();
            Game.I.UpdateSelectMode();

    }

    /// <summary>
    /// Updates the select menu items, icons and callback scripts, then shows items.
    /// </summary>
    /// <param name="catIndex">Item category index.</param>
    public void UpdateItemsAndShow(int catIndex)
    {
        foreach(ListItem item in currentItems)
        {
            // Unlinks the previous category's entries from pooled buttons they will no longer own.
            item.lockItem = null;
        }

        //get current items and their amount
        currentItems = rvc.lockItems[catIndex].listItems;
        int itemsAmount = currentItems.Count;
        //if amount is greater than we already have - spawn more
        if(itemsAmount > maxItems)
        {
            // When a category has no more items than the pool, maxItems stays as is and the extra
            // items are hidden below.
            maxItems = itemsAmount;
            Spawn();
        }
        //disable grid back so recalculate positions
        gridScript.gameObject.SetActive(false);
        //load related sprites
        LoadSpritesByCatIndex(catIndex);
        //update all items
        for(int i = 0; i < levelItems.Count; i++)
        {
            //but only with related purchase status
            if(i > itemsAmount - 1)
            {
                // With 25 items and a pool of 40, indices 25 to 39 are hidden.
                levelItems[i].lockItem.gameObject.SetActive(false);
                continue;
            }
            else
            {           
                // Lock values are set first because the name below uses typeLock.
                SetLockItemValues(i);

                SetSettingsValues(i, catIndex);

                levelItems[i].lockItem.name = "LockItem" + levelItems[i].lockItem.typeLock + i;

                levelItems[i].lockItem.gameObject.SetActive(true);
            }
        }
        //update item status
        rvc.InitLockItems();

        //activate grid back so that everything is resorted
        gridScript.gameObject.SetActive(true);
    }

    /// <summary>
    /// Copies one ListItem's lock data onto its pooled LockItem, links the ListItem back to it and
    /// sets the button sprite. itemsSprites must therefore already hold this category's sprites,
    /// with more than index entries.
    /// </summary>
    void SetLockItemValues(int index)
    {
        levelItems[index].lockItem.lockOnStart = currentItems[index].lockOnStart;
        levelItems[index].lockItem.price = currentItems[index].price;
        levelItems[index].lockItem.typeLock = currentItems[index].typeLock;
        levelItems[index].lockItem.useChoice = currentItems[index].useChoice;
        levelItems[index].lockItem.levelNumber = currentItems[index].levelNumber;
        currentItems[index].lockItem = levelItems[index].lockItem;
        levelItems[index].lockItem.GetComponent<UIButton>().normalSprite2D = itemsSprites[index];
    }

    void SetSettingsValues(int itemIndex, int catIndex)
    {
        // The category index is cast to Game.Mode; settingsList needs an entry for every item
        // index shown.
        levelItems[itemIndex].settingsItem.itemCategory = (Game.Mode)catIndex;
        levelItems[itemIndex].settingsItem.folder = itemsSettings.selectItems[catIndex].name;
        levelItems[itemIndex].settingsItem.firstSide = itemsSettings.selectItems[catIndex].settingsList[itemIndex].firstSide;
        levelItems[itemIndex].settingsItem.secondSide = itemsSettings.selectItems[catIndex].settingsList[itemIndex].secondSide;
    }

    /// <summary>
    /// Loads sprites by category index using map from prefab inspector.
    /// </summary>
    /// <param name="catIndex">Category index.</param>
    void LoadSpritesByCatIndex(int catIndex)
    {
        // catIndex 2 loads the resource "SelectTextures2".
        selectSpritesPrefab = Resources.Load("SelectTextures" + catIndex, typeof(GameObject)) as GameObject;
        itemsSprites = selectSpritesPrefab.GetComponent<SelectSpritesHelper>().itemsSprites;
    }
}

/// <summary>
/// Custom structure to save grid's item components
/// </summary>
[System.Serializable]
public class SelectItem
{
	public LockItem lockItem;
	public Item settingsItem;
}
