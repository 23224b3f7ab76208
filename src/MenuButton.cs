/*
 * Handles the menu button: it first shows an interstitial ad when an AdMob instance exists, then
 * acts on Game's current menu state, returning to the main screen, leaving quiz categories for the
 * mini-games or quiz menu, or storing the state in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuButton : MonoBehaviour {

    public void UpdateMenu() {
        //ОБНОВЛЕНИЕ MENUSTATE
        if (AdMob.Instance) AdMob.Instance.ShowInterstitialBanner();
        switch (Game.I.menuState) {
            case Game.MenuState.Game:
                Game.I.ShowMain(true);
                Game.I.menuBtn.SetActive(true);
                break;
            case Game.MenuState.Main:
                // In Main state only the two quiz modes react: Quiz goes back to the mini-games
                // menu with the menu button shown, QuizLevels to the quiz menu; other modes do
                // nothing.
                if (Game.I.mode == Game.Mode.Quiz) {
                    Game.I.CloseQuizCategories();
                    Game.I.OpenMiniGamesMenu();
                    Game.I.menuBtn.SetActive(true);
                }
                if (Game.I.mode == Game.Mode.QuizLevels) {
                    Game.I.CloseQuizCategories();
                    Game.I.OpenQuizMenu();
                }
                break;
            case Game.MenuState.Make:
                break;
            case Game.MenuState.Photo:
                Game.I.ShowMain(true);
                break;
            case Game.MenuState.Painter:
                Game.I.ShowMain(true);
                break;
            case Game.MenuState.Symmetry:
                // Stored as a number that Game.UpdateSelectMode reads, so MenuState must not be
                // renumbered.
                PlayerPrefs.SetInt("MenuState", (int)Game.MenuState.Symmetry);
                break;
            case Game.MenuState.Quiz:
                // Besides storing the state, the Quiz case saves the earned stars.
                PlayerPrefs.SetInt("MenuState", (int)Game.MenuState.Quiz);
                Quiz.I.SaveStars();
                break;
        }
    }
}
