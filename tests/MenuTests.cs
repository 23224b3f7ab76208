/*
 * Checks main-menu navigation on the Game.I singleton. It covers which board
 * Segmenting.ChangePattern shows for each menu state, the tab buttons and their sprites, where
 * Back leads, and how UpdateSelectMode restores a grid saved in PlayerPrefs under MenuState and
 * MenuMode.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Theory]
	[InlineData(Game.MenuState.Main, "none")]
	[InlineData(Game.MenuState.Game, "def")]
	[InlineData(Game.MenuState.Menu, "mini")]
	public void J2_EachMenuStateShowsItsBoardWithAllTilesDown(Game.MenuState state, string board)
	{
		TestScene.Start();
		Game.I.menuState = state;
		// ChangePattern reads the menu state, so the state is set first.
		Segmenting.I.ChangePattern();
		var seg = Segmenting.I;
		Assert.Equal(board == "def", seg.def.activeSelf);
		Assert.Equal(board == "mini", seg.mini.activeSelf);
		if (board == "none") return;
		var shown = board == "def" ? seg.def : seg.mini;
		// The sequin list must equal the shown board's children in order, and none of them may
		// show side 0.
		Assert.Equal(shown.transform.Cast<Transform>().Select(t => t.gameObject), SequinsController.I.objs);
		Assert.DoesNotContain(SequinsController.I.objs, TestScene.ShowsSide0);
	}

	[Fact]
	public void J4_TabsShowTheirGridAndSprite()
	{
		TestScene.Start();
		Player.Click("SoundToggle");
		Assert.Equal("sound off", Player.Find("SoundToggle").GetComponent<UI2DSprite>().sprite2D.name);
		Player.Click("SoundToggle");
		Assert.Equal("sound on", Player.Find("SoundToggle").GetComponent<UI2DSprite>().sprite2D.name);
		Player.Click("InfoTab");
		Assert.Equal("info on", Player.Find("InfoTab").GetComponent<UIButton>().normalSprite2D.name);
		Player.Click("Play");
		var game = Game.I;
		Player.Click("EasyTab");
		Assert.Equal(Game.Mode.Easy, game.mode);
		// The chosen tab's button takes sprite 1, and the other tab's button takes sprite 0.
		Assert.Same(game.easyButtonStrites[1], game.easyButton.sprite2D);
		Assert.Same(game.hardButtonStrites[0], game.hardButton.sprite2D);
		Player.Click("MakeTab");
		Assert.True(game.makeGrid.activeSelf);
		Assert.False(game.easyGrid.activeSelf);
		Player.Click("MiniGamesTab");
		Assert.True(game.miniGamesGrid.activeSelf);
		Assert.False(game.makeGrid.activeSelf);
		Player.Click("HardTab");
		Assert.True(game.hardGrid.activeSelf);
		Assert.Same(game.hardButtonStrites[1], game.hardButton.sprite2D);
		Assert.Same(game.regularSprites[0], game.quizButton.sprite2D);
	}

	[Fact]
	public void J4_BackGoesWhereItsStateSays()
	{
		TestScene.Start(play: true);
		// Opening a locked design enters the Game state, and Back from there returns to Main.
		Player.Click("LockItemCurrency0");
		Assert.Equal(Game.MenuState.Game, Game.I.menuState);
		Player.Click("Back");
		Assert.Equal(Game.MenuState.Main, Game.I.menuState);
		Assert.True(Game.I.menuBtn.activeSelf);
		Player.Click("MiniGamesTab");
		Player.Click("QuizGame");
		Player.Click("Fruits");
		Assert.Equal(Game.Mode.QuizLevels, Game.I.mode);
		// Back climbs one level at a time: QuizLevels, then Quiz, then MiniGames.
		Player.Click("Back");
		Assert.Equal(Game.Mode.Quiz, Game.I.mode);
		Player.Click("Back");
		Assert.Equal(Game.Mode.MiniGames, Game.I.mode);
		// Back from the Symmetry scene, Play reopens the grid of the last tab.
		Player.Click("EasyTab");
		Application.LoadLevel("Symmetry");
		Engine.Frames(30);
		Player.Click("MenuBtn");
		// MenuBtn in the Symmetry scene saves MenuState 6 before the main scene loads again, and
		// Play then reopens the Easy grid.
		Assert.Equal(6, PlayerPrefs.GetInt("MenuState"));
		Engine.Frames(40);
		Player.Click("Play");
		Assert.Equal(Game.Mode.Easy, Game.I.mode);
	}

	[Fact]
	public void J4_UpdateSelectModeRestoresTheSavedGridOnce()
	{
		TestScene.Start(play: true);
		var game = Game.I;
		// With MenuState 6, MenuMode 1 opens Easy and MenuMode 2 opens Make, and MenuState is
		// reset to 0. With the state already 0, or with no MenuMode saved, the call falls back to
		// Hard.
		PlayerPrefs.SetInt("MenuState", 6);
		PlayerPrefs.SetInt("MenuMode", 1);
		game.UpdateSelectMode();
		Assert.Equal(Game.Mode.Easy, game.mode);
		Assert.Equal(0, PlayerPrefs.GetInt("MenuState"));
		game.UpdateSelectMode();
		Assert.Equal(Game.Mode.Hard, game.mode);

		PlayerPrefs.SetInt("MenuMode", 2);
		PlayerPrefs.SetInt("MenuState", 6);
		game.UpdateSelectMode();
		Assert.Equal(Game.Mode.Make, game.mode);
		PlayerPrefs.DeleteKey("MenuMode");
		PlayerPrefs.SetInt("MenuState", 6);
		game.UpdateSelectMode();
		Assert.Equal(Game.Mode.Hard, game.mode);

		// 7 opens nothing and stays saved.
		game.OpenEasyMenu();
		PlayerPrefs.SetInt("MenuState", 7);
		game.UpdateSelectMode();
		Assert.Equal(Game.Mode.Easy, game.mode);
		Assert.Equal(7, PlayerPrefs.GetInt("MenuState"));
	}
}
