/*
 * Tests the service components: AdMob banners, interstitials with a cooldown and rewarded-video
 * events, banner size by device orientation, SoundPlayer one-shots and loops, inventory equipment,
 * tilt and gyro, and small UI parts. Static fields on BannerView, InterstitialAd, Advertisement,
 * AndroidDevice and Application let the tests set inputs and read results. Tests that change them
 * put them back, in finally blocks or at the end of the test, because later tests share them.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ServiceTests
{
	[Fact]
	public void J23_AdsShowBannersInterstitialsWithCooldownAndRewardedVideoEvents()
	{
		TestScene.Start();
		var ads = AdMob.Instance;
		Assert.Same(AdSize.Banner, BannerView.last.size);
		Assert.True(BannerView.last.visible);
		// With a one-second cooldown, going Home from a design shows one interstitial, and closing
		// it loads a fresh one.
		ads.timeBetweenIntBanner = 1f;
		int shown = InterstitialAd.shown;
		Player.Click("Play");
		Player.Click("LockItemCurrency0");
		Player.Click("Home");
		Assert.Equal(Game.MenuState.Main, Game.I.menuState);
		Assert.Equal(shown + 1, InterstitialAd.shown);
		var first = InterstitialAd.last;
		first.Close();
		Assert.NotSame(first, InterstitialAd.last);
		Assert.True(InterstitialAd.last.IsLoaded());
		Engine.Frames(120);
		// A direct call in the main scene shows nothing, even 120 frames later.
		ads.ShowInterstitialBanner();
		Assert.Equal(shown + 1, InterstitialAd.shown);

		// A level load arms the cooldown; the banner shows only in the listed scene.
		Application.LoadLevel(SceneBuilder.Helix);
		// The same AdMob instance survives the load, and the normal banner hides in Helix and
		// shows again in Main.
		Assert.Same(ads, AdMob.Instance);
		Assert.False(BannerView.last.visible);
		// The load restarts the cooldown: a call 30 frames later shows nothing, and a call after
		// 40 more frames shows the second interstitial.
		Engine.Frames(30);
		ads.ShowInterstitialBanner();
		Assert.Equal(shown + 1, InterstitialAd.shown);
		Engine.Frames(40);
		ads.ShowInterstitialBanner();
		Assert.Equal(shown + 2, InterstitialAd.shown);
		Application.LoadLevel(SceneBuilder.Main);
		Assert.True(BannerView.last.visible);

		// A scene's own ad object, not kept across loads, off Android: the load reaches it before
		// its Start requests the ads, and the next load takes them with it.
		var build = Application.sceneBuilder;
		AdMob own = null;
		// The wrapped builder adds a scene-local AdMob in Helix only. Its interstitial list holds
		// the current scene's index, and its normal-banner list holds scene 0.
		Application.sceneBuilder = n =>
		{
			build(n);
			if (n != SceneBuilder.Helix) return;
			own = new GameObject("SceneAds").AddComponent<AdMob>();
			own.scenesToShowIntBanner = new[] { Application.loadedLevel };
			own.scenesToShowNormalBanner = new[] { 0 };
		};
		Application.platform = RuntimePlatform.WindowsEditor;
		Application.LoadLevel(SceneBuilder.Helix);
		Engine.Frame();
		var (banner, interstitial) = (BannerView.last, InterstitialAd.last);
		Assert.Same(AdSize.Banner, banner.size);
		Assert.True(interstitial.IsLoaded());
		// Android is set again for the following loads and tests.
		Application.platform = RuntimePlatform.Android;
		Application.LoadLevel(SceneBuilder.Main);
		Assert.True(banner.destroyed && interstitial.destroyed);
		Application.sceneBuilder = build;

		// The default result counts as finished, while Skipped and Failed raise NotShown, giving 1
		// and 2. The handlers are removed in finally so that the static events do not keep them.
		int finished = 0, not = 0;
		AdMob.RewardedVideoShownEvent yes = () => finished++;
		AdMob.RewardedVideoNotShownEvent no = () => not++;
		AdMob.OnRewardedVideoShown += yes;
		AdMob.OnRewardedVideoNotShown += no;
		try
		{
			ads.ShowVideoBanner();
			Advertisement.nextResult = ShowResult.Skipped;
			ads.ShowVideoBanner();
			Advertisement.nextResult = ShowResult.Failed;
			ads.ShowVideoBanner();
		}
		finally
		{
			AdMob.OnRewardedVideoShown -= yes;
			AdMob.OnRewardedVideoNotShown -= no;
		}
		Assert.Equal((1, 2), (finished, not));
	}

	[Theory]
	[InlineData(0, 2, "Leaderboard")]
	[InlineData(1, 1, "Leaderboard")]
	[InlineData(1, 2, "Banner")]
	public void TheBannerIsALeaderboardWhereTheDeviceIsNaturallyLandscape(int rotation, int orientation, string size)
	{
		// Rotation 0 with orientation 2, or rotation 1 with orientation 1, gives Leaderboard;
		// rotation 1 with orientation 2 gives Banner. The values go back to 0 and 1 afterwards.
		AndroidDevice.rotation = rotation;
		AndroidDevice.orientation = orientation;
		try
		{
			TestScene.Start();
			Assert.Same(size == "Banner" ? AdSize.Banner : AdSize.Leaderboard, BannerView.last.size);
		}
		finally
		{
			AndroidDevice.rotation = 0;
			AndroidDevice.orientation = 1;
		}
	}

	[Fact]
	public void J24_SoundPlayerPlaysOneShotsLoopsAndDelayedLoops()
	{
		TestScene.Start();
		var sp = SoundPlayer.Instance;
		AudioClip Clip(string n) => Resources.Load<AudioClip>("Sounds/" + n);
		// PlaySound adds a child named OneShotObject_ plus the clip name, which is gone within 40
		// frames.
		sp.PlaySound(Clip("hit"));
		var shot = sp.transform.Find("OneShotObject_hit");
		Assert.Same(Clip("hit"), shot.GetComponent<AudioSource>().lastOneShot);
		Engine.Frames(40);
		Assert.True(shot == null);

		sp.PlayLoopSound(Clip("music"));
		// A second loop call without a postfix leaves the playing music in place.
		sp.PlayLoopSound(Clip("click"));
		Assert.Same(Clip("music"), sp.loopSoundSource.clip);
		Assert.True(sp.loopSoundSource.isPlaying && sp.loopSoundSource.loop);
		// A postfix gives the loop its own child, LoopSoundObject_ui. The volume setter reaches
		// both loops, and the pitch setter is checked on the main loop.
		sp.PlayLoopSound(Clip("click"), 0, "ui");
		var named = sp.transform.Find("LoopSoundObject_ui").GetComponent<AudioSource>();
		Assert.True(named.isPlaying && named.loop);
		sp.SetLoopVolume(0.5f);
		sp.SetLoopPitch(2f);
		Assert.Equal((0.5f, 0.5f, 2f), (sp.loopSoundSource.volume, named.volume, sp.loopSoundSource.pitch));
		// The same postfix again leaves the playing loop as it is, and one stop ends it.
		sp.PlayLoopSound(Clip("music"), 0, "ui");
		Assert.Single(sp.transform.Cast<Transform>(), t => t.name == "LoopSoundObject_ui");
		sp.StopLoopSound("ui");
		Engine.Frame();
		Assert.Null(sp.transform.Find("LoopSoundObject_ui"));

		sp.StopLoopSound();
		Assert.False(sp.loopSoundSource.isPlaying);
		// With a one-second delay the loop is silent after 30 frames and playing after 70.
		// Stopping before the delay ends cancels it.
		sp.PlayLoopSound(Clip("music"), 1f);
		Engine.Frames(30);
		Assert.False(sp.loopSoundSource.isPlaying);
		Engine.Frames(40);
		Assert.True(sp.loopSoundSource.isPlaying);
		sp.StopLoopSound();
		sp.PlayLoopSound(Clip("music"), 1f);
		sp.StopLoopSound();
		Engine.Frames(70);
		Assert.False(sp.loopSoundSource.isPlaying);

		sp.PlayLoopSound(Clip("click"), 0, "ui");
		Player.Click("SoundToggle");
		// SoundToggle mutes every source, including ones created while muted; toggling again
		// unmutes them.
		Assert.True(sp.sources.All(s => s.mute));
		// Muted, the playing loop, a new one-shot and a new loop are silent too.
		sp.PlaySound(Clip("hit"));
		sp.PlayLoopSound(Clip("music"), 0, "bg");
		Assert.All(new[] { "LoopSoundObject_ui", "OneShotObject_hit", "LoopSoundObject_bg" }, n => Assert.True(sp.transform.Find(n).GetComponent<AudioSource>().mute));
		Player.Click("SoundToggle");
		Assert.False(sp.loopSoundSource.mute);
		Assert.False(sp.transform.Find("LoopSoundObject_ui").GetComponent<AudioSource>().mute);

		// A clip not found under Sounds by its name, or a null clip, logs a warning and plays
		// nothing.
		sp.PlaySound(new AudioClip { name = "boom" });
		sp.PlayLoopSound(null);
		Assert.Contains("warning: Can't find audioclip with name : boom", UnityEngine.Debug.messages);
		Assert.Contains("warning: Audioclip not attached to script", UnityEngine.Debug.messages);
		Assert.Null(sp.transform.Find("OneShotObject_boom"));
	}

	[Fact]
	public void J25_EquipmentIsEquippedOnStartAtRandomAndSwappedInItsSlot()
	{
		TestScene.Start();
		var hero = Player.Find("Hero");
		var eq = hero.GetComponent<InvEquipment>();
		// No EquipItems component remains on the hero after start, and one item ID fails to
		// resolve with a warning.
		Assert.Null(hero.GetComponent<EquipItems>());
		Assert.Contains("warning: Can't resolve the item ID of 7", UnityEngine.Debug.messages);
		var sword = eq.GetItem(InvBaseItem.Slot.Weapon);
		Assert.Equal("Sword", sword.baseItem.name);
		// The random sword has a level from 3 to 9 and a quality from 0 to 11.
		Assert.InRange(sword.itemLevel, 3, 9);
		Assert.InRange((int)sword.quality, 0, 11);
		Assert.Equal("Mail", eq.GetItem(InvBaseItem.Slot.Armor).baseItem.name);
		var label = Player.Find("WeaponSlot").GetComponent<UILabel>();
		Assert.Equal(sword.name, label.text);

		// Clicking the slot unequips the sword and clears the label; clicking again re-equips the
		// same item.
		Player.Click("WeaponSlot");
		Assert.Null(eq.GetItem(InvBaseItem.Slot.Weapon));
		Assert.Equal("", label.text);
		Player.Click("WeaponSlot");
		Assert.Same(sword, eq.GetItem(InvBaseItem.Slot.Weapon));

		var db = InvDatabase.list[0];
		// After ten random picks, one slot holds a level-5 Ring, and every equipped item comes
		// from the first database.
		for (int i = 0; i < 10; i++) Player.Click("RandomItem");
		var all = new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Armor, InvBaseItem.Slot.Trinket }.Select(eq.GetItem).ToArray();
		Assert.Contains(all, item => item != null && item.baseItem.name == "Ring" && item.itemLevel == 5);
		Assert.All(all.Where(i => i != null), i => Assert.Contains(i.baseItem, db.items));
	}

	[Fact]
	public void J26_TiltTurnsTheTiltObjectAndTheGyroTurnsTheTileReflections()
	{
		TestScene.Start();
		Assert.True(Input.gyro.enabled);
		var tilt = Player.Find("Tilt").transform;
		// An acceleration of 0.5 on x tilts the object to 15 degrees within three frames.
		Input.acceleration = new Vector3(0.5f, 0, 0);
		Engine.Frames(3);
		Assert.Equal(15f, tilt.eulerAngles.x, 2);
		// A gyro attitude of (10, 20, 5) gives each tile material a rotation of (20, 40, 10),
		// twice each angle.
		Input.gyro.attitude = Quaternion.Euler(10, 20, 5);
		Engine.Frame();
		foreach (var m in new[] { Segmenting.I.mat1, Segmenting.I.mat2, Segmenting.I.mat3, Segmenting.I.mat4 })
		{
			var e = m.GetMatrix("_Rotation").rotation.eulerAngles;
			Assert.Equal((20f, 40f, 10f), (System.MathF.Round(e.x), System.MathF.Round(e.y), System.MathF.Round(e.z)));
		}
		// Past 90 degrees the Tilt object goes on turning: 100 degrees after 20 frames.
		Engine.Frames(16);
		var f = tilt.rotation * Vector3.forward;
		Assert.Equal((-0.985f, -0.174f), (System.MathF.Round(f.y, 3), System.MathF.Round(f.z, 3)));
	}

	[Fact]
	public void J27_SmallParts()
	{
		TestScene.Start();
		var clamp = Game.I.widthSlider.GetComponent<SliderClamp>();
		// With the paint menu active, sliding to 1 is clamped to 0.8.
		Game.I.paintMenuObjs[0].SetActive(true);
		Player.Slide("WidthSlider", 1f);
		Assert.Equal(0.8f, clamp.slider.value);

		Player.Click("MoreGames");
		Assert.Equal("market://search?q=sequins", Application.openedUrl);
		// No Rate object exists in the main scene.
		Assert.Null(Player.Find("Rate"));

		Application.LoadLevel(SceneBuilder.Helix);
		Engine.Frames(2);
		var sparkle = Player.Find("SelectPanel") ?? HelixSelect.Instance.selectObjs[0];
		Player.Click("SelectBall");
		var ps = sparkle.GetComponentInChildren<ParticleSystem>();
		Assert.Equal(3, ps.GetComponent<ParticleSystemRenderer>().sortingOrder);
		// Six frames bring the sparkle to a particle time of 0.1 while the select panel is open;
		// six more after closing leave it at 0.1.
		Engine.Frames(6);
		Assert.Equal(0.1f, ps.time, 3);
		Player.Click("CloseSelect");
		Engine.Frames(6);
		Assert.Equal(0.1f, ps.time, 3);

		// The reward label flies toward a random point with x in ±100 and y in 100 to 300. Its
		// position is the target times the tween factor, and it is destroyed within 35 frames.
		var reward = Object.Instantiate(HelixGame.Instance.rewardPrefab, HelixGame.Instance.rewardParent).GetComponent<HelixReward>();
		Engine.Frame();
		var to = reward.tweenPos.to;
		Assert.InRange(to.x, -100, 100);
		Assert.InRange(to.y, 100, 300);
		Engine.Frames(15);
		Assert.Equal(to * reward.tweenPos.factor, reward.transform.localPosition);
		Assert.InRange(reward.tweenPos.factor, 0.5f, 0.6f);
		Engine.Frames(20);
		Assert.True(reward == null);

		var blot = Object.Instantiate(HelixBall.Instance.blotPrefab).GetComponent<Blot>();
		// ChangeColor tints the blot and gives it one of its blotSprites.
		blot.ChangeColor(Color.red);
		Engine.Frame();
		Assert.Contains(blot.spriteRenderer.sprite, blot.blotSprites);
		Assert.Equal(Color.red, blot.spriteRenderer.color);
	}
}
