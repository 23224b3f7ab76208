using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Inspector list with one entry per category, indexed by the same catIndex as rvc.lockItems.
/// </summary>
public class SelectItemsSettings : MonoBehaviour
{
	public List<SelectItemSettings> selectItems = new List<SelectItemSettings>();
}

/// <summary>
/// Category of select menu items. Skin in a workshop. Sector for testing.
/// </summary>
[System.Serializable]
public class SelectItemSettings
{
	public string name;
	/// <summary>
	/// Item i of a category reads its side names from entry i here.
	/// </summary>
	public List<_Settings> settingsList = new List<_Settings>();
}

/// <summary>
/// Helping class to enter first and second sides in inspector
/// </summary>
[System.Serializable]
public class _Settings
{
	public string firstSide;
	public string secondSide;
}
