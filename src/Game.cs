/*
 * Acts as the single scene controller that switches the app between its screens by toggling groups
 * of GameObjects and recording menuState and mode. It drives the shared Segmenting,
 * SequinsController and SetPainterSettings singletons. Screen state is kept in PlayerPrefs under
 * MenuState, MenuMode, QuizMode, ModeToggle and PresetCounter, and saved presets are stored there
 * too. Awake publishes I, and Start then restores quizMode and prepares the screen that matches
 * the menuState set in the scene. Photos and preset thumbnails are captured by coroutines that
 * read the screen at the end of the frame. The painter runs in two passes: SetPaintTexture moves
 * from the first side to the second, and Update animates the sequin flip between them.
 */
using System;
using System.Collections;
using TalleTix;
using UnityEngine;

public class Game : MonoBehaviour
{
	public enum MenuState
	{
			Menu,
			Main,
			Make,
			Game,
			Photo,
			Painter,
			Symmetry,
			Quiz,
			MaskSelect
	}

	public enum Mode
	{
			Hard,
			Easy,
			Make,
			Quiz,
			QuizLevels,
			MiniGames
	}

	public enum PhotoMode
	{
			Camera,
			ViewPhoto
	}

	public enum PaintSide
	{
			First,
			Second
	}

	public enum QuizMode
	{
			Auto = 0,
			FootballClub = 1,
			Footwear = 2,
			App = 3,
			FastFood = 4,
			Drinks = 5,
			Clothes = 6,
			Computers = 7,
			Appilances = 8,
			Products = 9,
			BasketballClubs = 100,
			Currency = 110,
			Sights = 120,
			Animals = 130,
			PhoneBrands = 140,
			Plants = 150,
			Transport = 160,
			CountryFlags = 170,
			Fruits = 180,
			HockeyClubs = 190
	}

	/// <summary>
	/// Assigned in Awake, so other scripts can use it from their Start onward. It holds whichever
	/// Game woke last.
	/// </summary>
	public static Game I;

	[Header("Main menu objects")]
	public GameObject[] mainMenuObjs;

	public GameObject[] rateAndMore;

	[Header("Game objects")]
	public GameObject[] gameObjs;

	[Header("Menu objects")]
	public GameObject[] menuObjs;

	[Header("Make menu objects")]
	public GameObject[] makeMenuObjs;

	[Header("Photo menu objects")]
	public GameObject[] photoMenuObjs;

	[Header("Paint menu objects")]
	public GameObject[] paintMenuObjs;

	[Header("Symmetry objects")]
	public GameObject[] symmetryObjs;

	[Header("Cameras")]
	public Camera[] cams;

	public GameObject UICam;

	[Header("Hard menu")]
	public UI2DSprite hardButton;

	/// <summary>
	/// Index 0 is the unselected look that OffAll sets, and index 1 is the selected look set by
	/// OpenHardMenu. The easy and make arrays follow the same rule.
	/// </summary>
	public Sprite[] hardButtonStrites;

	public GameObject hardGrid;

	[Header("Easy menu")]
	public UI2DSprite easyButton;

	public Sprite[] easyButtonStrites;

	public GameObject easyGrid;

	[Header("Make menu")]
	public UI2DSprite makeButton;

	public Sprite[] makeButtonStrites;

	public GameObject makeGrid;

	/// <summary>
	/// In MaskSelect, Start reads the Item on element 0 to supply the masks and shadow.
	/// </summary>
	public GameObject[] selectColorBtns;

	public GameObject[] selectColorBtns1;

	public GridResizer makeGridResizer;

	[Header("Photo menu")]
	public GameObject photoTexture;

	public GameObject captureButton;

	public GameObject captureDoneButton;

	public GameObject photocamTexture;

	[Header("Paint menu")]
	public Texture2D paintTexture;

	public Texture2D paintTexture1;

	public GameObject painterScr;

	public GameObject paintView;

	[Header("Quiz menu")]
	public UI2DSprite quizButton;

	public Sprite[] quizButtonStrites;

	public GameObject quizCategoriesGrid;

	public GameObject[] quizLevelsGrids;

