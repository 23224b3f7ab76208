using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The player's hand, as the engine's event system would deliver it: clicks reach an object as
/// the OnClick message, and a finger's down, drag and up events reach every active and enabled
/// handler in the scene. Each drag step is one frame.
/// </summary>
public static class Player
{
	public static GameObject Find(string name) =>
		Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

	/// <summary>Clicks an active object by name; false if there is none.</summary>
	public static bool Click(string name)
	{
		var target = Find(name);
		if (target == null) return false;
		Engine.Frame(input: () => target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver));
		return true;
	}

	/// <summary>
	/// The Helix ball's fall, as the physics would run it: it drops a quarter unit a frame to the
	/// next ring below; a part under it there is a collision (OnCollisionEnter), a gap lets it fall
	/// on; the ring the ball rests on is the first it meets. Landing on a blot, the ball enters its
	/// trigger (OnTriggerEnter) before the hit, and the next drop's bounce carries it out
	/// (OnTriggerExit). A kinematic (stopped) ball, or a paused game, does not move. Returns the
	/// part hit, or null.
	/// </summary>
	public static HelixPart Drop()
	{
		var ball = HelixBall.Instance;
		if (ball.GetComponent<Rigidbody>().isKinematic || Time.timeScale == 0) return null;
		var left = inBlot;
		inBlot = null;
		if (left) Engine.Frame(input: () => ball.SendMessage("OnTriggerExit", left));
		var rings = HelixGame.Instance.tower.Cast<Transform>().Select(t => t.GetComponent<HelixBlock>()).Where(b => b != null && !b.isThrow);
		foreach (var ring in rings.OrderByDescending(b => b.transform.position.y).ToArray())
		{
			float top = ring.transform.position.y + MeshGenerator.Instance.partHeight / 2 + 0.25f;
			if (top > ball.transform.position.y + 0.01f) continue;
			while (ball.transform.position.y - 0.25f > top) Engine.Frame(input: () => ball.transform.position += new Vector3(0, -0.25f, 0));
			Engine.Frame(input: () => ball.transform.position = new Vector3(ball.transform.position.x, top, ball.transform.position.z));
			var part = ring.partsInBlock.FirstOrDefault(p => p && p.mc.enabled && Under(p, ball.transform.position));
			if (part == null) continue;
			var contact = ball.transform.position + new Vector3(0, -0.25f, 0);
			inBlot = Engine.Objects.Where(g => g.activeInHierarchy && g.CompareTag("Blot")).Select(g => g.GetComponent<Collider>())
				.FirstOrDefault(c => Vector3.Distance(c.transform.position, contact) <= c.bounds.extents.x);
			if (inBlot) Engine.Frame(input: () => ball.SendMessage("OnTriggerEnter", inBlot));
			var hit = new Collision { collider = part.mc, contacts = new[] { new ContactPoint { point = contact, normal = Vector3.up } } };
			Engine.Frame(input: () => ball.SendMessage("OnCollisionEnter", hit));
			return part;
		}
		return null;
	}

	/// <summary>The blot trigger that the ball is inside, if any.</summary>
	static Collider inBlot;

	/// <summary>Whether the point lies over the part's arc, which starts at its own angle 0.</summary>
	public static bool Under(HelixPart part, Vector3 point)
	{
		var local = part.transform.InverseTransformPoint(point);
		float angle = Mathf.Atan2(local.z, local.x) * Mathf.Rad2Deg;
		if (angle < 0) angle += 360f;
		float span = part.GetComponent<MeshFilter>().mesh.vertices.Length / 18 * BlockGenerator.Instance.anglePerUnit;
		return angle <= span;
	}

	/// <summary>A finger moves an active slider of that name to the value; false if there is none.</summary>
	public static bool Slide(string name, float value)
	{
		var slider = Find(name)?.GetComponent<UISlider>();
		if (slider == null) return false;
		Engine.Frame(input: () => slider.value = value);
		return true;
	}

	static T[] Handlers<T>() where T : class =>
		Engine.Objects.Where(g => g.activeInHierarchy)
			.SelectMany(g => g.GetComponents<T>())
			.Where(h => !(h is Behaviour b) || b.enabled).ToArray();

	/// <summary>A finger from (x1, y1) to (x2, y2) in screen pixels, in steps, then lifted.</summary>
	public static void Drag(float x1, float y1, float x2, float y2, int steps = 20)
	{
		var data = new PointerEventData { position = new Vector2(x1, y1) };
		Engine.Frame(input: () => { foreach (var h in Handlers<IPointerDownHandler>()) h.OnPointerDown(data); });
		for (int i = 1; i <= steps; i++)
		{
			var next = new Vector2(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
			Engine.Frame(input: () =>
			{
				data.delta = next - data.position;
				data.position = next;
				foreach (var h in Handlers<IDragHandler>()) h.OnDrag(data);
			});
		}
		Engine.Frame(input: () => { foreach (var h in Handlers<IPointerUpHandler>()) h.OnPointerUp(data); });
	}
}
