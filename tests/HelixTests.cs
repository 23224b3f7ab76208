/*
 * Drives the Helix mini-game through its scene. Start builds a tower with a given ring count and
 * part chances. Aim turns the tower under the fixed ball until a condition holds, and Player.Drop
 * lets the ball fall and returns the part it hits, or null when nothing is hit. The tests chain
 * these calls to check bouncing, falling past rings, scoring, winning, losing with a second
 * chance, immortality after long falls and the ball-select pause. Every helper reads the
 * HelixGame.Instance and HelixBall.Instance singletons, so each test must call Start before using
 * them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class HelixTests
{
	/// <summary>The Helix scene with a tower of the given size and part chances (Empty, Basic, Death).</summary>
	static HelixGame Start(int rings, params float[] chance)
	{
		// The scene must be loaded first, because the fields set below belong to the HelixGame
		// singleton of this fresh scene.
		TestScene.Start(SceneBuilder.Helix);
		var game = HelixGame.Instance;
		game.blocksCount = rings;
		game.chance = chance;
		// The first test checks that colorSettings[1] becomes the current theme.
		game.colorIndex = 1;
		// Restart rebuilds the tower from blocksCount and chance, so it must come after those
		// assignments. The extra frame lets the new rings initialise before they are read.
		game.Restart();
		Engine.Frame();
		return game;
	}

	/// <summary>Turns the tower until the ball's place meets the condition.</summary>
	static void Aim(System.Func<bool> done)
	{
		// The loop makes at most 72 steps of 5 degrees, one full turn. If the condition never
		// holds, the tower is left wherever that turn ends, and the next drop lands wherever the
		// ball then is.
		for (int i = 0; i < 72 && !done(); i++) HelixGame.Instance.rotateObject.Rotate(Vector3.up, 5f);
	}

	static void Aim(HelixPart part) => Aim(() => Player.Under(part, HelixBall.Instance.transform.position));

	/// <summary>Whether a part of the ring is under the ball.</summary>
	static bool Over(HelixBlock ring) => ring.partsInBlock.Any(p => Player.Under(p, HelixBall.Instance.transform.position));

	/// <summary>
	/// Rings are the direct children of the tower in hierarchy order, and index 0 is the ring the
	/// ball meets first.
	/// </summary>
	static HelixBlock[] Rings(HelixGame game) => game.tower.Cast<Transform>().Select(t => t.GetComponent<HelixBlock>()).ToArray();

	[Fact]
	public void J20_TheBallBouncesFallsPastRingsAndWinsOnTheLast()
	{
		// With chances Empty 0, Basic 1, Death 0, every part carries the Basic material, as the
		// Assert.All below checks.
		var game = Start(3, 0f, 1f, 0f);
		var rings = Rings(game);
		var theme = ColorsSettings.Instance.colorSettings[1];
		Assert.Same(theme, ColorsSettings.Instance.currentColorSettings);
		Assert.Equal(theme.towerColor, ColorsSettings.Instance.cylinderTowerMaterial.color);
		Assert.Equal(150f, rings[0].transform.localEulerAngles.y, 2);
		Assert.True(rings[2].isLast);
		Assert.All(rings.SelectMany(r => r.partsInBlock), p => Assert.Same(BlockGenerator.Instance.typePart_Properties[1].material, p.mr.sharedMaterial));

		Player.Drag(300, 900, 700, 900, 10);
		Assert.Equal(160f, game.rotateObject.eulerAngles.y, 1);

		Aim(rings[0].partsInBlock[0]);
		var first = Player.Drop();
		Assert.Same(rings[0], first.parentBlock);
		Assert.Single(first.blots);
		Assert.Equal(theme.towerColor, first.blots[0].GetComponent<SpriteRenderer>().color);
		// An upward velocity right after the hit shows that the part bounced the ball.
		Assert.True(HelixBall.Instance.GetComponent<Rigidbody>().velocity.y > 0);
		// The ball rests on the ring: with no turn it bounces on the same part again, inside its blot.
		Assert.Same(first, Player.Drop());
		Assert.Single(first.blots);

		// Under the ball there must be a gap in ring 0 and a part of ring 1 below it; otherwise
		// the drop lands on ring 0 again.
		Aim(() => !Over(rings[0]) && Over(rings[1]));
		var second = Player.Drop();
		Assert.Same(rings[1], second.parentBlock);
		Assert.Single(second.blots);
		// Passing a ring marks it thrown, disables its part colliders, clears its blots and adds
		// one point, which shows as a "+1" reward label.
		Assert.True(rings[0].isThrow);
		Assert.All(rings[0].partsInBlock, p => Assert.False(p.mc.enabled));
		Assert.Empty(first.blots);
		Assert.Equal(1, game.score);
		var label = game.rewardParent.GetComponentInChildren<HelixReward>();
		Assert.Equal("+1", label.rewardLabel.text);
		// After 60 frames the label and the thrown ring have destroyed themselves. The ring is
		// compared with Unity's overloaded ==, because a destroyed object is not a C# null.
		Engine.Frames(60);
		Assert.Null(game.rewardParent.GetComponentInChildren<HelixReward>());
		Assert.True(rings[0] == null);

		float camera = HelixCamera.Instance.transform.position.y;
		// The camera sits 3 units above the ball. Raising the ball by 1 leaves the camera where it
		// was, so the camera follows only downward.
		Assert.Equal(HelixBall.Instance.transform.position.y + 3f, camera, 2);
		HelixBall.Instance.transform.position += new Vector3(0, 1, 0);
		Engine.Frame();
		Assert.Equal(camera, HelixCamera.Instance.transform.position.y, 2);

		Assert.Same(second, Player.Drop());
		// With three rings, leaving ring 1 over its gap drops the ball onto the last ring, and
		// that landing wins.
		Aim(() => !Over(rings[1]));
		Player.Drop();
		Assert.False(game.isStarted);
		Assert.True(game.winPanel.activeSelf);
		Assert.Null(Player.Drop());

		Player.Click("Again");
		Assert.True(game.isStarted);
		Assert.Equal(3, Rings(game).Length);
		// Again puts the ball back at y 1 and the camera at y 4, again 3 above the ball.
		Assert.Equal(1f, HelixBall.Instance.transform.position.y, 3);
		Assert.Equal(4f, HelixCamera.Instance.transform.position.y, 3);
		Assert.Equal(0, game.score);

		// Whatever the chances, the last ring is a floor with no gap.
		game.chance = new[] { 5f, 1f, 0f };
		game.Restart();
		Engine.Frame();
		// The vertex counts, divided by 18 and summed, must still reach 24 although the chances
		// now favour Empty parts.
		Assert.Equal(24, Rings(game)[2].partsInBlock.Sum(p => p.GetComponent<MeshFilter>().mesh.vertices.Length / 18));
	}

	[Fact]
	public void ALongFallMakesTheBallImmortalAndItSmashesTheRingItLandsOn()
	{
		var game = Start(4, 0f, 1f, 0f);
		var rings = Rings(game);
		var ball = HelixBall.Instance;
		// With the colliders of the first two rings off, the ball falls through both rings onto
		// ring 2.
		foreach (var p in rings[0].partsInBlock.Concat(rings[1].partsInBlock)) p.mc.enabled = false;
		Aim(rings[2].partsInBlock[0]);
		// Falling 4.25 of the thresholds 4 (red starts) and 8 (fully red).
		var hit = Player.Drop();
		Assert.Equal(2, System.Array.IndexOf(rings, hit.parentBlock));
		Assert.True(rings[2].isThrow);
		Assert.True(rings[2].throwEffect.gameObject.activeSelf);
		Assert.Equal(ball.basicColor.g, hit.mr.material.color.g, 3);
		Assert.Equal(0.3f, hit.mr.material.color.a, 3);
		// A score of 3 counts the two open rings and the smashed one.
		Assert.Equal(3, game.score);
		Assert.False(ball.isImmortal);

		// Raising the ball by 1 sets a new high point. Dropping 6 below it passes the threshold of
		// 4, so the ball turns immortal and starts to redden. Dropping 4 more, 10 in all, passes
		// 8, where the ball is fully red.
		ball.transform.position += new Vector3(0, 1, 0);
		Engine.Frame();
		ball.transform.position += new Vector3(0, -6, 0);
		Engine.Frame();
		Assert.True(ball.isImmortal);
		Assert.NotEqual(ball.basicColor, ball.defaultMaterial.color);
		ball.transform.position += new Vector3(0, -4, 0);
		Engine.Frame();
		Assert.Equal(Color.red, ball.defaultMaterial.color);
	}

	[Fact]
	public void J21_ADeathPartLosesAndAFinishedVideoGivesASecondChance()
	{
		// Chances Empty 0, Basic 0, Death 1 make the parts deadly apart from the gap noted below.
		var game = Start(3, 0f, 0f, 1f);
		var rings = Rings(game);
		var ball = HelixBall.Instance;
		// The first ring's first part is a gap; the rest of it is deadly.
		Aim(rings[0].partsInBlock.First(p => p.isDeath));
		var hit = Player.Drop();
		Assert.True(hit.isDeath);
		Assert.False(game.isStarted);
		Assert.True(game.losePanel.activeSelf);
		Assert.Same(rings[0], game.loseBlock);
		// A kinematic rigidbody freezes the ball, so Drop finds nothing to hit.
		Assert.True(ball.GetComponent<Rigidbody>().isKinematic);
		Assert.Null(Player.Drop());

		// A skipped video grants nothing: the game stays stopped and the part stays deadly. The
		// second click runs with the default result, which counts as a finished video.
		Advertisement.nextResult = ShowResult.Skipped;
		Player.Click("SecondChance");
		Assert.False(game.isStarted);
		Assert.True(hit.isDeath);

		Player.Click("SecondChance");
		Assert.True(game.isStarted);
		Assert.False(game.losePanel.activeSelf);
		Assert.All(rings[0].partsInBlock, p => Assert.False(p.isDeath));
		// The second chance turns the losing ring's parts into Basic parts and makes the ball
		// physical again.
		Assert.Same(BlockGenerator.Instance.typePart_Properties[1].material, hit.mr.sharedMaterial);
		Assert.False(ball.GetComponent<Rigidbody>().isKinematic);
		Assert.NotNull(Player.Drop());

		// A death part on the last ring: the win alone shows.
		game.blocksCount = 2;
		game.Restart();
		Engine.Frame();
		rings = Rings(game);
		foreach (var p in rings[0].partsInBlock) p.mc.enabled = false;
		Aim(rings[1].partsInBlock.First(p => p.isDeath));
		Assert.True(Player.Drop().isDeath);
		Assert.Equal((true, false), (game.winPanel.activeSelf, game.losePanel.activeSelf));
	}

	[Fact]
	public void J22_BallSelectPausesAndShowsOnlyTheChosenBall()
	{
		Start(3, 1f, 2f, 0.5f);
		var select = HelixSelect.Instance;
		// Ball selection sets Time.timeScale to 0, so a drop moves nothing and returns null.
		Player.Click("SelectBall");
		Assert.Equal(0f, Time.timeScale);
		float y = HelixBall.Instance.transform.position.y;
		Assert.Null(Player.Drop());
		Assert.Equal(y, HelixBall.Instance.transform.position.y);
		Assert.True(select.selectObjs[0].activeSelf);
		Assert.False(select.gameObjs[0].activeSelf);
		// Choosing Ball2 activates only balls[2], restores the time scale to 1 and swaps the
		// select objects back for the game objects.
		Player.Click("Ball2");
		Assert.Equal(new[] { false, false, true }, select.balls.Select(b => b.activeSelf));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(select.gameObjs[0].activeSelf);
		Assert.False(select.selectObjs[0].activeSelf);
	}
}
