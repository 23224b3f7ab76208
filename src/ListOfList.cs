/*
 * Serializable data for a named list with a starting index, whose entries each hold lock settings,
 * a lock item, a level number, a price and a multiplier.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ListOfList {
    public string name;
    public int startingIndex;
    public List<ListItem> listItems = new List<ListItem>();
}

[Serializable]
public class ListItem{
    public TypeOfLock typeLock;
    public bool lockOnStart;
    public bool useChoice;
    public LockItem lockItem;
    public int levelNumber = 10;
    public float multiplier  = 1;
    public int price = 100;
    public bool useMultiplier = true; 
}
