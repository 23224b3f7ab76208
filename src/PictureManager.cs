/*
 * Manages slide sets of question pictures and a drawing texture. Awake builds a fully transparent
 * pixel buffer sized to drawTexture; Start erases drawTexture with it and maps the seven picture
 * arrays to keys 0 to 6. SetCurrentPictures picks a set and resets the slideshow, and PrevSlide
 * and NextSlide step through it, toggling the arrows and revealing the save button on the last
 * slide.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PictureManager : MonoBehaviour {

    public static PictureManager Instance;

    public Texture2D drawTexture;
    public UITexture questionImage;
    public GameObject saveButton;

    public Texture2D[] pictureSet1, pictureSet2, pictureSet3, pictureSet4, pictureSet5, pictureSet6, pictureSet7;
    public Dictionary<int, Texture2D[]> results = new Dictionary<int, Texture2D[]>();
    
    public int currentPicture;
    public Texture2D[] currentPictureSet;

    public GameObject prevButton, nextButton;

    Color[] eraseColors;
    Rect screenRect;
    private void Awake() {
        Instance = this;

        Color empty = new Color();

        empty.a = 0;

        // Built once and reused by every clear, so drawTexture must be assigned before Awake runs.
        eraseColors = new Color[drawTexture.width * drawTexture.height];

        for (int i = 0; i < eraseColors.Length; i++) {
            eraseColors[i] = empty;
        }

        screenRect = new Rect(0, 0, drawTexture.width, drawTexture.height);
    }

    void Start() {
        ClearMainTexture();
        FillResults();
    }

    private void Update() {

    }

    void SetCurrentSprite() {
        questionImage.mainTexture = currentPictureSet[currentPicture];
    }

    public void PrevSlide() {
        currentPicture--;
        // Reaching the first slide hides the back arrow; the next arrow is shown again because the
        // position has moved away from the end.
        if (currentPicture == 0) {
            currentPicture = 0;
            prevButton.SetActive(false);
        }
        if (!nextButton.activeSelf) nextButton.SetActive(true);
        SetCurrentSprite();
    }

    public void NextSlide() {
        currentPicture++;
        // Example: with three slides, two NextSlide calls from 0 reach index 2, which hides the
        // next arrow and shows the save button.
        if (currentPicture == currentPictureSet.Length - 1) {
            currentPicture = currentPictureSet.Length - 1;
            //Последний слайд активирует кнопку мейкинга
            saveButton.SetActive(true);

            nextButton.SetActive(false);
        }
        if (!prevButton.activeSelf) prevButton.SetActive(true);
        SetCurrentSprite();
    }

    public void SetCurrentPictures(int index) {
        ClearMainTexture();
        currentPicture = 0;
        prevButton.SetActive(false);
        nextButton.SetActive(true);
        saveButton.SetActive(false);
        // index must be one of the keys 0 to 6 that FillResults added.
        currentPictureSet = results[index];
        SetCurrentSprite();
    }

    void FillResults() {
        results.Add(0, pictureSet1);
        results.Add(1, pictureSet2);
        results.Add(2, pictureSet3);
        results.Add(3, pictureSet4);
        results.Add(4, pictureSet5);
        results.Add(5, pictureSet6);
        results.Add(6, pictureSet7);
    }


    public void ClearMainTexture() {
        drawTexture.SetPixels(0, 0, drawTexture.width, drawTexture.height, eraseColors);
        drawTexture.Apply();
    }

    public void ClearTexture(Texture2D tex) {
        // eraseColors holds drawTexture's pixel count, so tex must not have more pixels than
        // drawTexture.
        tex.SetPixels(0, 0, tex.width, tex.height, eraseColors);
        tex.Apply();
    }

}