	/// <summary>
	/// Used for the quiz button in the same way: index 0 is unselected, index 1 is selected.
	/// </summary>
	public Sprite[] regularSprites;

	public GameObject backBtn;

	public GameObject menuBtn;

	[Header("MiniGames menu")]
	public GameObject miniGamesGrid;

	[Header("Scroll")]
	public GameObject scroll;

	public GameObject[] colorScrolls;

	public float scrollOffset;

	[Header("Width slider")]
	public GameObject widthSlider;

	[Header("Menu state")]
	public MenuState menuState;

	[Header("Mode")]
	public Mode mode;

	[Header("PhotoMode")]
	public PhotoMode photoMode;

	[Header("PaintSide")]
	public PaintSide paintSide;

	[Header("Quiz mode")]
	public QuizMode quizMode;

	[Header("Texture and color arrays")]
	public Texture2D[] currentTextures;

	/// <summary>
	/// The code reads fixed positions 0, 1, 2, 4, 7 and 8, so the array needs at least nine
	/// entries. Index 7 is the blank painter colour and index 8 is the starting brush colour.
	/// </summary>
	public Color[] colors;

	public Color[] colors2;

	/// <summary>
	/// Elements 0 and 1 are written into the saved preset string after the names of
	/// currentTextures[0] and [1].
	/// </summary>
	public int[] currentColors;

	public Color grey;

	[Header("Preset settings")]
	public string presetName;

	/// <summary>
	/// Starts at -1 when no counter is saved. The first preset is then keyed presetName + 0, the
	/// counter becomes 0, and the thumbnail is written as presetName0.png.
	/// </summary>
	public int presetCounter;

	public GameObject presetUIPrefab;

	[Header("Make items")]
	public Item currentMakedItem;

	public GameObject cellDialog;

	private bool capturing;

	public Texture2D screenshot;

	private GameObject makedPreset;

	private bool created;

	private bool takeScreenshot;

	/// <summary>
	/// Holds the last screen capture. Capturephoto destroys the old texture before it makes a new
	/// one, and SetPhoto sends this texture to Segmenting.
	/// </summary>
	private Texture2D photo;

	private float flipTargetY;

	/// <summary>
	/// SetPaintTexture sets this flag when it moves to the second side and clears it when painting
	/// ends. It gates the flip in Update.
	/// </summary>
	public bool rotate;

	/// <summary>
	/// Stops CapturePhoto from starting a second Capturephoto while one is still waiting for the
	/// end of the frame.
	/// </summary>
	private bool isProcessing;

	private void Awake()
	{
		I = this;
	}

	private void Start()
	{
		if (PlayerPrefs.HasKey("QuizMode"))
		{
			// Reads back the enum name that SaveMode stored.
			quizMode = EnumOperations.ParseEnum<QuizMode>(PlayerPrefs.GetString("QuizMode"));
		}
		if (menuState == MenuState.Menu)
		{
			// Side 1 takes colors[0] and side 0 takes colors[1]. If pat is already 1 the pattern
			// is rebuilt; otherwise pat is only set to 1 and no rebuild happens here.
			Segmenting.I.SetTexture(null, 1, colors[0]);
			Segmenting.I.SetTexture(null, 0, colors[1]);
			if (Segmenting.I.pat == 1)
			{
				Segmenting.I.ChangePattern();
			}
			else
			{
				Segmenting.I.pat = 1;
			}
		}
		if (Segmenting.I && menuState == MenuState.Main)
		{
			Segmenting.I.ChangePattern();
		}
		if (menuState == MenuState.Make)
		{
			ShowMake();
			MakeAnalyticsEvent(menuState);
		}
		if (menuState == MenuState.Painter)
		{
			ShowPainter();
			MakeAnalyticsEvent(menuState);
		}
		if (menuState == MenuState.Photo)
		{
			MakeAnalyticsEvent(menuState);
		}
		if (menuState == MenuState.MaskSelect)
		{
			Segmenting.I.SetMask(selectColorBtns[0].GetComponent<Item>().mask, selectColorBtns[0].GetComponent<Item>().mask2, selectColorBtns[0].GetComponent<Item>().shadow);
			Segmenting.I.SetTexture(null, 1, colors[0]);
			Segmenting.I.SetTexture(null, 0, colors[1]);
			Segmenting.I.ChangePattern();
		}
		// -1 means no preset has been saved yet.
		presetCounter = PlayerPrefs.HasKey("PresetCounter") ? PlayerPrefs.GetInt("PresetCounter") : -1;
	}

