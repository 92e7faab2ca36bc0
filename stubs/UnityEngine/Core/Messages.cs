// Stand-in for the Unity engine's API (Unity is not on this machine): how the engine finds and calls a script's message methods.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static MethodInfo Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
					{
						if (found == null || m.GetParameters().Length > found.GetParameters().Length)
							found = m;
					}
			cache[(type, name)] = found;
			return found;
		}

		public static bool Has(Behaviour b, string name) { return Find(b.GetType(), name) != null; }

		// Calls the method on one script as Unity does: a thrown exception is logged and the
		// caller goes on; a method that returns IEnumerator runs as a coroutine.
		public static bool Call(Component target, string name, object value)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null)
				return false;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
				{
					Type pt = ps[0].ParameterType;
					if (value == null && pt.IsValueType)
						value = Activator.CreateInstance(pt);
					else if (value != null && !pt.IsInstanceOfType(value))
						value = Convert.ChangeType(value, pt);
					args = new[] { value };
				}
				object result = m.Invoke(target, args);
				if (result is IEnumerator routine && target is MonoBehaviour mb)
					Coroutines.Start(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		public static bool Send(GameObject go, string name, object value, bool requireActive)
		{
			if (go == null || (requireActive && !go.activeInHierarchy))
				return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					received |= Call(c, name, value);
			return received;
		}
	}
}
