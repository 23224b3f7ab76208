/*
 * Switches between the ball-selection screen and gameplay by toggling two object groups and
 * pausing or resuming time; Instance refers to the most recently awakened copy.
 */
using UnityEngine;

public class HelixSelect : MonoBehaviour
{

    public static HelixSelect Instance;
    public GameObject[] selectObjs;
    public GameObject[] gameObjs;
    public GameObject selectButton;
    public GameObject[] balls;
    public UIScrollView scroll;


    private void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        
    }

    public void ShowSelect()
    {
        selectButton.SetActive(false);
        foreach (GameObject go in selectObjs)                                                   //Включаем кнопки( Выход, Мячи )
        {
            go.SetActive(true);
        }
        foreach (GameObject go in gameObjs)                                                     //Выключаем прикриление
        {
            go.SetActive(false);
        }
        scroll.ResetPosition();
        // A zero time scale halts physics and time-scaled updates while the menu is open;
        // HideSelect sets it back to 1.
        Time.timeScale = 0;

    }
    /// <summary>
    /// Undoes ShowSelect except for selectButton, which stays inactive.
    /// </summary>
    public void HideSelect()                                                                    //Функция выключения мячей и обработка кнопок
    {
        foreach (GameObject go in selectObjs)                                                   //Выключаем кноки( Выход, Мячи )
        {
            go.SetActive(false);
        }
        foreach (GameObject go in gameObjs)                                                     //Включаем прикрытие
        {
            go.SetActive(true);
        }

        Time.timeScale = 1;

    }
    public void HideSelectButton()
    {
        selectButton.SetActive(false);
    }

    /// <summary>
    /// Deactivates every ball before enabling balls[index], so only one stays active, and an index
    /// outside the array throws; it then closes the menu and resumes time.
    /// </summary>
    public void SetBall(int index)                                                              // Включаем мяч по индексу
    {
        foreach (var ball in balls)
        {
            ball.SetActive(false);
        }
        balls[index].SetActive(true);
        HideSelect();
    }
}
