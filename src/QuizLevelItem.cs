using UnityEngine;

/// <summary>
/// One level of a quiz category in the levels grid, showing its number. A click starts the level.
/// </summary>
public class QuizLevelItem : MonoBehaviour
{
    public int level;
    public UILabel label;
    public string quizScene = "Quiz";

    public void SetLevel(int number)
    {
        level = number;
        if (label != null)
        {
            label.text = number.ToString();
        }
    }

    /// <summary>
    /// Opens the quiz scene on this level; ModeToggle makes Game.UpdateQuizLevels reopen the
    /// category on the way back.
    /// </summary>
    void OnClick()
    {
        PlayerPrefs.SetInt("ModeToggle", 1);
        PlayerPrefs.SetInt("QuizLevel", level);
        Application.LoadLevelAsync(quizScene);
    }
}
