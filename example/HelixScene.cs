/*
 * Builds the Helix scene in one pass under an inactive root. It makes a managers object with the
 * game, generator, colour and sound components, and a turning object holding the tower. It then
 * adds the block and part prefabs, the ball with its effects and skins, a camera given the ball,
 * and the UI panels. Each object is handed to the components' fields as soon as it exists. The
 * root is switched on at the end, and the ad manager's separate root after it, so components wake
 * with their fields already filled.
 */
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>The Helix scene: a tower of rings under a turning object, the ball, its camera and the game's panels.</summary>
	static void BuildHelix()
	{
		var root = Obj("HelixScene", null);
		root.SetActive(false);
		var r = root.transform;
		var managers = Obj("Managers", r);
		var game = Add<HelixGame>(managers);
		var blocks = Add<BlockGenerator>(managers);
		var meshes = Add<MeshGenerator>(managers);
		var colors = Add<ColorsSettings>(managers);
		Add<RewardedVideoController>(managers);
		var ads = Ads();
		// Sound adds a SoundPlayer to managers and points all three of its sources at whatever
		// AudioSource managers carries.
		Sound(managers);

		var rotate = Obj("Rotate", r);
		game.rotateObject = rotate.transform;
		// The tower is a child of the turning object, so any rotation of rotateObject carries the
		// tower and everything under it.
		game.tower = Obj("Tower", rotate.transform).transform;
		game.blocksCount = 8;
		game.blockDistance = 2f;

		var basic = Mat("Basic");
		blocks.anglePerUnit = 15;
		// One entry for each TypePart value: Empty has no material, Basic reuses the material held
		// in basic, and Death gets its own.
		blocks.typePart_Properties = new[]
		{
			new TypePart_Properties { typePart = TypePart.Empty, minAngleUnit = 3, maxAngleUnit = 5 },
			new TypePart_Properties { typePart = TypePart.Basic, minAngleUnit = 3, maxAngleUnit = 7, material = basic },
			new TypePart_Properties { typePart = TypePart.Death, minAngleUnit = 1, maxAngleUnit = 3, material = Mat("Death") },
		};
		blocks.chanceValues = new[] { new ChanceValuesForRandomize(), new ChanceValuesForRandomize(), new ChanceValuesForRandomize() };
		// The block prefab is parented under prefabs, the inactive holder Build makes for each
		// scene, so it stays inactive in the hierarchy and its own components never wake.
		var block = Obj("Block", prefabs, typeof(HelixBlock));
		var effect = Obj("ThrowEffect", block.transform, typeof(ParticleSystem));
		effect.SetActive(false);
		block.GetComponent<HelixBlock>().throwEffect = effect.GetComponent<ParticleSystem>();
		block.GetComponent<HelixBlock>().timeDestroy = 1f;
		blocks.blockPrefab = block;

		// The part's Rigidbody is kinematic, so physics leaves it in place until that flag is
		// cleared; its MeshCollider sits on a child object rather than on the part itself.
		var part = Obj("Part", prefabs, typeof(MeshFilter), typeof(MeshRenderer), typeof(Rigidbody), typeof(HelixPart));
		var hp = part.GetComponent<HelixPart>();
		hp.rb = part.GetComponent<Rigidbody>();
		hp.rb.isKinematic = true;
		hp.mr = part.GetComponent<MeshRenderer>();
		hp.mc = Obj("Collider", part.transform, typeof(MeshCollider)).GetComponent<MeshCollider>();
		hp.vecForceMin = new Vector3(-50, 50, 100);
		hp.vecForceMax = new Vector3(50, 100, 200);
		hp.destroyAlpha = 0.3f;
		meshes.partHeight = 0.3f;
		meshes.partPrefab = part;

		colors.colorSettings = new[]
		{
			new ColorSetting { ballColor = new Color(1, 0.5f, 0), towerColor = new Color(0.9f, 0.9f, 0.9f), basicPartColor = new Color(0.2f, 0.6f, 1), deathMaterial = Mat("Death 0"), backgroudGradientColorTop = Color.white, backgroudGradientColorBottom = new Color(0.5f, 0.7f, 1) },
			new ColorSetting { ballColor = new Color(1, 1, 0), towerColor = new Color(0.3f, 0.3f, 0.3f), basicPartColor = new Color(0.6f, 0.2f, 0.8f), deathMaterial = Mat("Death 1"), backgroudGradientColorTop = new Color(1, 0.8f, 0.8f), backgroudGradientColorBottom = new Color(0.4f, 0, 0.4f) },
		};
		colors.cylinderTowerMaterial = Mat("Cylinder");
		colors.basicTransparentMaterial = Mat("Transparent");
		colors.sequins = Mat("Sequins");
		var ui = Obj("UI Root", r);
		colors.backgroundGradientUI = Obj("Background", ui.transform, typeof(UI2DSprite)).GetComponent<UI2DSprite>();

		// The ball bounces over the rings' middle, 0.75 from the tower's axis.
		var ball = Obj("Ball", r, typeof(Rigidbody), typeof(SphereCollider), typeof(AudioSource), typeof(HelixBall));
		ball.transform.localPosition = new Vector3(0, 1f, -0.75f);
		var hb = ball.GetComponent<HelixBall>();
		hb.forceUp = 300f;
		hb.flyDistanceStartRed = 4f;
		hb.flyDistanceEndRed = 8f;
		hb.defaultMaterial = Mat("Ball");
		hb.particleHit = Obj("Hit", ball.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		hb.particleFly = Obj("Fly", ball.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		hb.pf_startSize = 1f;
		hb.pf_endSize = 2f;
		hb.tweenScale = Add<TweenScale>(ball);
		// The squash tween starts disabled so it does not play on wake; its from scale (1.2, 0.8,
		// 1.2) is wider and flatter than unit scale, over 0.2 seconds.
		hb.tweenScale.enabled = false;
		hb.tweenScale.from = new Vector3(1.2f, 0.8f, 1.2f);
		hb.tweenScale.duration = 0.2f;
		hb.soundHit = ball.GetComponent<AudioSource>();
		hb.maxVelocityMagnitude = 10f;
		var blot = Obj("Blot", prefabs, typeof(SpriteRenderer), typeof(SphereCollider), typeof(Blot));
		blot.tag = "Blot";
		// The blot's sphere collider is a trigger, so overlaps raise trigger events instead of
		// stopping bodies; the object is also tagged Blot.
		blot.GetComponent<SphereCollider>().isTrigger = true;
		blot.GetComponent<Blot>().spriteRenderer = blot.GetComponent<SpriteRenderer>();
		blot.GetComponent<Blot>().blotSprites = new[] { Sprite("blot0"), Sprite("blot1"), Sprite("blot2") };
		hb.blotPrefab = blot;

		var cam = Obj("Camera", r, typeof(Camera), typeof(HelixCamera));
		cam.transform.localPosition = new Vector3(0, 4f, -8f);
		cam.GetComponent<HelixCamera>().ball = ball.transform;
		cam.GetComponent<HelixCamera>().heightOffset = 3f;

		// Panels
		var gamePanel = Obj("GamePanel", ui.transform);
		game.scoreLabel = Obj("Score", gamePanel.transform, typeof(UILabel)).GetComponent<UILabel>();
		game.rewardParent = Obj("Rewards", ui.transform).transform;
		// Reward prefab: its position tween starts disabled and calls hr.EndTween each time it
		// finishes; the end position is bounded by (-100, 100) and (100, 300).
		var reward = Obj("Reward", prefabs, typeof(UILabel), typeof(TweenPosition), typeof(HelixReward));
		var hr = reward.GetComponent<HelixReward>();
		hr.rewardLabel = reward.GetComponent<UILabel>();
		hr.tweenPos = reward.GetComponent<TweenPosition>();
		hr.tweenPos.enabled = false;
		hr.tweenPos.duration = 0.5f;
		hr.tweenPos.onFinished.Add(new EventDelegate(hr.EndTween));
		hr.minEndPosition = new Vector2(-100, 100);
		hr.maxEndPosition = new Vector2(100, 300);
		game.rewardPrefab = reward;
		game.losePanel = Obj("LosePanel", ui.transform);
		// The second-chance button gets no click handler here; the HelixSecondChanceTBI on it
		// carries the reward type secondChance.
		var chance = Button("SecondChance", game.losePanel.transform, null);
		Add<HelixSecondChanceTBI>(chance.gameObject).rewardType = "secondChance";
		Button("Restart", game.losePanel.transform, game.Restart);
		game.winPanel = Obj("WinPanel", ui.transform);
		Button("Again", game.winPanel.transform, game.Restart);

		var select = Add<HelixSelect>(Obj("Select", ui.transform));
		var selectPanel = Obj("SelectPanel", ui.transform);
		// The select panel starts off while the game panel stays on; SelectBall calls ShowSelect
		// and CloseSelect calls HideSelect.
		selectPanel.SetActive(false);
		select.selectObjs = new[] { selectPanel };
		select.gameObjs = new[] { gamePanel };
		select.selectButton = Button("SelectBall", gamePanel.transform, select.ShowSelect).gameObject;
		select.scroll = Obj("BallScroll", selectPanel.transform, typeof(UIScrollView)).GetComponent<UIScrollView>();
		select.balls = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// index copies i for the lambda below: a for loop has one shared i, so capturing it
			// directly would give every button the value 3 left after the loop.
			int index = i;
			select.balls[i] = Obj("Skin" + i, ball.transform);
			select.balls[i].SetActive(i == 0);
			Button("Ball" + i, selectPanel.transform, () => select.SetBall(index));
		}
		Button("CloseSelect", selectPanel.transform, select.HideSelect);
		var sparkle = Obj("Sparkle", selectPanel.transform, typeof(ParticleSystem), typeof(ParticleSystemRenderer), typeof(ParticleNoTimeScale));
		sparkle.GetComponent<ParticleNoTimeScale>().sortingOrder = 3;

		root.SetActive(true);
		ads.gameObject.SetActive(true);
	}
}
