/*
 * Tests quiz navigation and star saving, the quiz mode read back by name when the main scene
 * loads, the bonus panel, the loading screen, and the once-only banner and hint. Levels counts the
 * active children of the first quiz levels grid, which is how many levels the open category shows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class QuizAndPanelTests
{
	static int Levels() => Game.I.quizLevelsGrids[0].transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);

	[Fact]
	public void J16_QuizCategoriesOpenTheirLevelsAndReopenOnceAfterAQuiz()
	{
		TestScene.Start(play: true);
		var game = Game.I;
		Player.Click("MiniGamesTab");
		Player.Click("QuizGame");
		Assert.Equal(Game.Mode.Quiz, game.mode);
		Assert.True(game.quizCategoriesGrid.activeSelf);
		Assert.True(game.backBtn.activeSelf);
		// Opening a category saves its name under QuizMode and QuizLevels under MenuMode, so the
		// grid can be restored after the quiz scene.
		Player.Click("Animals");
		Assert.Equal(Game.Mode.QuizLevels, game.mode);
		Assert.Equal(40, Levels());
		Assert.Equal("Animals", PlayerPrefs.GetString("QuizMode"));
		Assert.Equal((int)Game.Mode.QuizLevels, PlayerPrefs.GetInt("MenuMode"));
		Assert.Equal((int)Game.QuizMode.Animals, QuizCategorySelect.Instance.category);
		Player.Click("Back");
		Player.Click("Fruits");
		Assert.Equal(6, Levels());
		// Level labels count from 1, so the sixth child reads "6".
		Assert.Equal("6", game.quizLevelsGrids[0].transform.GetChild(5).GetComponentInChildren<UILabel>().text);
		// No item is named after this category: 30 levels.
		game.OpenQuizCategory("Plants");
		Assert.Equal(30, Levels());
		game.OpenQuizCategory("Fruits");

		Player.Click("QuizLevel");
		Engine.Frames(40);
		Assert.Equal("Quiz", Application.loadedLevelName);
		Quiz.I.stars = 2;
		// MenuBtn saves MenuState 7 and stores the stars under "Stars", the category and the level
		// number. The later SaveStars with 1 does not replace the stored 2.
		Player.Click("MenuBtn");
		Assert.Equal(7, PlayerPrefs.GetInt("MenuState"));
		Assert.Equal(2, PlayerPrefs.GetInt("StarsFruits1"));
		Quiz.I.stars = 1;
		Quiz.I.SaveStars();
		Assert.Equal(2, PlayerPrefs.GetInt("StarsFruits1"));
		Engine.Frames(40);
		Assert.Equal(SceneBuilder.Main, Application.loadedLevelName);

		Player.Click("Play");
		Player.Click("MiniGamesTab");
		Player.Click("QuizGame");
		// The saved state reopens the Fruits levels once; after backing out, QuizGame shows the
		// categories again.
		Assert.Equal(Game.Mode.QuizLevels, Game.I.mode);
		Assert.Equal(Game.QuizMode.Fruits, Game.I.quizMode);
		Assert.Equal(6, Levels());
		Player.Click("Back");
		Player.Click("Back");
		Player.Click("QuizGame");
		Assert.Equal(Game.Mode.Quiz, Game.I.mode);
	}

	[Fact]
	public void SavedQuizModeIsReadByNameAndAnUnknownNameGivesTheFirst()
	{
		TestScene.Start();
		// The lowercase "sights" still reads as Sights, and "Boats", which matches no mode, gives
		// Auto.
		PlayerPrefs.SetString("QuizMode", "sights");
		Application.LoadLevel(SceneBuilder.Main);
		Engine.Frames(2);
		Assert.Equal(Game.QuizMode.Sights, Game.I.quizMode);
		PlayerPrefs.SetString("QuizMode", "Boats");
		Application.LoadLevel(SceneBuilder.Main);
		Engine.Frames(2);
		Assert.Equal(Game.QuizMode.Auto, Game.I.quizMode);
	}

	[Fact]
	public void J17_BonusPanelOpensTheRewardsWindowAndClosesBack()
	{
		TestScene.Start(play: true);
		// The currency label shows only while the bonus panel is open.
		var currency = RewardedVideoController.Instance.currencyLabel.gameObject;
		Player.Click("Bonus");
		Assert.True(Player.Find("BonusPanel") != null);
		Assert.True(Pet.DailyRewardsController.Instance.rewardsWindow.activeSelf);
		Assert.True(currency.activeSelf);
		Assert.False(Game.I.menuObjs[0].activeSelf);
		Assert.True(Game.I.UICam.activeSelf);
		Player.Click("CloseBonus");
		// Closing the panel destroys it and brings back the menu objects.
		Assert.Null(Player.Find("BonusPanel"));
		Assert.True(Game.I.menuObjs[0].activeSelf);
		Assert.False(currency.activeSelf);
	}

	[Fact]
	public void J18_ALevelLoadsWhileTheLoadingLabelCounts()
	{
		TestScene.Start(play: true);
		var label = LoadingScreen.Instance.label;
		Player.Click("MiniGamesTab");
		Player.Click("PlayHelix");
		Engine.Frames(2);
		// The label starts at "Loading" and gains a dot later. The main scene stays loaded after
		// 22 frames, and Helix is loaded 20 frames after that.
		Assert.Equal("Loading", label.text);
		Engine.Frames(20);
		Assert.Equal("Loading.", label.text);
		Assert.Equal(SceneBuilder.Main, Application.loadedLevelName);
		Engine.Frames(20);
		Assert.Equal(SceneBuilder.Helix, Application.loadedLevelName);

		TestScene.Start();
		// A LoadLevelOnStartAsync object alone loads the main scene and leaves the label empty.
		SceneBuilder.Obj("Loader", null, typeof(LoadLevelOnStartAsync));
		Engine.Frames(60);
		Assert.Equal(SceneBuilder.Main, Application.loadedLevelName);
		Assert.Equal("", LoadingScreen.Instance.label.text);
	}

	[Fact]
	public void J19_OnceOnlyBannerAndAnimationsShowUntilRemoved()
	{
		TestScene.Start();
		var hint = Player.Find("NewHint").GetComponent<TweenAlphaReverser>();
		float a = hint.widget.alpha;
		Engine.Frames(10);
		// The hint's alpha tween changes the alpha within ten frames.
		Assert.NotEqual(a, hint.widget.alpha);
		Player.Click("CloseBanner");
		Assert.Null(Player.Find("NewBanner"));
		Player.Click("NewHint");
		Assert.True(hint.enabled);

		// After a reload the closed banner stays gone and the clicked hint's tween stays off, so
		// both choices outlast the scene.
		Application.LoadLevel(SceneBuilder.Main);
		Engine.Frames(2);
		Assert.Null(Player.Find("NewBanner"));
		Assert.False(Player.Find("NewHint").GetComponent<TweenAlphaReverser>().enabled);
	}
}
