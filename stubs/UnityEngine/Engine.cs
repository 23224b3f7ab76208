// Stand-in for the Unity engine's player loop: the host (the example or a test) builds objects,
// then calls Engine.Frame to run Start, FixedUpdate, Update, coroutines, LateUpdate, the end of the
// frame and pending Destroys, as the engine does each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForSecondsRealtime : YieldInstruction
	{
		internal float seconds;
		public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal string method;
		internal object wait;
		internal float until;
		internal bool done;
	}

	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float at)> pendingDestroys = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static void Register(GameObject g) => objects.Add(g);
		internal static void Register(MonoBehaviour mb) => behaviours.Add(mb);

		/// <summary>Every live object, for a host that looks things up.</summary>
		public static IEnumerable<GameObject> Objects => objects.Where(g => !g.destroyed);

		/// <summary>Forgets every object, coroutine and saved setting: a fresh start for a host.</summary>
		public static void Reset()
		{
			foreach (var g in objects.ToArray())
			{
				if (g.transform.parent == null) DestroyNow(g);
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			PlayerPrefs.DeleteAll();
			Resources.Clear();
			Time.Reset();
			Application.Reset();
			Input.acceleration = Vector3.zero;
			Input.gyro.attitude = Quaternion.identity;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1)
					.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			}
			return methods[(type, name)] = found;
		}

		/// <summary>Calls a method by name, as SendMessage and the lifecycle do; false if there is none.</summary>
		internal static bool Invoke(Component c, string name, object value)
		{
			var m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			object result;
			try
			{
				result = m.Invoke(c, ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
			}
			catch (TargetInvocationException e)
			{
				// An exception from a script method is rethrown with its own stack trace and ends
				// Frame at once; Unity instead logs such an exception and goes on calling the
				// other scripts.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine, name);
			return true;
		}

		internal static void Wake(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.destroyed) return;
			if (!mb.awakened)
			{
				mb.awakened = true;
				Invoke(mb, "Awake", null);
			}
			if (mb.enabledValue && !mb.destroyed && mb.gameObject.activeInHierarchy) Invoke(mb, "OnEnable", null);
		}

		/// <summary>Runs Awake/OnEnable or OnDisable down the hierarchy when its activity changed.</summary>
		internal static void ActivationChanged(GameObject g, bool was)
		{
			bool now = g.activeInHierarchy;
			if (was == now) return;
			foreach (var t in Walk(g.transform))
			{
				foreach (var c in t.gameObject.components.ToArray())
				{
					if (now) Wake(c);
					else if (c is MonoBehaviour mb && mb.awakened && mb.enabledValue && !mb.destroyed)
					{
						Invoke(mb, "OnDisable", null);
						StopCoroutines(mb, null);
					}
				}
			}
		}

		static IEnumerable<Transform> Walk(Transform t)
		{
			yield return t;
			foreach (var c in t.children.ToArray())
			{
				if (!c.gameObject.activeSelfValue) continue;
				foreach (var d in Walk(c)) yield return d;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			var co = new Coroutine { owner = owner, method = method };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string method)
		{
			foreach (var co in coroutines.Where(c => c.owner == (object)owner && (method == null || c.method == method)))
			{
				co.done = true;
			}
		}

		static void Step(Coroutine co)
		{
			co.wait = null;
			while (!co.done)
			{
				if (co.owner.destroyed) { co.done = true; return; }
				var top = co.stack.Peek();
				if (!top.MoveNext())
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				var cur = top.Current;
				if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.wait = cur;
				if (cur is WaitForSeconds ws) co.until = Time.time + ws.seconds;
				if (cur is WaitForSecondsRealtime wr) co.until = Time.realtimeSinceStartup + wr.seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			switch (co.wait)
			{
				case WaitForEndOfFrame _: return endOfFrame;
				case WaitForSeconds _: return !endOfFrame && Time.time >= co.until;
				case WaitForSecondsRealtime _: return !endOfFrame && Time.realtimeSinceStartup >= co.until;
				case AsyncOperation op: return !endOfFrame && op.isDone;
				case Coroutine other: return !endOfFrame && other.done;
				default: return !endOfFrame;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (!co.done && Ready(co, endOfFrame)) Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void Each(string message, Func<MonoBehaviour, bool> which, MonoBehaviour[] among = null)
		{
			foreach (var mb in among ?? behaviours.ToArray())
			{
				if (!mb.destroyed && mb.awakened && mb.isActiveAndEnabled && which(mb)) Invoke(mb, message, null);
			}
		}

		/// <summary>
		/// Runs one frame of dt seconds of real time. The player's input, if any, arrives as the
		/// event system's does, at the start of the Update pass; what it turns on is updated from
		/// the next frame.
		/// </summary>
		public static void Frame(float dt = 1f / 60f, Action input = null)
		{
			Time.Advance(dt);
			DestroyDue();
			Each("Start", mb => !mb.started && (mb.started = true));
			// FixedUpdate runs exactly once per frame, whatever dt is; Unity runs it zero or more
			// times per frame, as many fixed steps as the elapsed time covers.
			Each("FixedUpdate", mb => mb.started);
			var updating = behaviours.Where(mb => mb.isActiveAndEnabled).ToArray();
			input?.Invoke();
			Each("Update", mb => mb.started, updating);
			RunCoroutines(false);
			Each("LateUpdate", mb => mb.started);
			RunCoroutines(true);
			Application.FinishLoads();
			DestroyDue();
		}

		static void DestroyDue()
		{
			foreach (var d in pendingDestroys.Where(d => d.at <= Time.time).ToArray())
			{
				pendingDestroys.Remove(d);
				DestroyNow(d.obj);
			}
		}

		/// <summary>Runs n frames.</summary>
		public static void Frames(int n, float dt = 1f / 60f)
		{
			for (int i = 0; i < n; i++) Frame(dt);
		}

		internal static void Destroy(Object o, float t)
		{
			if (o) pendingDestroys.Add((o, Time.time + t));
		}

		static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy)
				{
					g.activeSelfValue = false;
					ActivationChanged(g, true);
				}
				foreach (var t in g.transform.Subtree())
				{
					foreach (var c in t.gameObject.components)
					{
						if (c is MonoBehaviour mb && mb.awakened) Invoke(mb, "OnDestroy", null);
						c.destroyed = true;
					}
					t.gameObject.destroyed = true;
				}
				g.transform.parentValue?.children.Remove(g.transform);
				objects.RemoveAll(x => x.destroyed);
				behaviours.RemoveAll(x => x.destroyed);
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb && mb.awakened)
				{
					if (mb.isActiveAndEnabled) Invoke(mb, "OnDisable", null);
					Invoke(mb, "OnDestroy", null);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				behaviours.RemoveAll(x => x.destroyed);
			}
			else o.destroyed = true;
		}

		internal static void KeepOnLoad(Object o)
		{
			if (o is GameObject g) g.keepOnLoad = true;
			else if (o is Component c) c.gameObject.keepOnLoad = true;
		}

		/// <summary>A level load: every root not kept by DontDestroyOnLoad goes.</summary>
		internal static void UnloadScene()
		{
			foreach (var g in objects.ToArray())
			{
				if (g.transform.parent == null && !g.keepOnLoad) DestroyNow(g);
			}
		}

		internal static void LevelWasLoaded(int level)
		{
			foreach (var mb in behaviours.ToArray())
			{
				bool going = pendingDestroys.Any(d => d.obj == (object)mb.gameObject);
				if (!mb.destroyed && !going && mb.isActiveAndEnabled) Invoke(mb, "OnLevelWasLoaded", level);
			}
		}
	}
}