	private void MakeAnalyticsEvent(MenuState modeName)
	{
	}

	public void UpdateSelectMode()
	{
		// A stored MenuState of 0 or a missing key opens the Hard grid. Any other value is reset
		// to 0 after use, except Quiz, which stays saved for the next call.
		if (PlayerPrefs.HasKey("MenuState") && PlayerPrefs.GetInt("MenuState") != 0)
		{
			switch (PlayerPrefs.GetInt("MenuState"))
			{
			// Only a stored Symmetry restores a grid, chosen by the Mode that SaveMode wrote as
			// MenuMode.
			case (int)MenuState.Symmetry:
				if (PlayerPrefs.HasKey("MenuMode"))
				{
					switch (PlayerPrefs.GetInt("MenuMode"))
					{
					case (int)Mode.Hard:
						OpenHardMenu();
						break;
					case (int)Mode.Easy:
						OpenEasyMenu();
						break;
					case (int)Mode.Make:
						OpenMakeMenu();
						break;
					}
				}
				else
				{
					OpenHardMenu();
				}
				break;
			}
			if (PlayerPrefs.GetInt("MenuState") != (int)MenuState.Quiz)
			{
				PlayerPrefs.SetInt("MenuState", 0);
			}
		}
		else
		{
			OpenHardMenu();
		}
	}

	public void UpdateQuizLevels()
	{
		// ModeToggle works as a one-shot flag. A value of 1 is reset to 0 and reopens the level
		// list for the quizMode loaded in Start.
		OpenQuizMenu();
		if (PlayerPrefs.HasKey("ModeToggle") && PlayerPrefs.GetInt("ModeToggle") == 1)
		{
			PlayerPrefs.SetInt("ModeToggle", 0);
			OpenQuizCategory(quizMode.ToString());
		}
	}

	private void Update()
	{
		// Flip animation for the second paint side. flipTargetY is a screen-space y that starts at
		// -100 (set in SetPaintTexture) and eases 5% per frame toward pixelHeight + 200. It stops
		// once it passes pixelHeight + 100, so it ends in finite time, for example after about
		// 2200 px on a 2000 px screen.
		if (rotate && paintSide == PaintSide.Second && menuState == MenuState.Painter && flipTargetY < SequinsController.I.cam.pixelHeight + 100)
		{
			// SequinsController stays disabled for every frame of the flip. Only the Second branch
			// of SetPaintTexture turns it back on.
			SequinsController.I.enabled = false;
			flipTargetY = Mathf.Lerp(flipTargetY, SequinsController.I.cam.pixelHeight + 200, 0.05f);
			foreach (GameObject sequin in SequinsController.I.objs)
			{
				// The point depends only on the screen width and flipTargetY, so every sequin in
				// one frame aims at the same mainPos. The result is written into the shared
				// SequinsController field.
				RectTransformUtility.ScreenPointToWorldPointInRectangle(SequinsController.I.main, new Vector2(SequinsController.I.cam.pixelWidth / 2, flipTargetY), SequinsController.I.cam, out SequinsController.I.mainPos);
				Quaternion rotation = Quaternion.LookRotation(new Vector3(sequin.transform.position.x, SequinsController.I.mainPos.y, sequin.transform.position.z - 0.2f) - sequin.transform.position, Vector3.up);
				// Only z from the look rotation is kept. y is 1 plus a fresh random offset in ±0.2
				// for each sequin on each frame, and x and w are zero.
				rotation = new Quaternion(0f, 1f + UnityEngine.Random.Range(-0.2f, 0.2f), rotation.z, 0f);
				sequin.transform.rotation = rotation;
			}
			CheckActive();
		}
	}

