/*
 * Tests the painter, the picture slides and the photo mode. The painter works on two textures:
 * paintTexture for side 1 and then paintTexture1 for side 0. The first PaintDone puts the current
 * texture on the board, switches to the other texture and runs a flip. The second PaintDone
 * returns to the board. The slides and the photo tests check which buttons show at each step and
 * that the photo reaches the board.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PainterPhotoTests
{
	[Fact]
	public void J13_PainterPaintsBothSidesWithTheFlipBetween()
	{
		TestScene.Start(play: true);
		var game = Game.I;
		// Opening the painter sets brush colour colors[8] and disables SequinsController, so that
		// drags paint instead of turning sequins.
		Player.Click("OpenPainter");
		var painter = game.painterScr.GetComponent<TexturePainter>();
		Assert.Equal(Game.MenuState.Painter, game.menuState);
		Assert.True(game.painterScr.activeSelf);
		Assert.Equal(game.colors[8], painter.brushColor);
		Assert.Same(game.paintTexture, painter.baseTex);
		Assert.False(SequinsController.I.enabled);

		Player.Click("Brush0");
		// The three asserted sizes fit 5 + 40 × value: 0 gives 5, 0.5 gives 25 and 1 gives 45.
		game.widthSlider.GetComponent<UISlider>().value = 0.5f;
		Player.Click("BrushSize");
		Assert.Equal(25, painter.brushSize);
		game.widthSlider.GetComponent<UISlider>().value = 1f;
		game.SetBrushSize();
		Assert.Equal(45, painter.brushSize);
		game.widthSlider.GetComponent<UISlider>().value = 0f;
		game.SetBrushSize();
		Assert.Equal(5, painter.brushSize);
		// A stroke across the middle of the screen: the middle of the 64 x 64 texture turns red, a corner stays.
		Player.Drag(100, 960, 980, 960, 10);
		Assert.Equal(Color.red, game.paintTexture.GetPixel(32, 32));
		Assert.Equal(0f, game.paintTexture.GetPixel(32, 50).a);

		Player.Click("PaintDone");
		Assert.Same(game.paintTexture, TestScene.Side(1));
		Assert.Same(game.paintTexture1, painter.baseTex);
		Assert.Equal(0f, game.paintTexture1.GetPixel(5, 5).a);
		// SequinsController stays disabled while the flip runs, and 300 frames later every sequin
		// shows side 0.
		Engine.Frames(10);
		Assert.False(SequinsController.I.enabled);
		Engine.Frames(300);
		// The flip has run above the screen: every sequin shows side 0.
		Assert.All(SequinsController.I.objs, t => Assert.True(TestScene.ShowsSide0(t)));

		Player.Click("PainterOff");
		Assert.False(game.painterScr.activeSelf);
		// PainterOn reopens the painter still on the second texture, so the next PaintDone puts
		// paintTexture1 on side 0.
		game.PainterOn();
		Assert.True(game.painterScr.activeSelf);
		Player.Click("PaintDone");
		Assert.Same(game.paintTexture1, TestScene.Side(0));
		Assert.True(game.gameObjs[0].activeSelf);
		Assert.False(game.painterScr.activeSelf);
		// Once both sides are done, the board returns, sequins respond again, and no tile shows
		// side 0.
		Assert.True(SequinsController.I.enabled);
		Assert.DoesNotContain(SequinsController.I.objs, TestScene.ShowsSide0);

		// A second painting starts on the first side.
		Player.Click("MenuBtn");
		Player.Click("OpenPainter");
		Player.Click("PaintDone");
		// As in the first round, one PaintDone moves the painter to paintTexture1 and leaves it
		// open.
		Assert.Same(game.paintTexture1, painter.baseTex);
		Assert.True(game.painterScr.activeSelf);

		// The painter left before it is done: the design's drag turns sequins and paints nothing.
		Player.Click("MenuBtn");
		Assert.False(game.paintMenuObjs[0].activeSelf);
		Player.Click("LockItemCurrency0");
		// The long vertical drag turns sequins and leaves paintTexture1 transparent in the middle.
		Player.Drag(540, 300, 540, 1500, 40);
		Assert.Contains(SequinsController.I.objs, TestScene.ShowsSide0);
		Assert.Equal(0f, game.paintTexture1.GetPixel(32, 32).a);
	}

	[Fact]
	public void J14_SlidesStepThroughASetAndShowSaveAtTheEnd()
	{
		TestScene.Start(play: true);
		var pm = PictureManager.Instance;
		// The slides clear the painter's first canvas.
		Player.Click("OpenPainter");
		// A stroke is painted first so that the slides' clearing of paintTexture can be seen.
		Player.Drag(100, 960, 980, 960, 10);
		Player.Click("Pictures1");
		Assert.Same(pm.pictureSet2[0], pm.questionImage.mainTexture);
		Assert.Equal(0f, Game.I.paintTexture.GetPixel(32, 32).a);
		// Of the three slides, Prev appears from the second slide, and Save replaces Next on the
		// third.
		Player.Click("NextSlide");
		Assert.True(pm.prevButton.activeSelf);
		Assert.False(pm.saveButton.activeSelf);
		Player.Click("NextSlide");
		Assert.Same(pm.pictureSet2[2], pm.questionImage.mainTexture);
		Assert.True(pm.saveButton.activeSelf);
		Assert.False(pm.nextButton.activeSelf);
		Player.Click("PrevSlide");
		Assert.True(pm.nextButton.activeSelf);
		Assert.True(pm.prevButton.activeSelf);
		Player.Click("PrevSlide");
		Assert.Same(pm.pictureSet2[0], pm.questionImage.mainTexture);
		Assert.False(pm.prevButton.activeSelf);

		// A set chosen after one was viewed to its end starts with only next shown.
		Player.Click("NextSlide");
		Player.Click("NextSlide");
		Player.Click("Pictures2");
		Assert.Same(pm.pictureSet3[0], pm.questionImage.mainTexture);
		Assert.Equal((false, true, false), (pm.prevButton.activeSelf, pm.nextButton.activeSelf, pm.saveButton.activeSelf));

		// The menu button closes them.
		Player.Click("MenuBtn");
		Assert.False(pm.questionImage.gameObject.activeInHierarchy);
	}

	[Fact]
	public void J15_PhotoShowsTheCameraSwitchesItCapturesAndGoesOnTheBoard()
	{
		TestScene.Start(play: true);
		var game = Game.I;
		Player.Click("OpenPhoto");
		// The photo texture's UITexture holds the live WebCamTexture, and opening the photo mode
		// starts the "back" device.
		var cam = (WebCamTexture)game.photocamTexture.GetComponent<UITexture>().mainTexture;
		Assert.Equal(Game.MenuState.Photo, game.menuState);
		Assert.True(cam.isPlaying);
		Assert.Equal("back", cam.deviceName);
		Assert.True(game.photocamTexture.activeSelf);
		Assert.False(game.captureDoneButton.activeSelf);

		// Switching starts a new texture on "front" and stops the old one.
		Player.Click("SwitchCamera");
		var front = (WebCamTexture)game.photocamTexture.GetComponent<UITexture>().mainTexture;
		Assert.Equal("front", front.deviceName);
		Assert.False(cam.isPlaying);

		// Capture fixes a screen-wide frame in photoTexture, hides the live view and swaps the
		// capture button for the done button.
		Player.Click("Capture");
		var photo = (Texture2D)game.photoTexture.GetComponent<UITexture>().mainTexture;
		Assert.Equal(Screen.width, photo.width);
		Assert.True(game.photoTexture.activeSelf);
		Assert.False(game.photocamTexture.activeSelf);
		Assert.False(game.captureButton.activeSelf);
		Assert.True(game.captureDoneButton.activeSelf);

		// Switching while a photo is shown returns to Camera mode on the same front device rather
		// than swapping devices.
		Player.Click("SwitchCamera");
		Assert.Equal(Game.PhotoMode.Camera, game.photoMode);
		Assert.False(game.photoTexture.activeSelf);
		Assert.True(game.captureButton.activeSelf);
		Assert.Equal("front", ((WebCamTexture)game.photocamTexture.GetComponent<UITexture>().mainTexture).deviceName);

		Player.Click("Capture");
		// CaptureDone puts the photo on side 0 and colour 4 on side 1, and shows the def board.
		Player.Click("CaptureDone");
		Assert.Same(game.photoTexture.GetComponent<UITexture>().mainTexture, TestScene.Side(0));
		Assert.Equal(game.colors[4], TestScene.Tint(1));
		Assert.True(game.gameObjs[0].activeSelf);
		Assert.True(Segmenting.I.def.activeSelf);
		Assert.False(game.photoTexture.activeSelf);

		// The photo menu opened again can take a second photo.
		Player.Click("MenuBtn");
		Player.Click("OpenPhoto");
		Assert.True(game.captureButton.activeInHierarchy);

		// Left by the menu button, the photo mode hides its panel and the camera view.
		Player.Click("MenuBtn");
		Assert.False(game.photoMenuObjs[0].activeSelf);
		Assert.False(game.photocamTexture.activeSelf);
	}
}
