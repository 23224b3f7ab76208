// Stand-in for the engine's Instantiate: clones a hierarchy with its components' serialized
// fields; references into the original hierarchy are pointed at their copies in the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static GameObject Clone(GameObject original, Transform parent)
		{
			var map = new Dictionary<object, object>();
			var root = Copy(original, map, true);
			foreach (var pair in map)
			{
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			}
			root.transform.parentValue = parent;
			parent?.children.Add(root.transform);
			foreach (var pair in map)
			{
				if (pair.Value is MonoBehaviour mb) Engine.Register(mb);
			}
			if (root.activeInHierarchy) Engine.ActivationChanged(root, false);
			return root;
		}

		static GameObject Copy(GameObject g, Dictionary<object, object> map, bool isRoot)
		{
			var copy = new GameObject(true) { name = isRoot ? g.name + "(Clone)" : g.name, tag = g.tag, layer = g.layer };
			copy.activeSelfValue = g.activeSelfValue;
			map[g] = copy;
			foreach (var c in g.components)
			{
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(cc);
				map[c] = cc;
				if (c is Behaviour b) ((Behaviour)cc).enabledValue = b.enabledValue;
			}
			Engine.Register(copy);
			var t = g.transform;
			var ct = copy.transform;
			ct.localPosition = t.localPosition;
			ct.localRotation = t.localRotation;
			ct.localScale = t.localScale;
			foreach (var child in t.children)
			{
				var cc = Copy(child.gameObject, map, false);
				cc.transform.parentValue = ct;
				ct.children.Add(cc.transform);
			}
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (var type = from.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
			{
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (Serialized(f)) f.SetValue(to, Value(f.GetValue(from), map));
				}
			}
		}

		/// <summary>Engine types keep all their state; the project's keep public and [SerializeField] fields.</summary>
		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsNotSerialized) return false;
			if (f.DeclaringType.Assembly == engine) return true;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static object Value(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (map.TryGetValue(v, out var mapped)) return mapped;
			// Delegates are shared with the original here, while Unity does not serialize a
			// delegate field, so its clone keeps what its own construction gives.
			if (v is Object || v is Delegate) return v;
			if (v is Array a)
			{
				var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Value(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (var item in list) copy.Add(Value(item, map));
				return copy;
			}
			var t = v.GetType();
			// A class without [Serializable] is shared with the original here; Unity does not
			// serialize such a field, so the clone gets its own default or initializer value.
			if (t.IsValueType || !t.IsSerializable) return v;
			var obj = Activator.CreateInstance(t, true);
			CopyFields(v, obj, map);
			return obj;
		}
	}
}
