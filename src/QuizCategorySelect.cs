using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills the quiz levels grid with a category's levels, adding level items as a category needs
/// more than the grid holds.
/// </summary>
public class QuizCategorySelect : MonoBehaviour
{
    public static QuizCategorySelect Instance;
    public GameObject levelItemPrefab;
    public GameObject levelsGrid;
    public GridResizer gridScript;

    /// <summary>
    /// The category shown last, as its Game.QuizMode value.
    /// </summary>
    public int category;

    List<QuizLevelItem> levelItems = new List<QuizLevelItem>();

    void Awake()
    {
        Instance = this;
    }

    public void UpdateItemsAndShow(int category, int numberLevels)
    {
        this.category = category;
        List<QuizLevelItem> added = new List<QuizLevelItem>();
        while (levelItems.Count < numberLevels)
        {
            QuizLevelItem item = NGUITools.AddChild(levelsGrid, levelItemPrefab).GetComponent<QuizLevelItem>();
            levelItems.Add(item);
            added.Add(item);
        }
        for (int i = 0; i < levelItems.Count; i++)
        {
            levelItems[i].SetLevel(i + 1);
            levelItems[i].gameObject.SetActive(i < numberLevels);
        }
        // Only new items are handed over, since SetQuizWidgets keeps what it was given before.
        gridScript.SetQuizWidgets(added);
        levelsGrid.SetActive(true);
        gridScript.UpdateGrid();
    }
}
