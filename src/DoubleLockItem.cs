using UnityEngine;

public class DoubleLockItem : MonoBehaviour {
    public LockItem lockItem;
    public GameObject lockObj;

	/// <summary>
	/// Hides the overlay at once if the item is already unlocked, then listens for later unlocks.
	/// </summary>
	void OnEnable () {
        if (lockItem.available) {
            lockObj.SetActive(false);
        }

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
