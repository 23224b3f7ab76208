using UnityEngine;

/// <summary>
/// While enabled, runs its widget's alpha back and forth between from and to.
/// </summary>
public class TweenAlphaReverser : MonoBehaviour
{
    public UIWidget widget;
    public float from = 0.3f;
    public float to = 1f;
    public float duration = 1f;
    float time;

    void Update()
    {
        time += RealTime.deltaTime;
        widget.alpha = Mathf.Lerp(from, to, Mathf.PingPong(time / duration, 1f));
    }
}
