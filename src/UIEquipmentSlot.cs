using UnityEngine;

/// <summary>
/// Equipment slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	/// <summary>
	/// Without equipment, Replace hands the item straight back.
	/// </summary>
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// Item that corresponds to the equipment.
	/// </summary>

	protected override InvGameItem observedItem
	{
		get
		{
			// With no equipment assigned, the slot shows as empty.
			return (equipment != null) ? equipment.GetItem(slot) : null;
		}
	}

	/// <summary>
	/// Convenience function that retrieves an item from the database and replaces the equipment with it.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }
}
