/*
 * Stores color palettes and applies the chosen one to the ball, the tower and part materials, the
 * sequins material and the background gradient sprite. SetSettings selects a palette by index and
 * ApplyCurrentSettings pushes it out. It relies on the HelixBall and BlockGenerator instances set
 * in their Awake.
 */
using UnityEngine;

[System.Serializable]
public class ColorSetting
{
    public Color ballColor;
    public Color towerColor;
    public Color basicPartColor;
    public Material deathMaterial;
    public Color backgroudGradientColorTop;
    public Color backgroudGradientColorBottom;
}
public class ColorsSettings : MonoBehaviour 
{
    public static ColorsSettings Instance;

    [HideInInspector]
    public ColorSetting currentColorSettings;

    public ColorSetting[] colorSettings;

    [Header("Objects")]
    public Material cylinderTowerMaterial;
    public UI2DSprite backgroundGradientUI;
    public Material basicTransparentMaterial;
    public Material sequins;


    [Header("Debug")]
    public int DebugColorIndex;

    void Awake()
    {
        Instance = this;
    }

    public void SetSettings(int _index)
    {
        // An index past the end logs an error and falls back to a random palette.
        if (_index >= colorSettings.Length)
        {
            Debug.LogError("Wrong Color Index");
            _index = Random.Range(0, colorSettings.Length);
        }
        currentColorSettings = colorSettings[_index];
        ApplyCurrentSettings();
    }
    public void ApplyCurrentSettings()
    {
        HelixBall.Instance.SetBasicColor(currentColorSettings.ballColor);
        // These materials are shared by every renderer that uses them, so all towers and parts
        // using them change at once.
        cylinderTowerMaterial.color = currentColorSettings.towerColor;
        // The properties are indexed in the typeParts order of BlockGenerator.
        BlockGenerator.Instance.typePart_Properties[(int)TypePart.Basic].material.color = currentColorSettings.basicPartColor;
        // The death material is swapped out rather than tinted.
        BlockGenerator.Instance.typePart_Properties[(int)TypePart.Death].material = currentColorSettings.deathMaterial;
        sequins.color = currentColorSettings.basicPartColor;

        backgroundGradientUI.gradientTop = currentColorSettings.backgroudGradientColorTop;
        backgroundGradientUI.gradientBottom = currentColorSettings.backgroudGradientColorBottom;
    }

    /// <summary>
    /// Lets the inspector apply the palette at DebugColorIndex.
    /// </summary>
    [ContextMenu("SetSettings")]
    public void SetSettings()
    {
        SetSettings(DebugColorIndex);
    }
}
