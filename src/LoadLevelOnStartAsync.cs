/*
 * Loads the scene named levelName asynchronously on Start if a name is set; when a LoadingScreen
 * exists, runs its label update while the load proceeds.
 */
using System.Collections;
using UnityEngine;

public class LoadLevelOnStartAsync : MonoBehaviour {

    public string levelName;

    private void Start() {
        if (!string.IsNullOrEmpty(levelName))
            StartCoroutine(LoadNewLevel());
    }

    IEnumerator LoadNewLevel() {
        AsyncOperation async = Application.LoadLevelAsync(levelName);

        if (LoadingScreen.Instance) {
            StartCoroutine(LoadingScreen.Instance.LabelUpdate());

            yield return async;
        }
    }

}
