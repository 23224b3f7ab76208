/*
 * Fills the made-tags grid with one preview button per saved preset. Start reads the stored preset
 * count, and UpdateMakeItems then runs SpawnMakeItems, which creates a prefab for each existing
 * preset key, points its Item at that preset, wires its click to SetMakedTextures and registers it
 * with the grid resizer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MakeGenerator : MonoBehaviour {

    public static MakeGenerator Instance;

    //Для коллекций сделанных тегов
    [Header("Preset settings")]
    public string presetName;
    public int presetCounter;
    public GameObject presetUIPrefab;

    //Группа с отображением тегов
    [Space(20)]
    [Header("Parent")]
    public GameObject makeGrid;
    public GridResizer makeGridResizer;
    GameObject makedPreset;

    public bool generated;

    WaitForEndOfFrame wfeof = new WaitForEndOfFrame();

    private void Awake() {
        Instance = this;
    }

    private void Start() {
        // -1 when nothing was ever saved makes the spawn loop run zero times; otherwise the stored
        // value is the highest preset index.
        presetCounter = PlayerPrefs.HasKey("PresetCounter") ? PlayerPrefs.GetInt("PresetCounter") : -1;
    }

    IEnumerator SpawnMakeItems() {
        // Realtime waits keep spawning going even while Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(.2f);
        for (int i = 0; i < presetCounter + 1; i++) {
            // Missing keys are skipped, so gaps in the numbering produce no empty buttons.
            if (PlayerPrefs.HasKey(Game.I.presetName + i)) {
                makedPreset = Instantiate(presetUIPrefab, makeGrid.transform);
                // makedNum is one-based; Item subtracts one to rebuild this same PlayerPrefs key.
                makedPreset.GetComponent<Item>().makedNum = i + 1;
                makedPreset.GetComponent<Item>().SetMakedPreview();
                makedPreset.GetComponent<UIButton>().onClick.Add(new EventDelegate(makedPreset.GetComponent<Item>().SetMakedTextures));
                makeGrid.GetComponent<UIGrid>().Reposition();
                makeGridResizer.items.Add(makedPreset.GetComponent<UI2DSprite>());
                makeGridResizer.UpdateGrid();
                yield return new WaitForSecondsRealtime(.2f);
            }
        }
    }

    public void UpdateMakeItems() {
        StartCoroutine("SpawnMakeItems");
    }
}
