/*
 * Collects a snapshot of the scene as a dictionary of short string values keyed by label. Read
 * always records the scene name, then takes one of two branches. When a HelixGame instance exists,
 * it fills the helix keys and returns. Otherwise, when Game.I is set, it fills menu, board,
 * painting, camera, sound and equipment keys from the project's singletons. Named, Name and Hex
 * are shared helpers: an exact-name lookup among Engine.Objects, a printable label for an object,
 * and a hex colour.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>What a player can see of the scene, as short named values.</summary>
public static class Status
{
	/// <summary>
	/// Every value is a string: booleans print as "True" or "False", and numbers use fixed
	/// decimals, so a ball at y = -3.46 gives "-3.5". A key absent from the result means its branch
	/// or guard was not reached.
	/// </summary>
	public static Dictionary<string, string> Read()
	{
		var s = new Dictionary<string, string> { ["scene"] = Application.loadedLevelName };
		// On a Unity object the bool test is false for null and for destroyed objects, so only a
		// live HelixGame takes this branch.
		if (HelixGame.Instance)
		{
			var g = HelixGame.Instance;
			s["started"] = g.isStarted.ToString();
			s["score"] = g.score.ToString();
			s["ball y"] = HelixBall.Instance.transform.position.y.ToString("F1");
			s["rings"] = g.tower.childCount.ToString();
			s["turn"] = g.rotateObject.eulerAngles.y.ToString("F0");
			s["immortal"] = HelixBall.Instance.isImmortal.ToString();
			// Only a timeScale of exactly 0 counts as paused; a slowed game at 0.5 reads "False".
			s["paused"] = (Time.timeScale == 0).ToString();
			s["lost"] = g.losePanel.activeSelf.ToString();
			s["won"] = g.winPanel.activeSelf.ToString();
			var reward = g.rewardParent.GetComponentInChildren<HelixReward>();
			// With no HelixReward under rewardParent the value is "none"; otherwise it is the
			// label text, a space and the label colour from Hex.
			s["reward"] = reward ? reward.rewardLabel.text + " " + Hex(reward.rewardLabel.color) : "none";
			// A blot shows from its first frame, when it takes its sprite.
			var blot = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Blot>()).LastOrDefault(b => b && b.spriteRenderer.sprite);
			// LastOrDefault keeps the last match in Engine.Objects order, so when several blots
			// show, the one registered latest is reported.
			s["blot"] = blot ? Name(blot.spriteRenderer.sprite) + " " + Hex(blot.spriteRenderer.color) : "none";
			// Named uses First, so a missing Sparkle object throws instead of giving "none"; the
			// same holds for NewHint, Hero and WeaponSlot below.
			s["sparkle"] = Named("Sparkle").GetComponent<ParticleSystem>().time.ToString("F2");
			return s;
		}
		// With neither game present, the result holds only the scene key.
		if (!Game.I) return s;
		s["state"] = Game.I.menuState.ToString();
		s["mode"] = Game.I.mode.ToString();
		if (RewardedVideoController.Instance) s["currency"] = RewardedVideoController.Instance.currency.ToString();
		var seg = Segmenting.I;
		// def is tested first, so if both boards are active the value is "def".
		s["board"] = seg.def.activeSelf ? "def" : seg.mini.activeSelf ? "mini" : "none";
		var tiles = SequinsController.I.objs;
		// Tiles whose first side is active, over all tiles: 3 of 10 gives "3/10".
		s["side0"] = tiles.Count(t => t.GetComponent<Sequin>().sides[0].activeSelf) + "/" + tiles.Count;
		var grid = SelectGenerator.Instance.gridScript.gameObject;
		// Enumerating a Transform yields its direct children only, so deeper descendants are not
		// counted.
		s["grid"] = grid.activeInHierarchy ? grid.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf) + " items" : "hidden";
		s["unlocked"] = SelectGenerator.Instance.levelItems.Count(i => i.lockItem.gameObject.activeSelf && i.lockItem.available).ToString();
		// A missing PresetCounter reads as -1, so the value is "0" when nothing was stored and "5"
		// when the counter holds 4.
		s["made"] = PlayerPrefs.GetInt("PresetCounter", -1) + 1 + "";
		// With no banner, both this key and banner size are left out.
		if (GoogleMobileAds.Api.BannerView.last != null) s["banner"] = GoogleMobileAds.Api.BannerView.last.visible ? "shown" : "hidden";
		// The Tilt object's pitch over a whole turn, which its Euler x (folded into -90..90) is not.
		var pitch = GameObject.Find("Tilt").transform.rotation * Vector3.forward;
		// Atan2 gives -180..180 degrees; adding 360 and taking % 360 maps it to 0..360. A forward
		// of (0, -1, 0) gives atan2(1, 0) = 90, and (0, 1, 0) gives -90 + 360 = 270. Rounding with
		// F0 can still print "360" for angles just under it.
		s["tilt"] = ((System.MathF.Atan2(-pitch.y, pitch.z) * Mathf.Rad2Deg + 360) % 360).ToString("F0");
		// The names are sorted before joining, so the value, such as "Menu+ShopPanel", does not
		// depend on the order in which objects were registered.
		var panels = Engine.Objects.Where(o => o.activeInHierarchy
			&& (o.name.EndsWith("Panel") || o.name.EndsWith("Dialog") || o.name == "Menu" || o.name == "MainMenu"));
		s["showing"] = string.Join("+", panels.Select(p => p.name).OrderBy(n => n));
		var game = Game.I;
		var painter = game.painterScr.GetComponent<TexturePainter>();
		s["brush"] = Hex(painter.brushColor) + " " + painter.brushSize;
		// Counts pixels that are neither fully transparent nor white by Color's == test. Every
		// read copies the whole texture through GetPixels.
		s["paint"] = painter.baseTex ? painter.baseTex.GetPixels().Count(c => c.a > 0 && c != Color.white).ToString() : "none";
		s["faces"] = Name(seg.mat3.GetTexture("_SecondTex")) + "/" + Name(seg.mat1.GetTexture("_SecondTex"));
		s["mask"] = Name(seg.mat1.GetTexture("_MainTex"));
		s["overlays"] = SelectGenerator.Instance.levelItems.Count(i => i.lockItem.GetComponent<DoubleLockItem>().lockObj.activeInHierarchy).ToString();
		var cam = WebCamHandler.Instance.webCamTexture;
		s["camera"] = cam != null && cam.isPlaying ? cam.deviceName : "off";
		s["photo"] = game.photoTexture.activeInHierarchy ? Name(game.photoTexture.GetComponent<UITexture>().mainTexture) : "off";
		var pm = PictureManager.Instance;
		s["slide"] = pm.questionImage.gameObject.activeInHierarchy ? Name(pm.questionImage.mainTexture) + " " + string.Join("+", new[] { pm.prevButton, pm.nextButton, pm.saveButton }.Where(b => b.activeSelf).Select(b => b.name)) : "off";
		// Only the first levels grid is counted, and only its direct children that are active in
		// the hierarchy.
		s["levels"] = game.quizLevelsGrids[0].transform.Cast<Transform>().Count(t => t.gameObject.activeInHierarchy).ToString();
		s["loading"] = LoadingScreen.Instance.label.text;
		s["hint"] = Named("NewHint").GetComponent<TweenAlphaReverser>().enabled.ToString();
		if (GoogleMobileAds.Api.BannerView.last != null) s["banner size"] = GoogleMobileAds.Api.BannerView.last.size.width + "x" + GoogleMobileAds.Api.BannerView.last.size.height;
		var sound = SoundPlayer.Instance;
		// Each child of the sound player gets " muted" when its AudioSource is muted, then the
		// loop entry is appended. A muted loop source adds " muted" after the whole joined string.
		s["sound"] = string.Join("+", sound.transform.Cast<Transform>().Select(t => t.name + (t.GetComponent<AudioSource>().mute ? " muted" : "")).Append(sound.loopSoundSource.isPlaying ? "loop " + sound.loopSoundSource.clip.name : "no loop")) + (sound.loopSoundSource.mute ? " muted" : "");
		var equipment = Named("Hero").GetComponent<InvEquipment>();
		// Slots are read in weapon, armor, trinket order and empty ones are dropped, so two filled
		// slots give something like "Sword L3+Ring L1".
		s["equipped"] = string.Join("+", new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Armor, InvBaseItem.Slot.Trinket }.Select(equipment.GetItem).Where(i => i != null).Select(i => i.name + " L" + i.itemLevel));
		s["slot"] = Named("WeaponSlot").GetComponent<UILabel>().text;
		var turn = seg.mat1.GetMatrix("_Rotation").rotation.eulerAngles;
		s["reflection"] = $"{turn.x:F0} {turn.y:F0} {turn.z:F0}";
		s["slider"] = game.widthSlider.GetComponent<UISlider>().value.ToString("F2");
		return s;
	}

	static GameObject Named(string name) => Engine.Objects.First(o => o.name == name);
	/// <summary>
	/// Gives "none" for a null or destroyed object, the name when it is not empty, a texture's size
	/// such as "64x32" when it has no name, and "unnamed" otherwise.
	/// </summary>
	static string Name(Object o) => !o ? "none" : o.name != "" ? o.name : o is Texture t ? t.width + "x" + t.height : "unnamed";
	/// <summary>
	/// Alpha is ignored. Each channel is scaled by 255 and rounded to even, so (1, 0.5, 0) gives
	/// 255, 127.5 → 128, 0, which prints as "#FF8000".
	/// </summary>
	static string Hex(Color c) => "#" + string.Concat(new[] { c.r, c.g, c.b }.Select(v => ((int)System.MathF.Round(v * 255)).ToString("X2")));
}