	public void OpenHardMenu()
	{
		// OffAll clears every tab first. ResetScroll runs again after the grid has been refilled.
		OffAll();
		hardButton.sprite2D = hardButtonStrites[1];
		hardGrid.SetActive(true);
		mode = Mode.Hard;
		if (SelectGenerator.Instance)
		{
			SelectGenerator.Instance.UpdateItemsAndShow((int)mode);
		}
		ResetScroll();
	}

	public void OpenEasyMenu()
	{
		OffAll();
		easyButton.sprite2D = easyButtonStrites[1];
		easyGrid.SetActive(true);
		mode = Mode.Easy;
		if (SelectGenerator.Instance)
		{
			SelectGenerator.Instance.UpdateItemsAndShow((int)mode);
		}
		ResetScroll();
	}

	public void OpenMakeMenu()
	{
		OffAll();
		makeButton.sprite2D = makeButtonStrites[1];
		makeGrid.SetActive(true);
		mode = Mode.Make;
		ShowMake();
	}

	public void OpenPhotoMenu()
	{
		// The webcam is started before the photo UI is shown.
		WebCamHandler.Instance.StartWebCam();
		ShowPhoto();
		menuState = MenuState.Photo;
	}

	public void OpenPainterMenu()
	{
		ShowPainter();
		SetPainterSettings.I.SetColor(colors[8]);
		menuState = MenuState.Painter;
	}

	public void OpenQuizMenu()
	{
		OffAll();
		CloseQuizCategories();
		backBtn.SetActive(true);
		menuBtn.SetActive(false);
		quizButton.sprite2D = regularSprites[1];
		quizCategoriesGrid.SetActive(true);
		mode = Mode.Quiz;
		ResetScroll();
	}

	public void OpenQuizCategory(string categoryName)
	{
		mode = Mode.QuizLevels;
		ResetScroll();
		backBtn.SetActive(true);
		menuBtn.SetActive(false);
		quizButton.sprite2D = regularSprites[1];
		quizCategoriesGrid.SetActive(false);
		// categoryName must be a QuizMode name. The same string also selects the matching child
		// grid item below.
		quizMode = EnumOperations.ParseEnum<QuizMode>(categoryName);
		// Persists MenuMode as QuizLevels. That value matches none of the cases in
		// UpdateSelectMode, so a later call opens no grid from it.
		SaveMode();
		// This is the fallback used when no category child has a GameObject named after quizMode.
		// If several children match, the last one wins.
		int numberLevels = 30;
		for (int i = 0; i < quizCategoriesGrid.transform.childCount; i++)
		{
			// Every child of the categories grid must carry a QuizCategoryItem, because the result
			// is used without a null check.
			QuizCategoryItem categoryItem = quizCategoriesGrid.transform.GetChild(i).GetComponent<QuizCategoryItem>();
			if (categoryItem.name == quizMode.ToString())
			{
				numberLevels = categoryItem.numberLevels;
				Debug.Log("numberLevels: " + numberLevels);
			}
		}
		if (QuizCategorySelect.Instance)
		{
			QuizCategorySelect.Instance.UpdateItemsAndShow((int)quizMode, numberLevels);
		}
	}

	public void CloseQuizCategories()
	{
		foreach (GameObject obj in quizLevelsGrids)
		{
			obj.SetActive(false);
		}
		backBtn.SetActive(false);
	}

	/// <summary>
	/// Stops the spring and any leftover drag momentum, so a list that was just switched or
	/// refilled does not keep moving.
	/// </summary>
	public void ResetScroll()
	{
		scroll.GetComponent<UIScrollView>().ResetPosition();
		scroll.GetComponent<UIScrollView>().DisableSpring();
		scroll.GetComponent<UIScrollView>().currentMomentum = Vector3.zero;
	}

	public void OpenMiniGamesMenu()
	{
		OffAll();
		mode = Mode.MiniGames;
		menuBtn.SetActive(true);
		miniGamesGrid.SetActive(true);
		quizButton.sprite2D = regularSprites[1];
		ResetScroll();
	}

