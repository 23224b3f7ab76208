// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform,
// Behaviour and MonoBehaviour with the engine's lifecycle (Awake and OnEnable on first activation,
// Start before the first Update), Instantiate of whole hierarchies, Destroy, SendMessage, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		string nameValue = "";
		internal bool destroyed;

		public virtual string name { get => nameValue; set => nameValue = value; }

		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// Gives only the name in this stub; Unity's ToString also appends the type in parentheses.
		/// </summary>
		public override string ToString() => name;

		public static void Destroy(Object o, float t = 0f) => Engine.Destroy(o, t);
		public static void DontDestroyOnLoad(Object o) => Engine.KeepOnLoad(o);

		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			if (original is GameObject g) return Cloner.Clone(g, parent) as T;
			if (original is Component c)
			{
				var copy = Cloner.Clone(c.gameObject, parent);
				int index = c.gameObject.components.IndexOf(c);
				return copy.components[index] as T;
			}
			// Only GameObjects and Components can be cloned in this stub; any other Object, such
			// as a Material, throws, whereas Unity's Instantiate copies it.
			throw new ArgumentException("Instantiate: unsupported " + original?.GetType());
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool keepOnLoad;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			var rect = types.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t));
			Attach((Component)Activator.CreateInstance(rect ?? typeof(Transform), true));
			Engine.Register(this);
			foreach (var t in types)
			{
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
			}
		}

		internal GameObject(bool bare) { }

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfValue;

		public bool activeInHierarchy
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
				{
					if (!t.gameObject.activeSelfValue || t.gameObject.destroyed) return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			Engine.ActivationChanged(this, was);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(req.type) == null) AddComponent(req.type);
			}
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour mb) Engine.Register(mb);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => !c.destroyed && c is T);
		public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
		public bool CompareTag(string t) => tag == t;

		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (var c in components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed && Engine.Invoke(c, method, value)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + method + " has no receiver on " + name);
			}
		}

		/// <summary>Finds an active object by name, or by a path of names separated by '/'.</summary>
		public static GameObject Find(string path)
		{
			var names = path.Split('/');
			foreach (var g in Engine.objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				var t = g.transform;
				int i = names.Length - 1;
				while (i >= 0 && t != null && t.gameObject.name == names[i]) { t = t.parent; i--; }
				if (i < 0) return g;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type t) => gameObject.GetComponent(t);
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				// Inactive objects are searched too in this stub, while Unity's
				// GetComponentInParent skips inactive objects by default.
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}

		public bool CompareTag(string t) => gameObject.tag == t;
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
			=> gameObject.SendMessage(method, value, options);
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		public bool enabled
		{
			get => enabledValue;
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (this is MonoBehaviour mb && mb.awakened && gameObject.activeInHierarchy)
				{
					Engine.Invoke(this, value ? "OnEnable" : "OnDisable", null);
				}
			}
		}

		public bool isActiveAndEnabled => enabledValue && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awakened, started;

		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

		public Coroutine StartCoroutine(string method)
		{
			var m = Engine.FindMethod(GetType(), method);
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), method);
		}

		public void StopCoroutine(string method) => Engine.StopCoroutines(this, method);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, null);
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parentValue; set => SetParent(value, true); }
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			parentValue?.children.Remove(this);
			parentValue = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				var ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
			if (was != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject, was);
		}

		public Vector3 lossyScale => parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale);

		public Vector3 position
		{
			get => parentValue == null ? localPosition : parentValue.TransformPoint(localPosition);
			set => localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
			set => localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		public Vector3 localEulerAngles
		{
			get => localRotation.eulerAngles;
			set => localRotation = Quaternion.Euler(value);
		}

		public Vector3 TransformPoint(Vector3 p) => rotation * Vector3.Scale(lossyScale, p) + position;

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = Quaternion.Inverse(rotation) * (p - position);
			var s = lossyScale;
			return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
		}

		/// <summary>Turns about an axis in the object's own space, as the engine's default does.</summary>
		public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);

		/// <summary>
		/// Matches only a direct child's exact name in this stub; Unity's Transform.Find also
		/// accepts a path of names separated by '/'.
		/// </summary>
		public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

		internal IEnumerable<Transform> Subtree()
		{
			yield return this;
			foreach (var c in children.ToArray())
			{
				foreach (var d in c.Subtree()) yield return d;
			}
		}

		public new T GetComponentInChildren<T>()
		{
			foreach (var t in Subtree())
			{
				if (!t.gameObject.activeInHierarchy) continue;
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}
	}

	/// <summary>
	/// Has none of Unity's RectTransform members, such as anchors, sizeDelta or rect; here it is a
	/// plain Transform.
	/// </summary>
	public class RectTransform : Transform
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }
	public class ExecuteInEditMode : Attribute { }
	public class ContextMenu : Attribute { public ContextMenu(string item) { } }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}
