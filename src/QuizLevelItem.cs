using UnityEngine;

/// <summary>
/// One level of a quiz category in the levels grid, showing its number.
/// </summary>
public class QuizLevelItem : MonoBehaviour
{
    public int level;
    public UILabel label;

    public void SetLevel(int number)
    {
        level = number;
        if (label != null)
        {
            label.text = number.ToString();
        }
    }
}