	/// <summary>
	/// Puts every tab button back to its index-0 sprite and hides every grid. Each caller then
	/// turns on only its own grid.
	/// </summary>
	private void OffAll()
	{
		ResetScroll();
		easyButton.sprite2D = easyButtonStrites[0];
		makeButton.sprite2D = makeButtonStrites[0];
		hardButton.sprite2D = hardButtonStrites[0];
		quizButton.sprite2D = regularSprites[0];
		easyGrid.SetActive(false);
		makeGrid.SetActive(false);
		hardGrid.SetActive(false);
		miniGamesGrid.SetActive(false);
		CloseQuizCategories();
		quizCategoriesGrid.SetActive(false);
	}

	/// <summary>
	/// With show set to false, this only hides gameObjs and tilts the sequins again; menuState is
	/// left as it was.
	/// </summary>
	public void ShowGame(bool show = true)
	{
		if (show)
		{
			menuState = MenuState.Game;
			ShowMake(false);
			ShowMain(false);
			Segmenting.I.ChangePattern();
			menuBtn.SetActive(false);
			backBtn.SetActive(true);
		}
		foreach (GameObject obj in gameObjs)
		{
			obj.SetActive(show);
		}
		foreach (GameObject sequin in SequinsController.I.objs)
		{
			// The sequins aim at a point 10 px below the screen's bottom centre. Make aims at the
			// screen centre and ShowMenu aims 100 px below the bottom.
			RectTransformUtility.ScreenPointToWorldPointInRectangle(SequinsController.I.main, new Vector2(SequinsController.I.cam.pixelWidth / 2, -10f), SequinsController.I.cam, out SequinsController.I.mainPos);
			Quaternion rotation = Quaternion.LookRotation(new Vector3(sequin.transform.position.x, SequinsController.I.mainPos.y, sequin.transform.position.z - 0.2f) - sequin.transform.position, Vector3.up);
			rotation = new Quaternion(0f, 1f + UnityEngine.Random.Range(-0.2f, 0.2f), rotation.z, 0f);
			sequin.transform.rotation = rotation;
		}
		CheckActive();
	}

	/// <summary>
	/// Passing false does nothing, so callers such as ShowMain can call it freely to mean "not
	/// Make".
	/// </summary>
	public void ShowMake(bool show = true)
	{
		if (show)
		{
			Segmenting.I.ChangePattern();
			// The generated flag limits item generation to once for each MakeGenerator instance.
			if (!MakeGenerator.Instance.generated)
			{
				MakeGenerator.Instance.generated = true;
				MakeGenerator.Instance.UpdateMakeItems();
			}
			foreach (GameObject sequin in SequinsController.I.objs)
			{
				RectTransformUtility.ScreenPointToWorldPointInRectangle(SequinsController.I.main, new Vector2(SequinsController.I.cam.pixelWidth / 2, SequinsController.I.cam.pixelHeight / 2), SequinsController.I.cam, out SequinsController.I.mainPos);
				// The z offset here is 0.4, where the other tilt loops use 0.2, which gives a
				// different angle.
				Quaternion rotation = Quaternion.LookRotation(new Vector3(sequin.transform.position.x, SequinsController.I.mainPos.y, sequin.transform.position.z - 0.4f) - sequin.transform.position, Vector3.up);
				rotation = new Quaternion(0f, 1f + UnityEngine.Random.Range(-0.2f, 0.2f), rotation.z, 0f);
				sequin.transform.rotation = rotation;
			}
			CheckActive();
		}
	}

	public void SMain()
	{
		// ShowMain already opens the grid that matches mode. Each following opener runs OffAll, so
		// Hard is the only grid left visible and mode ends as Hard.
		ShowMain();
		OpenMakeMenu();
		OpenEasyMenu();
		OpenHardMenu();
		if (AdMob.Instance)
		{
			AdMob.Instance.ShowInterstitialBanner();
		}
	}

	public void ShowMain(bool show = true)
	{
		if (show)
		{
			menuState = MenuState.Main;
			ShowGame(false);
			ShowMake(false);
			SequinsController.I.ClearFingers();
			Segmenting.I.ChangePattern();
		}
		foreach (GameObject obj in menuObjs)
		{
			obj.SetActive(show);
		}
		// Quiz and QuizLevels fall through, so no grid is reopened for them. The switch runs even
		// when show is false.
		switch (mode)
		{
		case Mode.Hard:
			OpenHardMenu();
			break;
		case Mode.Easy:
			OpenEasyMenu();
			break;
		case Mode.Make:
			OpenMakeMenu();
			break;
		case Mode.MiniGames:
			OpenMiniGamesMenu();
			break;
		}
	}

