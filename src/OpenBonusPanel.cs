/*
 * Opens or closes the bonus panel on click, depending on active, hiding the main screen while it
 * is open.
 */
using UnityEngine;

using Pet;

public class OpenBonusPanel : MonoBehaviour {

    public GameObject bonusPanel;
    public GameObject currency;
    public bool active;

    void OnClick() {
        bonusPanel.SetActive(active);
        // The daily rewards window opens only when opening, and only if its controller exists.
        if(DailyRewardsController.Instance && active) DailyRewardsController.Instance.OpenRewardsWindow();
        Game.I.ShowMain(!active);
        if (currency != null) currency.SetActive(active);
        // The UI camera is only switched on here, never off.
        if (active) Game.I.UICam.SetActive(active);
    }
}
