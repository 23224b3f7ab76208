/*
 * Drives the running scene with simulated clicks, drags and raw pointer events, then checks which
 * tiles show side 0, their rotation and shadows, and the earned currency. UnderPath picks the
 * tiles the vertical drags are expected to cross, so each test can compare them against tiles left
 * untouched.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SwipeTests
{
	/// <summary>
	/// Keeps tiles within 0.1 world units of x = 0 and within 2 of y = 0, a narrow vertical strip.
	/// </summary>
	static GameObject[] UnderPath() => SequinsController.I.objs
		.Where(t => Mathf.Abs(t.transform.position.x) < 0.1f && Mathf.Abs(t.transform.position.y) < 2f).ToArray();

	[Fact]
	public void J3_DragUpTurnsTilesToSide0_DragDownTurnsThemBack_DraggingEarnsCurrency()
	{
		TestScene.Start(play: true);
		Player.Click("LockItemCurrency0");
		var path = UnderPath();
		Assert.NotEmpty(path);
		Assert.DoesNotContain(path, TestScene.ShowsSide0);
		// Tiles more than 2 units off x = 0 serve as a control: the drag must not reach them.
		var far = SequinsController.I.objs.Where(t => Mathf.Abs(t.transform.position.x) > 2f).ToArray();

		Player.Drag(540, 300, 540, 1500, 40);
		Assert.All(path, t =>
		{
			Assert.True(t.transform.rotation.z > 0);
			Assert.True(TestScene.ShowsSide0(t));
			Assert.True(t.GetComponent<Sequin>().shadows[0].activeSelf);
			Assert.False(t.GetComponent<Sequin>().shadows[1].activeSelf);
		});
		Assert.DoesNotContain(far, TestScene.ShowsSide0);
		// 40 drag events a frame apart at 60 frames a second: 0.5 s of dragging earns 1.
		Assert.Equal(1, RewardedVideoController.Instance.currency);
		Assert.Equal("1", RewardedVideoController.Instance.currencyLabel.text);

		// Dragging back down returns the strip to its other side and earns a second unit, for 2 in
		// total.
		Player.Drag(540, 1500, 540, 300, 40);
		Assert.DoesNotContain(path, TestScene.ShowsSide0);
		Assert.Equal(2, RewardedVideoController.Instance.currency);
	}

	[Fact]
	public void SlowDragUpAndMiniModeTurnTheTilesUnderTheFinger()
	{
		TestScene.Start(play: true);
		Player.Click("LockItemCurrency0");
		var path = UnderPath();
		// Short steps (under 0.3 world units each) take the one-cast branch.
		Player.Drag(540, 300, 540, 1500, 150);
		Assert.All(path, t => Assert.True(TestScene.ShowsSide0(t)));
		// Resets the strip so the mini-mode drag starts from tiles that do not show side 0.
		SequinsController.I.RotateAllDown();
		SequinsController.I.mini = true;
		Player.Drag(540, 300, 540, 1500, 40);
		Assert.All(path, t => Assert.True(TestScene.ShowsSide0(t)));
		// With canDown off, the downward drag must leave the strip on side 0.
		SequinsController.I.canDown = false;
		Player.Drag(540, 1500, 540, 300, 40);
		Assert.All(path, t => Assert.True(TestScene.ShowsSide0(t)));
	}

	[Fact]
	public void FingersPastMaxFingersAreIgnored()
	{
		TestScene.Start(play: true);
		var sc = SequinsController.I;
		// One slot means the second pointer down is refused and only the first is tracked.
		sc.maxFingers = 1;
		var first = new UnityEngine.EventSystems.PointerEventData { position = new Vector2(100, 100) };
		var second = new UnityEngine.EventSystems.PointerEventData { position = new Vector2(200, 200) };
		sc.OnPointerDown(first);
		sc.OnPointerDown(second);
		Assert.Single(sc.fingers);
		// The ignored touch's drag turns nothing and leaves the tracked finger, moved since, as it was.
		sc.OnDrag(second);
		sc.OnDrag(first);
		var last = sc.fingers[0].lastPos;
		first.position = new Vector2(540, 1500);
		sc.OnDrag(second);
		Assert.Equal(last, sc.fingers[0].lastPos);
		// Lifting the refused pointer leaves the tracked finger in place; only lifting the first
		// empties the list and ends the drag.
		sc.OnPointerUp(second);
		Assert.Single(sc.fingers);
		sc.OnPointerUp(first);
		Assert.Empty(sc.fingers);
		Assert.False(sc.drag);
	}
}