	public void ShowMenu(bool show = true)
	{
		// The textures are set whether show is true or false.
		Segmenting.I.SetTexture(null, 1, colors[1]);
		Segmenting.I.SetTexture(null, 0, colors[2]);
		foreach (GameObject sequin in SequinsController.I.objs)
		{
			RectTransformUtility.ScreenPointToWorldPointInRectangle(SequinsController.I.main, new Vector2(SequinsController.I.cam.pixelWidth / 2, -100f), SequinsController.I.cam, out SequinsController.I.mainPos);
			Quaternion rotation = Quaternion.LookRotation(new Vector3(sequin.transform.position.x, SequinsController.I.mainPos.y, sequin.transform.position.z - 0.2f) - sequin.transform.position, Vector3.up);
			// This loop uses no random offset. The loop below adds ±0.1 to y for each sequin.
			rotation = new Quaternion(0f, 1f, rotation.z, 0f);
			sequin.transform.rotation = rotation;
		}
		if (show)
		{
			menuState = MenuState.Menu;
			ShowMain(false);
			Segmenting.I.ChangePattern();
		}
		foreach (GameObject obj in mainMenuObjs)
		{
			obj.SetActive(show);
		}
		foreach (GameObject sequin in SequinsController.I.objs)
		{
			// This changes y without renormalizing, so the rotation may no longer be unit
			// length.
			sequin.transform.rotation = new Quaternion(sequin.transform.rotation.x, sequin.transform.rotation.y + UnityEngine.Random.Range(-0.1f, 0.1f), sequin.transform.rotation.z, sequin.transform.rotation.w);
		}
		CheckActive();
	}

	/// <summary>
	/// Whichever branch runs, the capture-done button is hidden and photoMode returns to Camera.
	/// When show is false, the photo view is also hidden.
	/// </summary>
	public void ShowPhoto(bool show = true)
	{
		if (show)
		{
			ShowMain(false);
			if (photocamTexture != null)
			{
				photocamTexture.SetActive(show);
			}
			Segmenting.I.ChangePattern();
		}
		else
		{
			photoTexture.SetActive(show);
			if (photocamTexture != null)
			{
				photocamTexture.SetActive(show);
			}
		}
		foreach (GameObject obj in photoMenuObjs)
		{
			obj.SetActive(show);
		}
		captureDoneButton.SetActive(false);
		photoMode = PhotoMode.Camera;
	}

	public void ShowPainter(bool show = true)
	{
		if (show)
		{
			// Both sides are set to the blank colors[7] and paintTexture becomes the first canvas.
			// SequinsController is disabled so touches do not move the sequins while painting.
			PainterOn();
			menuState = MenuState.Painter;
			paintSide = PaintSide.First;
			SetPainterSettings.I.SetColor(colors[8]);
			Segmenting.I.SetTexture(null, 1, colors[7]);
			Segmenting.I.SetTexture(null, 0, colors[7]);
			SequinsController.I.enabled = false;
			SetPainterSettings.I.SendMessage("SetBaseTex", paintTexture);
			paintView.GetComponent<UITexture>().mainTexture = paintTexture;
			Segmenting.I.ChangePattern();
		}
		else
		{
			// Gives the sequins back to their controller and turns them all down.
			SequinsController.I.enabled = true;
			SequinsController.I.RotateAllDown();
		}
	}

	public void SwitchButton()
	{
		// In Camera mode this switches the webcam mode. In ViewPhoto mode it drops the captured
		// view and shows the live camera again.
		switch (photoMode)
		{
		case PhotoMode.Camera:
			WebCamHandler.Instance.SwitchModeCamera();
			break;
		case PhotoMode.ViewPhoto:
			photoTexture.SetActive(false);
			photoMode = PhotoMode.Camera;
			captureButton.SetActive(true);
			if (photocamTexture != null)
			{
				photocamTexture.SetActive(true);
			}
			captureDoneButton.SetActive(false);
			break;
		}
	}

