using UnityEngine;

/// <summary>
/// A quiz level being played: the stars it has earned are kept per category and level.
/// </summary>
public class Quiz : MonoBehaviour
{
    public static Quiz I;
    public int level;
    public int stars;

    void Awake()
    {
        I = this;
        level = PlayerPrefs.GetInt("QuizLevel", level);
    }

    /// <summary>
    /// Saves the stars of this level of the current category, keeping the best result.
    /// </summary>
    public void SaveStars()
    {
        string key = "Stars" + Game.I.quizMode + level;
        if (stars > PlayerPrefs.GetInt(key))
        {
            PlayerPrefs.SetInt(key, stars);
        }
    }
}
