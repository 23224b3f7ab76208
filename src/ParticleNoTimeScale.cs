/*
 * Keeps particles moving during a pause: when Time.timeScale drops below 0.01, Update advances the
 * system by unscaled frame time. Awake applies sortingOrder once.
 */
using UnityEngine;

public class ParticleNoTimeScale : MonoBehaviour {

    private ParticleSystem particle;
    private ParticleSystemRenderer psRenderer;
    public int sortingOrder = 1;

    void Awake() {
        particle = GetComponent<ParticleSystem>();
        psRenderer = GetComponent<ParticleSystemRenderer>();
        psRenderer.sortingOrder = sortingOrder;
    }

    void Update() {
        if(Time.timeScale < .01f)
            particle.Simulate(Time.unscaledDeltaTime, true, false);
    }
}
