/*
 * Tests the Make scene. A design puts a sticker on side 0 and a colour on side 1, and saving
 * stores it as a Preset string in PlayerPrefs plus a PNG screenshot. The design can later be
 * listed, played and sold from the Make tab of the main scene. MakeAndSave and OpenMadeDesigns
 * carry a design through those two scenes. Previews reads only the grid's active children, so it
 * reflects a sale made after the grid was spawned.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MakeTests
{
	/// <summary>
	/// The Item on a named button holds that button's lght highlight objects.
	/// </summary>
	static Item Button(string name) => Player.Find(name).GetComponent<Item>();

	/// <summary>In the Make scene: side 0 gets sticker easy{sticker}a, side 1 a colour, then it is saved.</summary>
	static void MakeAndSave(int sticker, int color)
	{
		Application.LoadLevel("Make");
		// These frames let the loaded scene start before the clicks reach it.
		Engine.Frames(5);
		Player.Click("NewDesign");
		Player.Click("Color0_" + sticker);
		Player.Click("Color1_" + color);
		Player.Click("SaveDesign");
		// The two frames give the save time to write its screenshot.
		Engine.Frames(2);
	}

	/// <summary>Back in the main scene, the Make tab with its previews spawned.</summary>
	static Item[] OpenMadeDesigns()
	{
		Application.LoadLevel(SceneBuilder.Main);
		// The main scene gets 30 frames to start, and the Make tab gets 40 more to spawn its
		// previews.
		Engine.Frames(30);
		Player.Click("Play");
		Player.Click("MakeTab");
		Engine.Frames(40);
		return Previews();
	}

	static Item[] Previews() => MakeGenerator.Instance.makeGrid.transform.Cast<Transform>()
		.Where(t => t.gameObject.activeInHierarchy).Select(t => t.GetComponent<Item>()).ToArray();

	[Fact]
	public void J8_MakeClearsThenSetsOneSideAndLightsItsButton()
	{
		TestScene.Start("Make");
		var game = Game.I;
		// Side 0 gets texture easy2a tinted with colour 2, side 1 only the tint of colour 4, and
		// currentColors records both indices.
		Player.Click("Color0_2");
		Player.Click("Color1_4");
		Assert.Same(Resources.Load("Easy/easy2a"), TestScene.Side(0));
		Assert.Equal(game.colors[2], TestScene.Tint(0));
		Assert.Null(TestScene.Side(1));
		Assert.Equal(game.colors[4], TestScene.Tint(1));
		Assert.Equal(new[] { 2, 4 }, game.currentColors);
		Assert.True(Button("Color0_2").lght[0].activeSelf);
		// Choosing another sticker turns off the old sticker button's light but leaves the light
		// of side 1's colour button on.
		Player.Click("Color0_1");
		Assert.False(Button("Color0_2").lght[0].activeSelf);
		Assert.True(Button("Color1_4").lght[0].activeSelf);

		// NewDesign clears both textures and resets side 1 to colors[0].
		Player.Click("NewDesign");
		Assert.Null(TestScene.Side(0));
		Assert.Equal(game.colors[0], TestScene.Tint(1));
		Assert.Equal(new Texture2D[2], game.currentTextures);
	}

	[Fact]
	public void J9_SavingStoresThePresetTheCounterAndItsPngThenShowsTheBoard()
	{
		TestScene.Start("Make");
		// Old screenshots are deleted so that the check for Preset2.png below cannot be met by a
		// file from an earlier run.
		foreach (var f in Directory.GetFiles(Application.persistentDataPath, "Preset*.png")) File.Delete(f);
		MakeAndSave(1, 5);
		// Each preset string holds the sticker name, -1, then the colour indices of side 0 and
		// side 1. PresetCounter holds the index of the last saved preset: 0 after one save, 1
		// after two.
		Assert.Equal("easy1a,-1,1,5", PlayerPrefs.GetString("Preset0"));
		Assert.Equal(0, PlayerPrefs.GetInt("PresetCounter"));
		// After a save the game board replaces the make menu.
		Assert.True(Game.I.gameObjs[0].activeSelf);
		Assert.False(Game.I.makeMenuObjs[0].activeSelf);
		MakeAndSave(2, 3);
		Assert.Equal("easy2a,-1,2,3", PlayerPrefs.GetString("Preset1"));
		Assert.Equal(1, PlayerPrefs.GetInt("PresetCounter"));
		// The screenshot of preset N is the PNG file presetName + N.
		foreach (var n in new[] { 0, 1 })
		{
			var bytes = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "Preset" + n + ".png"));
			Assert.Equal(new byte[] { 137, 80, 78, 71 }, bytes.Take(4));
		}
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "Preset2.png")));
	}

	[Fact]
	public void J10_MadeDesignsAppearInTheMakeGridAndPlay()
	{
		TestScene.Start("Make");
		MakeAndSave(1, 5);
		MakeAndSave(2, 3);
		// A side saved with colour -1 is grey.
		PlayerPrefs.SetString("Preset1", "easy2a,-1,-1,3");
		var previews = OpenMadeDesigns();
		// makedNum counts from 1, so presets 0 and 1 show as 1 and 2.
		Assert.Equal(new[] { 1, 2 }, previews.Select(p => p.makedNum));
		Assert.Same(Resources.Load("Easy/easy2a"), previews[1].side1.mainTexture);
		Assert.Same(Resources.Load("default"), previews[1].side2.mainTexture);
		// The preview tints with colors2, while the board below tints the same index with colors.
		Assert.Equal((Game.I.grey, Game.I.colors2[3]), (previews[1].side1.color, previews[1].side2.color));

		// The OnClick message sent inside a frame's input stands in for a tap on the preview.
		Engine.Frame(input: () => previews[1].gameObject.SendMessage("OnClick"));
		Assert.Equal(Game.MenuState.Game, Game.I.menuState);
		Assert.Same(Resources.Load("Easy/easy2a"), TestScene.Side(0));
		Assert.Equal((Game.I.grey, Game.I.colors[3]), (TestScene.Tint(0), TestScene.Tint(1)));
	}

	[Fact]
	public void J11_SellingRemovesTheDesignShiftsTheRestAndPays100()
	{
		TestScene.Start("Make");
		MakeAndSave(0, 4);
		MakeAndSave(1, 5);
		MakeAndSave(2, 6);
		var previews = OpenMadeDesigns();
		// Child 2 of a preview is its sell button, which opens the cellDialog.
		Engine.Frame(input: () => previews[0].transform.GetChild(2).gameObject.SendMessage("OnClick"));
		Assert.True(Game.I.cellDialog.activeSelf);
		Player.Click("CellNo");
		Assert.False(Game.I.cellDialog.activeSelf);
		Assert.Equal(3, Previews().Length);

		Engine.Frame(input: () => previews[0].transform.GetChild(2).gameObject.SendMessage("OnClick"));
		Player.Click("CellYes");
		Engine.Frames(2);
		// Selling preset 0 shifts presets 1 and 2 down to 0 and 1, lowers the counter to 1, adds
		// 100 currency and moves the first remaining preview to the grid origin.
		Assert.Equal(new[] { "easy1a,-1,1,5", "easy2a,-1,2,6" }, new[] { 0, 1 }.Select(i => PlayerPrefs.GetString("Preset" + i)));
		Assert.Equal(1, PlayerPrefs.GetInt("PresetCounter"));
		var left = Previews();
		Assert.Equal(new[] { 1, 2 }, left.Select(p => p.makedNum));
		Assert.Equal(Vector3.zero, left[0].transform.localPosition);
		Assert.Equal(100, RewardedVideoController.Instance.currency);
		Assert.False(Game.I.cellDialog.activeSelf);
	}

	[Fact]
	public void J12_MaskItemTexturesReachTheTileMaterials()
	{
		// At the start, mat1, mat4 and mat5 take the first button's mask, mask2 and shadow.
		// Choosing Color0_3 sets mat2, mat3 and mat5 from that button.
		TestScene.Start("MaskSelect");
		var seg = Segmenting.I;
		var first = Game.I.selectColorBtns[0].GetComponent<Item>();
		Assert.Same(first.mask, seg.mat1.mainTexture);
		Assert.Same(first.mask2, seg.mat4.mainTexture);
		Assert.Same(first.shadow, seg.mat5.mainTexture);
		Player.Click("Color0_3");
		var chosen = Button("Color0_3");
		Assert.Same(chosen.mask, seg.mat2.mainTexture);
		Assert.Same(chosen.mask2, seg.mat3.mainTexture);
		Assert.Same(chosen.shadow, seg.mat5.mainTexture);
	}
}
