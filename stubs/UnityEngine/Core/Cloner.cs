// Stand-in for the Unity engine's API (Unity is not on this machine): Instantiate, which copies an object tree with its
// components' serialized fields and re-points references inside the copied tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly engine = typeof(Object).Assembly;

		public static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
				return original.CloneAsset();
			PlayerLoop.Suspend();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			try
			{
				copy = CreateTree(source, map);
				foreach (var pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component from)
						CopyFields(from, pair.Value, map);
				copy.name = source.name + "(Clone)";
				if (parent != null)
					copy.transform.SetParent(parent, false);
				if (position.HasValue)
					copy.transform.position = position.Value;
				if (rotation.HasValue)
					copy.transform.rotation = rotation.Value;
				if (copy.activeInHierarchy)
					PlayerLoop.Activate(copy);
			}
			finally
			{
				PlayerLoop.Resume();
			}
			return (Object)map[original];
		}

		static GameObject CreateTree(GameObject source, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name);
			map[source] = copy;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.SetActiveQuietly(source.activeSelf);
			if (source.transform is RectTransform)
				copy.AddComponent(typeof(RectTransform));
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.AttachComponent(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CreateTree(child.gameObject, map);
				childCopy.transform.SetParentQuietly(copy.transform);
			}
			return copy;
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute)))
				return false;
			if (f.DeclaringType.Assembly == engine)
				return true;
			if (f.IsInitOnly)
				return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField));
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (Serialized(f))
						f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			// A delegate is passed over as it is, so the clone calls the same target; Unity does
			// not serialize delegate fields, so there the clone keeps its own initial value.
			if (value == null || value is string || value is Delegate)
				return value;
			Type t = value.GetType();
			if (t.IsValueType)
				return value;
			if (value is Object o)
				return map.TryGetValue(o, out object mapped) ? mapped : o;
			// Through the map, a list or object shared by two fields stays one shared copy, unlike
			// Unity, which serializes such plain objects inline and gives each field its own copy.
			if (map.TryGetValue(value, out object done))
				return done;
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				map[value] = copy;
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && t.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (object item in list)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			// Generic dictionaries are copied here, unlike Unity, whose serializer skips them, so
			// in Unity the clone's dictionary is whatever its constructor made.
			if (value is IDictionary dict && t.IsGenericType)
			{
				var copy = (IDictionary)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (DictionaryEntry e in dict)
					copy[e.Key] = CopyValue(e.Value, map);
				return copy;
			}
			if (t.IsSerializable || t.Assembly == engine)
			{
				object copy = RuntimeHelpers.GetUninitializedObject(t);
				map[value] = copy;
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
					foreach (FieldInfo f in b.GetFields(Fields))
						if (!f.IsStatic)
							f.SetValue(copy, Serialized(f) ? CopyValue(f.GetValue(value), map) : f.GetValue(value));
				return copy;
			}
			return value;
		}
	}
}
