/*
 * Sets up a fresh engine and builds the game's scenes on demand. Start resets the engine, lists
 * the level names, installs Build, points saved data at a temp folder, registers the art and loads
 * the first scene. Build then makes a new inactive prefab holder and hands off to BuildHelix, or
 * to BuildMain with the menu state. BuildMain wires the cameras, board, managers and every UI
 * panel through the small helpers for objects, buttons, grids and prefabs. The Categories table
 * feeds both the textures registered at start and the lock and settings lists built per scene, so
 * their names and counts agree.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the game's scenes as their scene files would: the real classes with their fields filled,
/// prefabs kept under an inactive holder, blank placeholder art registered as Resources. Each
/// scene is built under an inactive root and then switched on, which wakes it as a load does.
/// </summary>
public static partial class SceneBuilder
{
	public const string Main = "Main";
	public const string Helix = "Helix";

	/// <summary>Scenes that are the main scene opened in another menu state.</summary>
	public static readonly Dictionary<string, Game.MenuState> States = new Dictionary<string, Game.MenuState>
	{
		{ Main, Game.MenuState.Menu }, { "Make", Game.MenuState.Make }, { "Painter", Game.MenuState.Painter },
		{ "MaskSelect", Game.MenuState.MaskSelect }, { "Quiz", Game.MenuState.Quiz }, { "Symmetry", Game.MenuState.Symmetry },
	};

	/// <summary>Categories of the select grid: Resources folder, items, and how many are locked.</summary>
	public static readonly (string folder, int items, int locked)[] Categories = { ("Hard", 12, 6), ("Easy", 9, 3) };

	/// <summary>
	/// prefabs is replaced on every Build, so it refers to the holder of the scene built last.
	/// </summary>
	static Transform prefabs;
	public static Transform Prefabs => prefabs;

	/// <summary>A fresh engine with the game's art and scenes registered; then loads the first scene.</summary>
	public static void Start(string scene = Main)
	{
		Engine.Reset();
		UnityEngine.Debug.messages.Clear();
		// The level list is the States keys followed by Helix, so Helix is always the last level.
		Application.levels = new List<string>(States.Keys) { Helix };
		Application.sceneBuilder = Build;
		Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sequins-example");
		// CreateDirectory does nothing when the folder already exists, so files saved by an
		// earlier run are kept.
		System.IO.Directory.CreateDirectory(Application.persistentDataPath);
		RegisterArt();
		Application.LoadLevel(scene);
	}

	public static void Build(string scene)
	{
		var holder = new GameObject("Prefabs");
		// Each build gets a new inactive holder: anything parented under it is inactive in the
		// hierarchy and never wakes, while the scene root is switched on later.
		holder.SetActive(false);
		prefabs = holder.transform;
		// Any name other than Helix must be a key of States, or the indexer throws
		// KeyNotFoundException.
		if (scene == Helix) BuildHelix();
		else BuildMain(States[scene]);
	}

	// ---- helpers

	public static GameObject Obj(string name, Transform parent, params Type[] components)
	{
		var g = new GameObject(name);
		// worldPositionStays false keeps the object's local position, rotation and scale as made
		// instead of adjusting them to hold its world placement; a null parent leaves it at the
		// top level.
		if (parent != null) g.transform.SetParent(parent, false);
		foreach (var t in components) g.AddComponent(t);
		return g;
	}

	static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();

	/// <summary>
	/// Square, size pixels on a side, 4 by default.
	/// </summary>
	static Texture2D Tex(string name, int size = 4) => new Texture2D(size, size) { name = name };
	static Sprite Sprite(string name) => new Sprite { name = name, texture = Tex(name) };
	/// <summary>
	/// The material has a null shader; its name is the only thing that differs between materials
	/// made here.
	/// </summary>
	static Material Mat(string name) => new Material((Shader)null) { name = name };

	static UIButton Button(string name, Transform parent, Action onClick)
	{
		var g = Obj(name, parent, typeof(UI2DSprite), typeof(UIButton));
		var b = g.GetComponent<UIButton>();
		// With a null onClick the button has no handler, and callers may add their own delegates
		// to it afterwards.
		if (onClick != null) b.onClick.Add(new EventDelegate(new EventDelegate.Callback(onClick)));
		return b;
	}

	static GridResizer Grid(string name, Transform parent, UIWidget area)
	{
		var g = Obj(name, parent, typeof(UIGrid));
		g.GetComponent<UIGrid>().maxPerLine = 3;
		var r = Add<GridResizer>(g);
		r.grid = g.GetComponent<UIGrid>();
		r.widget = area;
		// Each grid gets its own new lists, so items added through one grid's resizer never show
		// up in another's.
		r.items = new List<UI2DSprite>();
		r.itemsWidgets = new List<UIWidget>();
		r.SizeMultiplier = 0.3f;
		r.WidthMultiplier = 0.33f;
		r.HeightMultiplier = 0.33f;
		return r;
	}

	static void RegisterArt()
	{
		var art = new GameObject("Art");
		// The art root is inactive and survives loads, so its helpers persist through scene loads
		// without waking.
		art.SetActive(false);
		UnityEngine.Object.DontDestroyOnLoad(art);
		foreach (var (folder, items, _) in Categories)
		{
			// The helper's name carries the category's index, not its folder: SelectTextures0 for
			// Hard, SelectTextures1 for Easy; FindIndex returns the first match, so folder names
			// must differ.
			var helper = Obj("SelectTextures" + Array.FindIndex(Categories, c => c.folder == folder), art.transform, typeof(SelectSpritesHelper));
			var sprites = new Sprite[items];
			for (int i = 0; i < items; i++)
			{
				sprites[i] = Sprite(folder + i);
				// Each item gets two side textures keyed by folder and lower-cased name, e.g. Hard
				// item 2 registers Hard/hard2a and Hard/hard2b, the same stems BuildMain stores as
				// firstSide and secondSide.
				Resources.Register(folder + "/" + folder.ToLower() + i + "a", Tex("a"));
				Resources.Register(folder + "/" + folder.ToLower() + i + "b", Tex("b"));
			}
			helper.GetComponent<SelectSpritesHelper>().itemsSprites = sprites;
			// Registered under its own name, SelectTextures plus the category index.
			Resources.Register(helper.name, helper);
		}
		Resources.Register("default", Tex("default"));
		foreach (var clip in new[] { "hit", "click", "music" })
		{
			// The music clip lasts 30 seconds, hit and click half a second.
			Resources.Register("Sounds/" + clip, new AudioClip { length = clip == "music" ? 30f : 0.5f });
		}
	}

	// ---- main scene

	/// <summary>The main scene in the given menu state (the Make, Painter, MaskSelect and Quiz scenes differ only by it).</summary>
	static void BuildMain(Game.MenuState state)
	{
		var root = Obj("MainScene", null);
		// The root stays inactive until every field below is set, and is switched on near the end.
		root.SetActive(false);
		var r = root.transform;

		var camGo = Obj("Main Camera", r, typeof(Camera));
		// Both cameras sit 10 units back on z.
		camGo.transform.position = new Vector3(0, 0, -10);
		var uiCam = Obj("UI Camera", r, typeof(Camera));
		uiCam.transform.position = new Vector3(0, 0, -10);

		// Board
		var world = Obj("3D", r);
		// Main is created with a RectTransform because sc.main casts its transform to one; an
		// object made by Obj would fail that cast.
		var mainRect = new GameObject("Main", typeof(RectTransform));
		mainRect.transform.SetParent(world.transform, false);
		var def = Obj("def", world.transform);
		var mini = Obj("mini", world.transform);
		def.SetActive(false);
		mini.SetActive(false);
		var spawn = Obj("SpawnPoint", world.transform);
		// SpawnPoint lies below the board at y -4.2; LeftBottom (-2.66, -2.8) and RightTop (2.66,
		// 2.8) mark corners of a 5.32 by 5.6 area.
		spawn.transform.position = new Vector3(-2.66f, -4.2f, 0);
		var leftBottom = Obj("LeftBottom", world.transform);
		leftBottom.transform.position = new Vector3(-2.66f, -2.8f, 0);
		var rightTop = Obj("RightTop", world.transform);
		rightTop.transform.position = new Vector3(2.66f, 2.8f, 0);

		var managers = Obj("Managers", r);
		var game = Add<Game>(managers);
		var seg = Add<Segmenting>(managers);
		var input = Obj("BoardInput", r, typeof(SequinsController));
		var sc = input.GetComponent<SequinsController>();
		var rvc = Add<RewardedVideoController>(managers);
		var selectGen = Add<SelectGenerator>(managers);
		var itemsSettings = Add<SelectItemsSettings>(managers);
		var makeGen = Add<MakeGenerator>(managers);
		var pictures = Add<PictureManager>(managers);
		var webcam = Add<WebCamHandler>(managers);
		var quizSelect = Add<QuizCategorySelect>(managers);
		var quiz = Add<Quiz>(managers);
		Sound(managers);
		// The loading label is parented to the scene root, outside the UI root.
		Add<LoadingScreen>(managers).label = Obj("LoadingLabel", r, typeof(UILabel)).GetComponent<UILabel>();
		var daily = Add<Pet.DailyRewardsController>(managers);
		var ads = Ads();

		sc.main = (RectTransform)mainRect.transform;
		sc.cam = camGo.GetComponent<Camera>();
		sc.objs = new List<GameObject>();
		sc.maxFingers = 5;
		sc.distance = 0.3f;
		sc.z = 0.2f;
		sc.z1 = 0.2f;
		sc.sequinsParent = world;
		sc.ignoreObjs = new List<GameObject>();

		seg.mat1 = Mat("Side1");
		seg.mat2 = Mat("Side1 offset");
		seg.mat3 = Mat("Side0");
		seg.mat4 = Mat("Side0 offset");
		seg.mat5 = Mat("Shadow");
		seg.cols = 20;
		seg.aspect = 1.5f;
		seg.scale = 0.28f;
		seg.cam = camGo.GetComponent<Camera>();
		seg.spawnPoint = spawn.transform;
		seg.def = def;
		seg.mini = mini;
		seg.pat = 1;
		seg.leftBottomPoint = leftBottom.transform;
		seg.rightTopPoint = rightTop.transform;
		seg.mask = Tex("mask");
		seg.mask1 = Tex("mask1");
		seg.shadow = Tex("shadow");
		seg.sc = sc;
		seg.gameScr = game;
		seg.prefab = SequinPrefab(seg.mat5);

		// UI
		var ui = Obj("UI Root", r);
		// The UI root's widget is 1080 by 1920, the same pixel frame the console's drag command
		// uses, and every grid below is given it as its area.
		var screen = Add<UIWidget>(ui);
		screen.width = 1080;
		screen.height = 1920;
		var currency = Obj("Currency", ui.transform, typeof(UILabel));
		rvc.currencyLabel = currency.GetComponent<UILabel>();
		rvc.currency = 0;

		var mainMenu = Obj("MainMenu", ui.transform);
		var play = Button("Play", mainMenu.transform, () => game.ShowMenu(false));
		// EventDelegate lists run in the order added, so Play hides the menu before ShowMain runs.
		play.onClick.Add(new EventDelegate(() => game.ShowMain()));
		var sound = Button("SoundToggle", mainMenu.transform, null);
		var soundSprites = Add<ChangeSprite>(sound.gameObject);
		soundSprites.btn = sound.GetComponent<UI2DSprite>();
		soundSprites.sprites = new[] { Sprite("sound on"), Sprite("sound off") };
		sound.onClick.Add(new EventDelegate(soundSprites.Change));
		// Added after Change, so it reads counter as Change left it: 1 mutes the sounds, any other
		// value unmutes them.
		sound.onClick.Add(new EventDelegate(() => SoundPlayer.Instance.MuteSounds(soundSprites.counter == 1)));
		var more = Button("MoreGames", mainMenu.transform, null);
		Add<OpenUrl>(more.gameObject).andoidURL = "market://search?q=sequins";
		var rate = Button("Rate", mainMenu.transform, null);
		Add<OpenUrl>(rate.gameObject).android = false;
		game.rateAndMore = new[] { more.gameObject, rate.gameObject };
		// Local helper loading the clips RegisterArt put under Sounds/.
		AudioClip Clip(string name) => Resources.Load<AudioClip>("Sounds/" + name);
		Button("ClickSound", mainMenu.transform, () => SoundPlayer.Instance.PlaySound(Clip("click")));
		// This clip is made on the spot and was never registered with Resources.
		Button("MissingSound", mainMenu.transform, () => SoundPlayer.Instance.PlaySound(new AudioClip { name = "boom" }));
		Button("MusicLater", mainMenu.transform, () => SoundPlayer.Instance.PlayLoopSound(Clip("music"), 1f));
		Button("StopMusic", mainMenu.transform, () => SoundPlayer.Instance.StopLoopSound());
		Obj("Tilt", r, typeof(Acceleration));
		Add<SetRotation>(managers);
		Inventory(r);
		var info = Button("InfoTab", mainMenu.transform, null);
		var tab = Add<Tab>(info.gameObject);
		tab.spriteOn = Sprite("info on");
		tab.spriteOff = Sprite("info off");
		info.onClick.Add(new EventDelegate(tab.TabSetActive_True));

		var menu = Obj("Menu", ui.transform);
		menu.SetActive(false);
		var scroll = Obj("Scroll", menu.transform, typeof(UIScrollView));
		game.scroll = scroll;
		var bonusPanel = Obj("BonusPanel", ui.transform);
		bonusPanel.SetActive(false);
		daily.rewardsWindow = Obj("RewardsWindow", bonusPanel.transform);
		daily.rewardsWindow.SetActive(false);
		var openBonus = Add<OpenBonusPanel>(Button("Bonus", menu.transform, null).gameObject);
		openBonus.bonusPanel = bonusPanel;
		openBonus.currency = currency;
		// Both bonus buttons share the panel and currency object; only the opening one has active
		// set to true.
		openBonus.active = true;
		var closeBonus = Add<OpenBonusPanel>(Button("CloseBonus", bonusPanel.transform, null).gameObject);
		closeBonus.bonusPanel = bonusPanel;
		closeBonus.currency = currency;
		game.hardButton = Button("HardTab", menu.transform, game.OpenHardMenu).GetComponent<UI2DSprite>();
		game.easyButton = Button("EasyTab", menu.transform, game.OpenEasyMenu).GetComponent<UI2DSprite>();
		game.makeButton = Button("MakeTab", menu.transform, game.OpenMakeMenu).GetComponent<UI2DSprite>();
		game.quizButton = Button("MiniGamesTab", menu.transform, game.OpenMiniGamesMenu).GetComponent<UI2DSprite>();
		// Each tab's sprite pair lists the off sprite first and the on sprite second.
		game.hardButtonStrites = new[] { Sprite("hard off"), Sprite("hard on") };
		game.easyButtonStrites = new[] { Sprite("easy off"), Sprite("easy on") };
		game.makeButtonStrites = new[] { Sprite("make off"), Sprite("make on") };
		game.quizButtonStrites = new[] { Sprite("quiz off"), Sprite("quiz on") };
		game.regularSprites = new[] { Sprite("games off"), Sprite("games on") };
		foreach (var tabSprite in new[] { game.hardButton, game.easyButton, game.makeButton })
		{
			// SaveMode runs after each design tab's open handler; the mini-games tab is left out
			// of this loop.
			tabSprite.GetComponent<UIButton>().onClick.Add(new EventDelegate(game.SaveMode));
		}

		// Design grid: Hard and Easy share one pooled grid.
		var selectGrid = Grid("SelectGrid", scroll.transform, screen);
		game.hardGrid = game.easyGrid = selectGrid.gameObject;
		selectGen.gridScript = selectGrid;
		selectGen.lockItemPrefab = LockItemPrefab();
		selectGen.itemsSettings = itemsSettings;
		selectGen.maxItems = 10;
		int start = 0;
		foreach (var (folder, items, locked) in Categories)
		{
			// start counts the items of earlier categories: Hard begins at 0 and Easy at 12.
			var list = new ListOfList { name = folder, startingIndex = start };
			var settings = new SelectItemSettings { name = folder };
			for (int i = 0; i < items; i++)
			{
				bool video = i == items - 1;
				// For Hard (12 items, 6 locked) items 6 to 11 lock on start, item 11 alone needs a
				// video, and prices run 5, 10 up to 60; for Easy (9, 3) items 6 to 8 lock, item 8
				// needs a video and the top price is 45.
				list.listItems.Add(new ListItem { lockOnStart = i >= items - locked, typeLock = video ? TypeOfLock.Video : TypeOfLock.Currency, price = 5 * (i + 1) });
				// Side names repeat RegisterArt's keys without the folder prefix: hard0a, hard0b
				// and so on.
				settings.settingsList.Add(new _Settings { firstSide = folder.ToLower() + i + "a", secondSide = folder.ToLower() + i + "b" });
			}
			// Both lists get one entry per category in the same order, so position k refers to the
			// same category in each.
			rvc.lockItems.Add(list);
			itemsSettings.selectItems.Add(settings);
			start += items;
		}

		// Made designs
		var makeGrid = Grid("MakeGrid", scroll.transform, screen);
		// The make grid, its resizer, the preset name and the preset prefab are set on game and
		// makeGen alike, so both refer to the same objects.
		game.makeGrid = makeGen.makeGrid = makeGrid.gameObject;
		game.makeGridResizer = makeGen.makeGridResizer = makeGrid;
		game.presetName = makeGen.presetName = "Preset";
		game.presetUIPrefab = makeGen.presetUIPrefab = PresetPrefab();
		game.cellDialog = Obj("CellDialog", ui.transform);
		game.cellDialog.SetActive(false);
		Button("CellYes", game.cellDialog.transform, game.CellDialogYes);
		Button("CellNo", game.cellDialog.transform, game.CellDialogNo);

		// Mini games and quiz
		game.miniGamesGrid = Obj("MiniGamesGrid", scroll.transform);
		Button("QuizGame", game.miniGamesGrid.transform, game.UpdateQuizLevels);
		var helixButton = Obj("HelixGame", game.miniGamesGrid.transform, typeof(LoadLevelOnStartAsync));
		helixButton.SetActive(false);
		// The Helix loader starts inactive; PlayHelix only switches it on, and its
		// LoadLevelOnStartAsync holds the level name.
		helixButton.GetComponent<LoadLevelOnStartAsync>().levelName = Helix;
		Button("PlayHelix", game.miniGamesGrid.transform, () => helixButton.SetActive(true));
		// SoonGame's loader gets no level name.
		var soonButton = Obj("SoonGame", game.miniGamesGrid.transform, typeof(LoadLevelOnStartAsync));
		soonButton.SetActive(false);
		Button("PlaySoon", game.miniGamesGrid.transform, () => soonButton.SetActive(true));
		game.quizCategoriesGrid = Obj("QuizCategories", scroll.transform);
		// mode and levels are fresh variables on each pass of foreach, so every category button's
		// lambda opens its own mode: Auto has 12 levels, Fruits 6, Animals 40.
		foreach (var (mode, levels) in new[] { (Game.QuizMode.Auto, 12), (Game.QuizMode.Fruits, 6), (Game.QuizMode.Animals, 40) })
		{
			var category = Button(mode.ToString(), game.quizCategoriesGrid.transform, () => game.OpenQuizCategory(mode.ToString()));
			Add<QuizCategoryItem>(category.gameObject).numberLevels = levels;
		}
		var levelsGrid = Grid("QuizLevels", scroll.transform, screen);
		game.quizLevelsGrids = new[] { levelsGrid.gameObject };
		quizSelect.levelsGrid = levelsGrid.gameObject;
		quizSelect.gridScript = levelsGrid;
		quizSelect.levelItemPrefab = Obj("QuizLevel", prefabs, typeof(UI2DSprite), typeof(QuizLevelItem));
		quizSelect.levelItemPrefab.GetComponent<QuizLevelItem>().label = Obj("Number", quizSelect.levelItemPrefab.transform, typeof(UILabel)).GetComponent<UILabel>();
		var back = Button("Back", ui.transform, null);
		// Back and MenuBtn each get their own MenuButton, and its UpdateMenu is the first handler
		// on each.
		back.onClick.Add(new EventDelegate(Add<MenuButton>(back.gameObject).UpdateMenu));
		game.backBtn = back.gameObject;
		var menuButton = Button("MenuBtn", ui.transform, null);
		menuButton.onClick.Add(new EventDelegate(Add<MenuButton>(menuButton.gameObject).UpdateMenu));
		game.menuBtn = menuButton.gameObject;
		// In the Quiz and Symmetry scenes the menu button switches on a loader of the main scene.
		if (state == Game.MenuState.Quiz || state == Game.MenuState.Symmetry)
		{
			// The loader starts inactive and is switched on only by the click, after UpdateMenu
			// has run.
			var loader = Obj("LoadMain", r, typeof(LoadLevelOnStartAsync));
			loader.SetActive(false);
			loader.GetComponent<LoadLevelOnStartAsync>().levelName = Main;
			menuButton.onClick.Add(new EventDelegate(() => loader.SetActive(true)));
		}

		// In game
		var gamePanel = Obj("GamePanel", ui.transform);
		gamePanel.SetActive(false);
		game.gameObjs = new[] { gamePanel };
		Button("Home", gamePanel.transform, game.SMain);
		game.mainMenuObjs = new[] { mainMenu };
		game.menuObjs = new[] { menu };
		// Empty arrays rather than null for the symmetry objects and colour scrolls.
		game.symmetryObjs = new GameObject[0];
		game.colorScrolls = new GameObject[0];
		game.cams = new[] { camGo.GetComponent<Camera>() };
		game.UICam = uiCam;

		// Maker
		var makePanel = Obj("MakePanel", ui.transform);
		// Open at start only in the Make and MaskSelect scenes; every other state starts with it
		// closed.
		makePanel.SetActive(state == Game.MenuState.Make || state == Game.MenuState.MaskSelect);
		game.makeMenuObjs = new[] { makePanel };
		Button("SaveDesign", makePanel.transform, game.SaveMakedColor);
		var clear = Button("NewDesign", makePanel.transform, null);
		var clearItem = Add<Item>(clear.gameObject);
		clear.onClick.Add(new EventDelegate(clearItem.OpenMakeMenu));
		// Nine colours, one for each maker button; Clone gives colors2 its own array, and since
		// Color is a struct, changing an entry in one leaves the other as it was.
		game.colors = new[] { Color.white, Color.black, Color.red, new Color(0, 1, 0), new Color(0, 0, 1), new Color(1, 1, 0), new Color(1, 0, 1), new Color(0.5f, 0.5f, 0.5f), new Color(0, 1, 1) };
		game.colors2 = (Color[])game.colors.Clone();
		game.grey = new Color(0.8f, 0.8f, 0.8f);
		// Two slots each, one per side.
		game.currentTextures = new Texture2D[2];
		game.currentColors = new int[2];
		// Side 1's buttons go to selectColorBtns and side 0's to selectColorBtns1.
		game.selectColorBtns = MakeButtons(makePanel.transform, 1, state);
		game.selectColorBtns1 = MakeButtons(makePanel.transform, 0, state);

		// Painter
		var paintPanel = Obj("PaintPanel", ui.transform);
		paintPanel.SetActive(state == Game.MenuState.Painter);
		game.paintMenuObjs = new[] { paintPanel };
		game.paintTexture = Tex("paint", 64);
		// Both paint textures are 64 pixels square; pictures.drawTexture below is handed the same
		// paintTexture object.
		game.paintTexture1 = Tex("paint1", 64);
		game.paintView = Obj("PaintView", paintPanel.transform, typeof(UITexture));
		game.widthSlider = Obj("WidthSlider", paintPanel.transform, typeof(UISlider));
		var clamp = Add<SliderClamp>(game.widthSlider);
		clamp.slider = game.widthSlider.GetComponent<UISlider>();
		clamp.min = 0.2f;
		clamp.max = 0.8f;
		Button("PaintDone", paintPanel.transform, game.SetPaintTexture);
		Button("BrushSize", paintPanel.transform, game.SetBrushSize);
		Button("PainterOff", paintPanel.transform, game.PainterOff);
		Button("PainterOn", paintPanel.transform, game.PainterOn);
		for (int i = 0; i < 3; i++)
		{
			var brush = Button("Brush" + i, paintPanel.transform, null);
			var item = Add<Item>(brush.gameObject);
			// Brush i takes red, green or blue by its index.
			item.color = new[] { Color.red, new Color(0, 1, 0), new Color(0, 0, 1) }[i];
			brush.onClick.Add(new EventDelegate(item.SetBrushColor));
		}
		var painter = Obj("Painter", r, typeof(SetPainterSettings), typeof(TexturePainter));
		// The painter object starts off, and game keeps it as painterScr.
		painter.SetActive(false);
		game.painterScr = painter;
		// OpenPainter hides the menu and shows the paint panel first, then runs OpenPainterMenu.
		var openPainter = Button("OpenPainter", menu.transform, () => { menu.SetActive(false); paintPanel.SetActive(true); });
		openPainter.onClick.Add(new EventDelegate(game.OpenPainterMenu));

		// Photo
		var photoPanel = Obj("PhotoPanel", ui.transform);
		photoPanel.SetActive(false);
		var captureDoneButton = Button("CaptureDone", ui.transform, game.SetPhoto);
		// CaptureDone calls SetPhoto and then ShowPhoto(false); it starts hidden and is one of the
		// photoMenuObjs.
		captureDoneButton.onClick.Add(new EventDelegate(() => game.ShowPhoto(false)));
		var captureDone = captureDoneButton.gameObject;
		captureDone.SetActive(false);
		game.captureDoneButton = captureDone;
		game.photoTexture = Obj("PhotoTexture", ui.transform, typeof(UITexture));
		game.photoTexture.SetActive(false);
		game.photocamTexture = Obj("PhotocamTexture", ui.transform, typeof(UITexture));
		game.photocamTexture.SetActive(false);
		game.captureButton = Button("Capture", photoPanel.transform, game.CapturePhoto).gameObject;
		game.photoMenuObjs = new[] { photoPanel, captureDone, game.captureButton };
		Button("SwitchCamera", photoPanel.transform, game.SwitchButton);
		Button("OpenPhoto", menu.transform, game.OpenPhotoMenu);

		// Picture slides
		var slides = Obj("SlidesPanel", ui.transform);
		slides.SetActive(false);
		pictures.drawTexture = game.paintTexture;
		pictures.questionImage = Obj("QuestionImage", slides.transform, typeof(UITexture)).GetComponent<UITexture>();
		pictures.saveButton = Obj("SavePicture", slides.transform);
		pictures.prevButton = Button("PrevSlide", slides.transform, pictures.PrevSlide).gameObject;
		pictures.nextButton = Button("NextSlide", slides.transform, pictures.NextSlide).gameObject;
		pictures.saveButton.SetActive(false);
		pictures.prevButton.SetActive(false);
		// Set(n) makes three 16-pixel textures named from picture, n and the index: set 1 gives
		// picture10, picture11 and picture12.
		Texture2D[] Set(int n) { var s = new Texture2D[3]; for (int i = 0; i < 3; i++) s[i] = Tex("picture" + n + i, 16); return s; }
		pictures.pictureSet1 = Set(1); pictures.pictureSet2 = Set(2); pictures.pictureSet3 = Set(3); pictures.pictureSet4 = Set(4);
		pictures.pictureSet5 = Set(5); pictures.pictureSet6 = Set(6); pictures.pictureSet7 = Set(7);
		foreach (int set in new[] { 1, 2 })
		{
			// Only sets 1 and 2 get buttons; each shows the slides panel and then selects its set,
			// with set fresh on each pass so the lambdas differ.
			Button("Pictures" + set, ui.transform, () => slides.SetActive(true)).onClick.Add(new EventDelegate(() => pictures.SetCurrentPictures(set)));
		}
		// The menu button also closes the photo mode, the painter and the slides.
		menuButton.onClick.Add(new EventDelegate(() => game.ShowPhoto(false)));
		menuButton.onClick.Add(new EventDelegate(() => game.ShowPainter(false)));
		menuButton.onClick.Add(new EventDelegate(game.PainterOff));
		menuButton.onClick.Add(new EventDelegate(() => { paintPanel.SetActive(false); slides.SetActive(false); }));

		// Once-only banner and animations
		var banner = Obj("NewBanner", mainMenu.transform, typeof(NewBannerSingleTime));
		// The close button is the banner's child and calls its RemoveBanner.
		Button("CloseBanner", banner.transform, null).onClick.Add(new EventDelegate(banner.GetComponent<NewBannerSingleTime>().RemoveBanner));
		var hint = Button("NewHint", mainMenu.transform, null);
		var pulse = Add<TweenAlphaReverser>(hint.gameObject);
		pulse.widget = hint.GetComponent<UI2DSprite>();
		// The hint's pulse tween is the one animation SingleTimeAnimations is given; a click on
		// the hint calls RemoveAnimation.
		var once = Add<SingleTimeAnimations>(hint.gameObject);
		once.tas = new[] { pulse };
		hint.onClick.Add(new EventDelegate(once.RemoveAnimation));

		game.menuState = state;
		game.mode = Game.Mode.Hard;
		// The mini board is kept in the scene file. The main scene builds the def board on its first
		// frame (create); the others start on it, so their files keep it built.
		seg.rows = 20;
		// rows is set before both builds, so each board gets 20 rows alongside cols 20 set
		// earlier.
		seg.BuildPiecesTwoSideQuiz();
		if (state == Game.MenuState.Menu) seg.create = true;
		else seg.BuildPiecesTwoSide();
		root.SetActive(true);
		ads.gameObject.SetActive(true);
	}

	/// <summary>
	/// The ad manager: its own root object, kept across loads; a later scene's copy removes
	/// itself. The banner shows in the main scene only.
	/// </summary>
	static AdMob Ads()
	{
		var go = new GameObject("AdMob");
		// The ad root is inactive while its fields are set; the scene builders switch it on last.
		go.SetActive(false);
		var ads = Add<AdMob>(go);
		ads.dntDestroyOnLoad = true;
		ads.scenesToShowIntBanner = new int[0];
		ads.scenesToShowNormalBanner = new[] { 0 };
		ads.useRewardBasedVideo = true;
		return ads;
	}

	/// <summary>A character's equipment: a database of three items, two equipped on start, a random pick and a slot.</summary>
	static void Inventory(Transform parent)
	{
		var db = Obj("ItemDatabase", parent, typeof(InvDatabase)).GetComponent<InvDatabase>();
		// Three items with id16 1 to 3; the Ring's level range is the single value 5.
		db.items.Add(new InvBaseItem { id16 = 1, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 3, maxItemLevel = 9 });
		db.items.Add(new InvBaseItem { id16 = 2, name = "Mail", slot = InvBaseItem.Slot.Armor, minItemLevel = 1, maxItemLevel = 4 });
		db.items.Add(new InvBaseItem { id16 = 3, name = "Ring", slot = InvBaseItem.Slot.Trinket, minItemLevel = 5, maxItemLevel = 5 });
		var hero = Obj("Hero", parent);
		// Of the ids listed, only 1 and 2 are in the database above.
		Add<EquipItems>(hero).itemIDs = new[] { 1, 2, 7 };
		var random = Button("RandomItem", parent, null).gameObject;
		// The hero's InvEquipment is created inside this assignment; the slot below reads it back
		// with GetComponent, so this line must stay first.
		Add<EquipRandomItem>(random).equipment = Add<InvEquipment>(hero);
		var slot = Add<UIEquipmentSlot>(Obj("WeaponSlot", parent));
		slot.equipment = hero.GetComponent<InvEquipment>();
		slot.slot = InvBaseItem.Slot.Weapon;
		slot.label = Add<UILabel>(slot.gameObject);
	}

	static void Sound(GameObject host)
	{
		var player = Add<SoundPlayer>(host);
		// All three roles share the one AudioSource found on host; if host has none, each gets
		// null.
		var loop = host.GetComponent<AudioSource>();
		player.oneShotSoundsSource = loop;
		player.loopSoundSource = loop;
		player.sources = new[] { loop };
	}

	/// <summary>A sequin: a collider, two faces (children 0 and 1) and their two shadows.</summary>
	static GameObject SequinPrefab(Material shadow)
	{
		var tile = Obj("Sequin", prefabs, typeof(BoxCollider), typeof(Sequin));
		var s = tile.GetComponent<Sequin>();
		s.sides = new GameObject[2];
		s.shadows = new GameObject[2];
		// Sides are made first, so they are children 0 and 1 and the shadows become 2 and 3; only
		// the sides get a MeshFilter.
		for (int i = 0; i < 2; i++) s.sides[i] = Obj("Side" + i, tile.transform, typeof(MeshRenderer), typeof(MeshFilter));
		for (int i = 0; i < 2; i++)
		{
			s.shadows[i] = Obj("Shadow" + i, tile.transform, typeof(MeshRenderer));
			// Both shadows share the one material passed in.
			s.shadows[i].GetComponent<MeshRenderer>().material = shadow;
		}
		return tile;
	}

	/// <summary>A select grid item: its picture, button, design, lock, and the lock's overlay.</summary>
	static GameObject LockItemPrefab()
	{
		var item = Obj("LockItem", prefabs, typeof(UI2DSprite), typeof(UIButton), typeof(Item), typeof(LockItem), typeof(DoubleLockItem));
		var overlay = Obj("Lock", item.transform, typeof(UI2DSprite));
		var dl = item.GetComponent<DoubleLockItem>();
		dl.lockItem = item.GetComponent<LockItem>();
		dl.lockObj = overlay;
		// An empty highlight array rather than null.
		item.GetComponent<Item>().lght = new GameObject[0];
		return item;
	}

	/// <summary>A made design's preview: both sides as textures; clicking plays it, selling is its second button.</summary>
	static GameObject PresetPrefab()
	{
		var item = Obj("Preset", prefabs, typeof(UI2DSprite), typeof(UIButton), typeof(Item));
		var it = item.GetComponent<Item>();
		it.side1 = Obj("Side1", item.transform, typeof(UITexture)).GetComponent<UITexture>();
		it.side2 = Obj("Side2", item.transform, typeof(UITexture)).GetComponent<UITexture>();
		it.lght = new GameObject[0];
		// The Sell button is a child of the preset and calls its ShowCellDialog.
		Button("Sell", item.transform, null).onClick.Add(new EventDelegate(it.ShowCellDialog));
		return item;
	}

	/// <summary>
	/// The maker's buttons for one side: a colour button for each colour and a sticker button for
	/// each Easy design. Each has its highlight as child 0. In the MaskSelect scene the first
	/// button carries a mask.
	/// </summary>
	static GameObject[] MakeButtons(Transform parent, int side, Game.MenuState state)
	{
		var buttons = new List<GameObject>();
		// Nine buttons per side, as many as game.colors has entries.
		for (int i = 0; i < 9; i++)
		{
			var b = Button("Color" + side + "_" + i, parent, null);
			var light = Obj("Light", b.transform);
			light.SetActive(false);
			var item = Add<Item>(b.gameObject);
			item.side = side;
			item.indexColor = i;
			item.folder = "Easy";
			// Only the first three buttons get firstSide: side 0, index 1 gives easy1a, and side 1
			// gives easy1b.
			item.firstSide = i < 3 ? "easy" + i + (side == 0 ? "a" : "b") : null;
			item.lght = new[] { light };
			if (state == Game.MenuState.MaskSelect)
			{
				// Mask textures are named by side and index, e.g. mask12 and shadow12 for side 1,
				// index 2.
				item.mask = Tex("mask" + side + i);
				item.mask2 = Tex("mask2_" + side + i);
				item.shadow = Tex("shadow" + side + i);
				b.onClick.Add(new EventDelegate(item.SetMask));
			}
			else b.onClick.Add(new EventDelegate(i < 3 ? item.SetTexture : (EventDelegate.Callback)(() => item.SetTextureFromResources(null))));
			buttons.Add(b.gameObject);
		}
		return buttons.ToArray();
	}
}
