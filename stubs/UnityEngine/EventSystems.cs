// Stand-in for the Unity engine's UI event parts: the pointer event data and handler interfaces
// (UnityEngine.EventSystems), the uGUI Text (UnityEngine.UI) and the SceneManagement namespace.
namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public int pointerId;
		public Vector2 position;
		public Vector2 delta;
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string name) => Application.LoadLevel(name);
	}
}
