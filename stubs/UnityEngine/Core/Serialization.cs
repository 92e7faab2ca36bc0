// Stand-in for the Unity engine's API (Unity is not on this machine): a new script's serialized fields start as Unity's
// serializer leaves them, never null: empty arrays and lists, empty strings, new instances of serializable classes.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	static class Serialization
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static void InitFields(object target, int depth = 0)
		{
			for (Type t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(target) != null)
						continue;
					Type ft = f.FieldType;
					if (ft == typeof(string))
						f.SetValue(target, "");
					else if (ft.IsArray)
						f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					else if (typeof(IList).IsAssignableFrom(ft) && ft.IsGenericType)
						f.SetValue(target, Activator.CreateInstance(ft));
					else if (ft.IsClass && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft) && depth < 7 && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						object value = Activator.CreateInstance(ft);
						InitFields(value, depth + 1);
						f.SetValue(target, value);
					}
				}
		}
	}
}