	public void CapturePhoto()
	{
		// The photo UI is hidden before the frame renders, so the end-of-frame capture does not
		// contain it.
		foreach (GameObject obj in photoMenuObjs)
		{
			obj.SetActive(false);
		}
		UICam.SetActive(true);
		if (!isProcessing)
		{
			StartCoroutine("Capturephoto");
		}
		// The mode is set even when an earlier capture is still processing and no new one was
		// started.
		photoMode = PhotoMode.ViewPhoto;
	}

	/// <summary>
	/// The captured photo goes onto side 0 and colors[4] onto side 1. photo stays null until a
	/// capture has finished.
	/// </summary>
	public void SetPhoto()
	{
		Segmenting.I.ChangePattern();
		foreach (GameObject obj in photoMenuObjs)
		{
			obj.SetActive(false);
		}
		foreach (GameObject obj in gameObjs)
		{
			obj.SetActive(true);
		}
		Segmenting.I.SetTexture(null, 1, colors[4]);
		Segmenting.I.SetTexture(photo, 0, colors[7]);
	}

	public void SaveMakedColor()
	{
		RewardedVideoController.Instance.UpdateCurrencyUI();
		// The preset is saved as "tex0,tex1,color0,color1", and a missing texture is written as
		// -1. It is keyed presetName + (presetCounter + 1), the number presetCounter holds after
		// the increment below.
		PlayerPrefs.SetString(presetName + (presetCounter + 1), (currentTextures[0] ? currentTextures[0].name : "-1") + "," + (currentTextures[1] ? currentTextures[1].name : "-1") + "," + currentColors[0] + "," + currentColors[1]);
		Debug.Log("Saved string: " + (currentTextures[0] ? currentTextures[0].name : "-1") + "," + (currentTextures[1] ? currentTextures[1].name : "-1") + "," + currentColors[0] + "," + currentColors[1]);
		foreach (GameObject sequin in SequinsController.I.objs)
		{
			RectTransformUtility.ScreenPointToWorldPointInRectangle(SequinsController.I.main, new Vector2(SequinsController.I.cam.pixelWidth / 2, SequinsController.I.cam.pixelHeight / 2), SequinsController.I.cam, out SequinsController.I.mainPos);
			Quaternion rotation = Quaternion.LookRotation(new Vector3(sequin.transform.position.x, SequinsController.I.mainPos.y, sequin.transform.position.z - 0.2f) - sequin.transform.position, Vector3.up);
			rotation = new Quaternion(0f, 1f + UnityEngine.Random.Range(-0.3f, 0.3f), rotation.z, 0f);
			sequin.transform.rotation = rotation;
		}
		// The camera and make menu are hidden before the end-of-frame screenshot. AfterCapture
		// turns UICam back on at that same point. Both coroutines are started after the counter
		// has been saved.
		UICam.SetActive(false);
		CheckActive();
		// Increments after the key is written. Capturescreenshot runs at the end of the frame and
		// uses presetCounter, so its file number is the PlayerPrefs key's.
		presetCounter++;
		foreach (GameObject obj in makeMenuObjs)
		{
			obj.SetActive(false);
		}
		PlayerPrefs.SetInt("PresetCounter", presetCounter);
		StartCoroutine("Capturescreenshot");
		StartCoroutine("AfterCapture");
	}

	/// <summary>
	/// Returns the index of the first entry in colors equal to color, or -1 if none is equal. For
	/// example, a match at colors[3] returns 3.
	/// </summary>
	public int FindIndex(Color color)
	{
		for (int i = 0; i < colors.Length; i++)
		{
			if (colors[i] == color)
			{
				return i;
			}
		}
		return -1;
	}

