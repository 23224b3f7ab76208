using System.Collections;
using UnityEngine;

/// <summary>
/// Loading screen whose label counts dots while a level loads.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public static LoadingScreen Instance;
    public UILabel label;
    public string text = "Loading";
    public float interval = 0.3f;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Runs until its owner goes: "Loading", "Loading.", "Loading..", "Loading...", and again.
    /// </summary>
    public IEnumerator LabelUpdate()
    {
        int dots = 0;
        while (true)
        {
            label.text = text + new string('.', dots);
            dots = (dots + 1) % 4;
            yield return new WaitForSecondsRealtime(interval);
        }
    }
}
