using UnityEngine;

/// <summary>
/// One quiz category in the categories grid. Its GameObject is named after its Game.QuizMode
/// member, which is how Game.OpenQuizCategory finds it.
/// </summary>
public class QuizCategoryItem : MonoBehaviour
{
    public int numberLevels = 30;
}
