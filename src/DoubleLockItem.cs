using UnityEngine;

public class DoubleLockItem : MonoBehaviour {
    public LockItem lockItem;
    public GameObject lockObj;

	/// <summary>
	/// Shows the overlay exactly when the item is locked, then listens for later unlocks.
	/// </summary>
	void OnEnable () {
        lockObj.SetActive(!lockItem.available);

        LockItem.OnLockItemUnlock += CheckUnlock;
    }

    private void OnDisable() {
        // This matches the subscription in OnEnable, so disabled objects get no static event
        // calls.
        LockItem.OnLockItemUnlock -= CheckUnlock;
    }

    public void CheckUnlock(int index) {
        if (index == lockItem.itemIndex) {
            lockObj.SetActive(false);
        }
    }

}
