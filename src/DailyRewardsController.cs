/*
 * Exposes the most recently awakened controller through Instance; OpenRewardsWindow only activates
 * rewardsWindow and never hides it.
 */
using UnityEngine;

namespace Pet
{
    /// <summary>
    /// Owner of the daily rewards window.
    /// </summary>
    public class DailyRewardsController : MonoBehaviour
    {
        public static DailyRewardsController Instance;
        public GameObject rewardsWindow;

        void Awake()
        {
            Instance = this;
        }

        public void OpenRewardsWindow()
        {
            rewardsWindow.SetActive(true);
        }
    }
}
