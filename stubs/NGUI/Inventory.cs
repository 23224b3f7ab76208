// Small replacement for the inventory classes that come with the NGUI library (items, database,
// equipment and item slot), written from the calls of the project's three inventory scripts.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
	public enum Slot { None, Weapon, Armor, Trinket }
	public int id16;
	public string name;
	public Slot slot;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

public class InvGameItem
{
	/// <summary>Twelve tiers of quality, worst first.</summary>
	public enum Quality { Tier0, Tier1, Tier2, Tier3, Tier4, Tier5, Tier6, Tier7, Tier8, Tier9, Tier10, Tier11 }
	public readonly int baseItemID;
	public readonly InvBaseItem baseItem;
	public Quality quality = Quality.Tier5;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem item)
	{
		baseItemID = id;
		baseItem = item;
	}

	public string name => baseItem == null ? null : quality + " " + baseItem.name;
}

/// <summary>A database of items; an item's full ID is the database ID in the high 16 bits and id16 below.</summary>
public class InvDatabase : MonoBehaviour
{
	public static readonly List<InvDatabase> list = new List<InvDatabase>();
	public int databaseID;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	void OnEnable() => list.Add(this);
	void OnDisable() => list.Remove(this);

	public static InvBaseItem FindByID(int id)
	{
		foreach (var db in list)
		{
			if (db.databaseID != (id >> 16)) continue;
			foreach (var item in db.items)
			{
				if (item.id16 == (id & 0xFFFF)) return item;
			}
		}
		return null;
	}
}

/// <summary>What a character wears: one item a slot.</summary>
public class InvEquipment : MonoBehaviour
{
	readonly Dictionary<InvBaseItem.Slot, InvGameItem> slots = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	/// <summary>Puts the item in its slot and returns what was there.</summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && item.baseItem.slot != slot) return item;
		slots.TryGetValue(slot, out var previous);
		if (item == null) slots.Remove(slot);
		else slots[slot] = item;
		return previous;
	}

	public InvGameItem Equip(InvGameItem item) => item == null ? null : Replace(item.baseItem.slot, item);

	public InvGameItem GetItem(InvBaseItem.Slot slot) => slots.TryGetValue(slot, out var item) ? item : null;
}

/// <summary>Shows the item it observes on its label; a click swaps that item with the one held by the cursor.</summary>
public abstract class UIItemSlot : MonoBehaviour
{
	public static InvGameItem held;
	public UILabel label;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	void OnClick()
	{
		if (held != null) held = Replace(held);
		else if (observedItem != null) held = Replace(null);
	}

	void Update()
	{
		if (label != null) label.text = observedItem?.name ?? "";
	}
}
