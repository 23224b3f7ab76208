/*
 * Drives the level-select scene by clicks through TestScene and Player. The tests check that the
 * pooled grid fills from RewardedVideoController's lock lists, that a locked item opens by
 * currency or rewarded video and stays open after a reload, and that picking an open item loads
 * its two sides and starts the game. Each test restarts the scene, because the generator, the
 * controller and Game are shared static instances.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class DesignGridTests
{
	/// <summary>
	/// The lock item of the generator's i-th pooled entry; after a tab switch the same index shows
	/// that tab's item.
	/// </summary>
	static LockItem Item(int i) => SelectGenerator.Instance.levelItems[i].lockItem;

	[Fact]
	public void J5_GridFillsFromLockListsSettingsAndSprites()
	{
		TestScene.Start(play: true);
		var gen = SelectGenerator.Instance;
		// The first lock list, whose items fill the grid when play starts, as the "Hard" folder
		// asserts below show.
		var hard = RewardedVideoController.Instance.lockItems[0].listItems;
		// The pool of 10 grew to the 12 Hard items.
		Assert.Equal(12, gen.levelItems.Count);
		for (int i = 0; i < 12; i++)
		{
			var item = gen.levelItems[i];
			Assert.True(item.lockItem.gameObject.activeSelf);
			Assert.Equal(hard[i].price, item.lockItem.price);
			Assert.Equal(hard[i].lockOnStart, !item.lockItem.available);
			Assert.Equal("Hard", item.settingsItem.folder);
			Assert.Equal("hard" + i + "a", item.settingsItem.firstSide);
			Assert.Equal("Hard" + i, item.lockItem.GetComponent<UI2DSprite>().sprite2D.name);
		}
		Player.Click("EasyTab");
		// After switching to Easy, 9 of the 12 pooled entries stay shown and the other 3 are
		// hidden.
		Assert.Equal(9, gen.levelItems.Count(i => i.lockItem.gameObject.activeSelf));
		Assert.Equal("easy8b", gen.levelItems[8].settingsItem.secondSide);
		// Item indexes run on across lists: Easy's item 8 comes after Hard's 12 items, so it is 12
		// + 8 = 20.
		Assert.Equal(12 + 8, Item(8).itemIndex);
		// Hidden items take no cell; the grid lays the shown ones out in rows of 3.
		var grid = gen.gridScript.grid;
		// Item 8 is the ninth shown item, so in rows of 3 it lands in column 2 of row 2, counting
		// from 0. That puts it at x = 2 cell widths, and at y = −2 cell heights because rows go
		// downward.
		Assert.Equal(new Vector3(grid.cellWidth * 2, -grid.cellHeight * 2, 0), Item(8).transform.localPosition);
		// The width is 30% of 1080, cut to an int: 324.
		Assert.Equal((int)(1080 * 0.3f), Item(0).GetComponent<UIWidget>().width);
	}

	[Fact]
	public void J6_LockedItemOpensByPriceOrVideoAndStaysOpen()
	{
		TestScene.Start(play: true);
		var rvc = RewardedVideoController.Instance;
		int unlocked = -1;
		// Records the index the static unlock event passes; the finally block removes the handler
		// so later tests do not trigger it.
		LockItem.LockItemUnlockEvent listen = i => unlocked = i;
		LockItem.OnLockItemUnlock += listen;
		try
		{
			var locked = Item(6);
			var overlay = locked.GetComponent<DoubleLockItem>().lockObj;
			Assert.True(overlay.activeSelf);
			// With no currency, clicking the locked item neither unlocks it nor leaves the Main
			// menu.
			Player.Click(locked.name);
			Assert.Equal(Game.MenuState.Main, Game.I.menuState);

			// One short of the price: the click fails and the currency is not spent.
			rvc.AddCurrency(locked.price - 1, -1);
			Player.Click(locked.name);
			Assert.False(locked.available);
			Assert.Equal(locked.price - 1, rvc.currency);

			// With exactly the price, the unlock spends all of it, updates the label, fires the
			// event with 6 and hides the overlay.
			rvc.AddCurrency(1, -1);
			Player.Click(locked.name);
			Assert.True(locked.available);
			Assert.Equal(0, rvc.currency);
			Assert.Equal("0", rvc.currencyLabel.text);
			Assert.Equal(6, unlocked);
			Assert.False(overlay.activeSelf);

			var video = Item(11);
			Assert.Equal(TypeOfLock.Video, video.typeLock);
			// The skipped video leaves the item locked; the test expects the second click to
			// unlock it, so the skipped result covers only one showing.
			Advertisement.nextResult = ShowResult.Skipped;
			Player.Click(video.name);
			Assert.False(video.available);
			Player.Click(video.name);
			Assert.True(video.available);
			Assert.Equal(11, unlocked);
			// The pooled item 6 is the Easy tab's locked item 6: its overlay shows again.
			Player.Click("EasyTab");
			Assert.True(overlay.activeSelf);
		}
		finally
		{
			LockItem.OnLockItemUnlock -= listen;
		}

		// The next load of the scene restores both from what was saved.
		Application.LoadLevel(SceneBuilder.Main);
		// The frames give the reloaded scene time to start before Play is clicked.
		Engine.Frames(30);
		Player.Click("Play");
		Assert.True(Item(6).available && Item(11).available);
		Assert.False(Item(7).available);
		Assert.Equal(0, RewardedVideoController.Instance.currency);
	}

	[Fact]
	public void J7_UnlockedItemPutsBothSidesOnTheBoardAndOpensTheGame()
	{
		// Opening item 2 of the Hard list puts hard2a on side 1 and hard2b on side 0, with side 0
		// tinted grey.
		TestScene.Start(play: true);
		Player.Click(Item(2).name);
		Assert.Same(Resources.Load("Hard/hard2a"), TestScene.Side(1));
		Assert.Same(Resources.Load("Hard/hard2b"), TestScene.Side(0));
		Assert.Equal(Game.I.grey, TestScene.Tint(0));
		Assert.Equal(Game.MenuState.Game, Game.I.menuState);
		Assert.True(Segmenting.I.def.activeSelf);
		Assert.True(Game.I.gameObjs[0].activeSelf);
	}
}
