using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tile for a tag, a saved design, a color button or a mask, each using only its own group of
/// fields.
/// </summary>
public class Item : MonoBehaviour {

    // Для тегов
    public Game.Mode itemCategory;
    public Color color;
    public int indexColor;
    public int side; //0 - первая сторона или одна сторона, 1 - вторая сторона
    public int makedNum; //Номер в коллекции сделанных тегов
    public GameObject[] lght;

    //Ресурсы
    [Space(20)]
    [Header("Resources settings")]
    public string folder;
    public string firstSide;
    public string secondSide;

    //Для сделанных тегов
    [Space(20)]
    [Header("For make item")]
    public UITexture side1;
    public UITexture side2;

    //Для масок
    [Space(20)]
    [Header("For mask item")]
    public Texture2D mask;
    public Texture2D mask2;
    public Texture2D shadow;

    /// <summary>
    /// Выставить тег с 2 сторонами
    /// </summary>
    /// <param name="firstSide">Путь к 1-ой стороне</param>
    /// <param name="secondSide">Путь ко 2-ой стороне</param>
    public void setTexturesFromResources(string firstSide, string secondSide) {
        var left = Resources.Load(folder + "/" + firstSide) as Texture2D;
        var right = Resources.Load(folder + "/" + secondSide) as Texture2D;
        // Both sides are drawn grey. The first texture goes to side 1 and the second to side 0.
        Segmenting.I.SetTexture(left, 1, Game.I.grey);
        Segmenting.I.SetTexture(right, 0, Game.I.grey);
        Game.I.ShowGame(true);
    }

    /// <summary>
    /// Установить тег на одну сторону
    /// </summary>
    /// <param name="texName">Путь к стороне</param>
    public void SetTextureFromResources(string texName) {
        Texture2D tex = null;
        if (texName != null) {
            tex = Resources.Load(folder + "/" + texName) as Texture2D;
        }
        // A null texName leaves that side with no texture but still applies the color.
        Segmenting.I.SetTexture(tex, side, Game.I.colors[indexColor]);
        Game.I.currentTextures[side] = tex;
        Game.I.currentColors[side] = indexColor;
        UpdateLight();
    }

    public void SetTextures() {
        setTexturesFromResources(firstSide, secondSide);
    }

    public void OpenMakeMenu() {
        for (int i = 0; i < 2; i++) {
            Segmenting.I.SetTexture(null, i, Game.I.colors[0]);
            Game.I.currentTextures[i] = null;
            Game.I.currentColors[i] = 0;
        }
    }

    /// <summary>
    /// Установить тег с одной стороной
    /// </summary>
    public void SetTexture() {
        SetTextureFromResources(firstSide);
    }

    /// <summary>
    /// Задать тег на основе сохраненного на устройстве шаблона
    /// </summary>
    public void SetMakedTextures() {
        //Загрузка данных с устройства
        var str = PlayerPrefs.GetString(Game.I.presetName + (makedNum - 1));
        // The saved string is read as "tex0,tex1,color0,color1", so arr[i] is the texture and
        // arr[i + 2] is the color of side i.
        var arr = str.Split(',');
        foreach (var item in arr) {
            Debug.Log(item);
        }
        for (int i = 0; i < 2; i++) {
            var texture = Resources.Load("Easy/" + arr[i]) as Texture2D;
            // A stored color index of -1 means the side keeps the grey color; any other value
            // indexes Game.I.colors.
            var color = System.Convert.ToInt32(arr[i + 2]) == -1 ? Game.I.grey : Game.I.colors[System.Convert.ToInt32(arr[i + 2])];
            Segmenting.I.SetTexture(texture, i, color);
        }
        Game.I.ShowGame(true);
    }

    /// <summary>
    /// Задать текстуру на основе шаблона сделанного пользоватлем
    /// </summary>
    public void SetMakedPreview() {
        //Загрузка данных с устройства
        var str = PlayerPrefs.GetString(Game.I.presetName + (makedNum - 1));
        var arr = str.Split(',');
        for (int i = 0; i < 2; i++) {
            var colorIndex = System.Convert.ToInt32(arr[i + 2]);
            Texture2D texture;
            // A side saved as "-1" has no sticker and shows the "default" texture in the preview.
            if (arr[i] != "-1") {
                texture = Resources.Load("Easy/" + arr[i]) as Texture2D;
            } else {
                texture = Resources.Load("default") as Texture2D;
            }
            // Color index 7 is drawn as white in the preview instead of being looked up in
            // colors2, and -1 as grey, as SetMakedTextures draws it.
            var color = colorIndex == 7 ? Color.white : colorIndex == -1 ? Game.I.grey : Game.I.colors2[colorIndex];
            if (i == 0) {
                side1.mainTexture = texture;
                side1.color = color;
            } else {
                side2.mainTexture = texture;
                side2.color = color;
            }
        }
    }

    /// <summary>
    /// Задать краску реального карандаша и кистям
    /// </summary>
    public void SetBrushColor() {
        SetPainterSettings.I.SetColor(color);
    }

    /// <summary>
    /// Выделить на тексте кнопки в гриде подсветую иконку
    /// </summary>
    public void UpdateLight() {
        // Side 0 clears the highlights in selectColorBtns1 and side 1 in selectColorBtns, then
        // this item's own highlights are shown.
        if (side == 0) {
            foreach (var item in Game.I.selectColorBtns1) {
                item.transform.GetChild(0).gameObject.SetActive(false);
            }
        }else {
            foreach (var item in Game.I.selectColorBtns) {
                item.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        foreach (var item in lght) {
            item.SetActive(true);
        }
    }

    /// <summary>
    /// Применить маску
    /// </summary>
    public void SetMask() {
        Segmenting.I.SetMask(mask, mask2, shadow);
    }

    /// <summary>
    /// Открыть окно для удаления текущего item-а
    /// </summary>
    public void ShowCellDialog() {
        Game.I.currentMakedItem = this;
        Game.I.cellDialog.SetActive(true);
    }

    /// <summary>
    /// Удалить текущий шаблон тега
    /// </summary>
    public void RemoveItem() {

        // Each later preset moves down one key to fill the gap left by the deleted one. The last
        // key copies an absent key, which reads back as an empty string.
        var counter = PlayerPrefs.GetInt("PresetCounter");
        for (int i = makedNum - 1; i < counter; i++) {
            PlayerPrefs.SetString(Game.I.presetName + i, PlayerPrefs.GetString(Game.I.presetName + (i + 1)));
        }
        // Every grid child after this one moves down one number, so makedNum keeps matching the
        // shifted keys.
        for (int i = makedNum; i < MakeGenerator.Instance.makeGrid.transform.childCount; i++) {
            var item = MakeGenerator.Instance.makeGrid.transform.GetChild(i).GetComponent<Item>();
            item.makedNum -= 1;
        }

        PlayerPrefs.SetInt("PresetCounter", counter - 1);

        // The grid is enabled so that Reposition can lay out the remaining items once this object
        // is destroyed.
        MakeGenerator.Instance.makeGridResizer.grid.enabled = true;
        MakeGenerator.Instance.makeGridResizer.items.Remove(gameObject.GetComponent<UI2DSprite>());

        MakeGenerator.Instance.makeGrid.GetComponent<UIGrid>().Reposition();
        Destroy(gameObject);
    }
}
