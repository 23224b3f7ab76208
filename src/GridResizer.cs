/*
 * Sizes the items of an NGUI grid and its cell spacing as fixed fractions of one reference
 * widget's width. Start can first detach inactive items and then calls UpdateGrid. UpdateGrid sets
 * each item's width and collider and then the grid's cell size, and calls Reposition.
 * SetQuizWidgets and SetSelectWidgets only add widgets to the list, and the new widgets are sized
 * on the next UpdateGrid call.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridResizer : MonoBehaviour
{
	public UIGrid grid;

	public UIWidget widget;

	public List<UI2DSprite> items;

	public List<UIWidget> itemsWidgets;

	public float SizeMultiplier;

	public float WidthMultiplier;

	public float HeightMultiplier;

	public float coliderSizeMultiplier;

	public bool disableInactive;

	public bool coliders;

	private void Start()
	{
		foreach (UI2DSprite item in items)
		{
			if (disableInactive && !item.gameObject.activeInHierarchy)
			{
				// Moving an item to the scene root takes it out of the grid's children, so
				// Reposition leaves it out.
				item.gameObject.transform.parent = null;
			}
		}
		UpdateGrid();
	}

	public void UpdateGrid()
	{
		foreach (UI2DSprite item in items)
		{
			// For example, a widget width of 1000 with SizeMultiplier 0.2 gives a width of 200.
			// The fraction is truncated.
			item.width = (int)(widget.width * SizeMultiplier);
			if (coliders)
			{
				// The collider is square and built from the width, whereas itemsWidgets use both
				// width and height.
				item.GetComponent<BoxCollider>().size = new Vector3(item.width * coliderSizeMultiplier, item.width * coliderSizeMultiplier, 0f);
			}
		}
		if (itemsWidgets.Count > 0)
		{
			foreach (UIWidget itemWidget in itemsWidgets)
			{
				itemWidget.width = (int)(widget.width * SizeMultiplier);
				if (coliders)
				{
					itemWidget.GetComponent<BoxCollider>().size = new Vector3(itemWidget.width * coliderSizeMultiplier, itemWidget.height * coliderSizeMultiplier, 0f);
				}
			}
		}
		// Both arrangements derive the cell width and height from widget.width. Any other
		// arrangement leaves the grid unchanged.
		switch (grid.arrangement)
		{
		case UIGrid.Arrangement.Horizontal:
			grid.cellWidth = (int)(widget.width * WidthMultiplier);
			grid.cellHeight = (int)(widget.width * HeightMultiplier);
			grid.Reposition();
			break;
		case UIGrid.Arrangement.Vertical:
			grid.cellWidth = (int)(widget.width * WidthMultiplier);
			grid.cellHeight = (int)(widget.width * HeightMultiplier);
			grid.Reposition();
			break;
		}
	}

	public void SetQuizWidgets(List<QuizLevelItem> levelItems)
	{
		// Appends to itemsWidgets without clearing it, so repeated calls add duplicates.
		foreach (QuizLevelItem levelItem in levelItems)
		{
			itemsWidgets.Add(levelItem.GetComponent<UIWidget>());
		}
	}

	public void SetSelectWidgets(List<SelectItem> selectItems)
	{
		foreach (SelectItem selectItem in selectItems)
		{
			itemsWidgets.Add(selectItem.lockItem.GetComponent<UIWidget>());
		}
	}
}