	private IEnumerator Capturescreenshot()
	{
		// Waiting for the end of the frame means ReadPixels sees the finished frame with the
		// hidden UI already gone.
		yield return new WaitForEndOfFrame();
		// Uses the counter that SaveMakedColor already incremented, for example presetName0.png
		// for the first preset. Any earlier file with that name is overwritten.
		string path = Application.persistentDataPath + "/" + presetName + presetCounter + ".png";
		Texture2D screenImage = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		screenImage.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0, false);
		screenImage.Apply();
		byte[] imageBytes = screenImage.EncodeToPNG();
		System.IO.File.WriteAllBytes(path, imageBytes);
		// The temporary texture is destroyed once its PNG bytes are on disk.
		Destroy(screenImage);
		created = true;
	}

	private IEnumerator Capturephoto()
	{
		isProcessing = true;
		yield return new WaitForEndOfFrame();
		if (photo != null)
		{
			// The previous capture is released here. The new texture is kept alive because the
			// view and SetPhoto keep using it.
			Destroy(photo);
		}
		photo = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		photo.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0, false);
		photo.Apply();
		photoTexture.GetComponent<UITexture>().mainTexture = photo;
		photoTexture.SetActive(true);
		photocamTexture.SetActive(false);
		foreach (GameObject obj in photoMenuObjs)
		{
			obj.SetActive(true);
		}
		// The capture button stays hidden until SwitchButton returns to the camera.
		captureButton.SetActive(false);
		isProcessing = false;
	}

	private IEnumerator AfterCapture()
	{
		// Brings back UICam and the game UI, and leaves the make menu hidden.
		yield return new WaitForEndOfFrame();
		UICam.SetActive(true);
		foreach (GameObject obj in makeMenuObjs)
		{
			obj.SetActive(false);
		}
		foreach (GameObject obj in gameObjs)
		{
			obj.SetActive(true);
		}
		SequinsController.I.RotateAllDown();
	}

	public void CheckActive()
	{
		SequinsController.I.CheckActive();
	}

	public void SetPaintTexture()
	{
		switch (paintSide)
		{
		case PaintSide.First:
			// Bakes the first canvas onto side 1. The painter then gets the cleared paintTexture1
			// as its new base, and the flip starts from 100 px below the screen.
			Segmenting.I.SetTexture(paintTexture, 1, colors[7]);
			paintSide = PaintSide.Second;
			flipTargetY = -100f;
			PictureManager.Instance.ClearTexture(paintTexture1);
			SetPainterSettings.I.SendMessage("SetBaseTex", paintTexture1);
			paintView.GetComponent<UITexture>().mainTexture = paintTexture1;
			rotate = true;
			break;
		case PaintSide.Second:
			// Bakes the second canvas onto side 0, closes the painter and gives the sequins back
			// to SequinsController.
			Segmenting.I.SetTexture(paintTexture1, 0, colors[7]);
			foreach (GameObject obj in paintMenuObjs)
			{
				obj.SetActive(false);
			}
			foreach (GameObject obj in gameObjs)
			{
				obj.SetActive(true);
			}
			painterScr.SetActive(false);
			ShowPainter(false);
			rotate = false;
			SequinsController.I.enabled = true;
			SequinsController.I.RotateAllDown();
			break;
		}
	}

	public void PainterOff()
	{
		if (painterScr)
		{
			painterScr.SetActive(false);
		}
	}

	public void PainterOn()
	{
		if (painterScr)
		{
			painterScr.SetActive(true);
		}
	}

	public void SetBrushSize()
	{
		// The slider value maps to 5 through 45 px, with the fraction truncated. For example, 0
		// gives 5, 0.5 gives 25, 1 gives 45, and 0.49 gives 19.6, which truncates to 19 for a size
		// of 24.
		int brushSize = 5 + (int)(widthSlider.GetComponent<UISlider>().value * 40f);
		SetPainterSettings.I.SendMessage("SetBrushSize", brushSize);
	}

	public void SaveMode()
	{
		// mode is stored as its integer value and quizMode as its name. Start parses that name
		// back, and UpdateSelectMode compares the integer.
		PlayerPrefs.SetInt("MenuMode", (int)mode);
		PlayerPrefs.SetString("QuizMode", quizMode.ToString());
	}

	public void CellDialogYes()
	{
		// Removes the item being made and calls AddCurrency(100, -1) before the dialog closes.
		currentMakedItem.RemoveItem();
		RewardedVideoController.Instance.AddCurrency(100, -1);
		cellDialog.SetActive(false);
	}

	public void CellDialogNo()
	{
		cellDialog.SetActive(false);
	}
}
