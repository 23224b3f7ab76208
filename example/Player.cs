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
