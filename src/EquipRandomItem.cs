using UnityEngine;

/// <summary>
/// Equip a single, random item around your character. Use this to test randomness of the 'equipment' feature.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		// Not possible if we have no equipment
		if (equipment == null) return;

		// Try to grab any item from the database
		System.Collections.Generic.List<InvBaseItem> items = InvDatabase.list[0].items;
		// Only the first database's items are used, and an empty list leaves the equipment
		// unchanged.
		if (items.Count == 0) return;

		// Randomize the quality based on the number of tiers
		int tiers = 12;

		// Select a random item
		int index = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[index];

		// Create a random equipment item using it
		InvGameItem gi = new InvGameItem(index, baseItem);
		// Random.Range excludes 12, so quality ranges over tiers 0 to 11.
		gi.quality = (InvGameItem.Quality)Random.Range(0, tiers);
		gi.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(gi);
	}
}
