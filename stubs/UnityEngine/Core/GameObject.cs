// Stand-in for the Unity engine's API (Unity is not on this machine): GameObject.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		internal bool isAsset;
		bool activeSelfValue = true;
		Transform transformValue;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
						transformValue = new Transform();
			AttachComponent(transformValue);
			PlayerLoop.Register(this);
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform { get { return transformValue; } }
		/// <summary>
		/// Any string is stored as the tag here; Unity throws when a script sets a tag that is not
		/// defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any integer is kept as the layer here; Unity accepts only 0 to 31 and logs an error for
		/// a value outside that range.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy { get { return !destroyed && activeChain && !transformValue.root.gameObject.isAsset; } }

		// Active itself and through its parents, whether it lies in the scene or in a prefab.
		internal bool activeChain
		{
			get
			{
				Transform p = transformValue.parent;
				return activeSelfValue && (p == null || p.gameObject.activeChain);
			}
		}

		internal void SetActiveQuietly(bool value) { activeSelfValue = value; }

		public void SetActive(bool value)
		{
			if (value == activeSelfValue)
				return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			bool now = activeInHierarchy;
			if (was && !now)
				PlayerLoop.Deactivate(this);
			else if (!was && now)
				PlayerLoop.Activate(this);
		}

		internal void AttachComponent(Component c)
		{
			c.gameObjectValue = this;
			components.Add(c);
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform) || type == typeof(RectTransform))
			{
				if (type == typeof(RectTransform) && !(transformValue is RectTransform))
					ReplaceTransform(new RectTransform());
				return transformValue;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			Serialization.InitFields(c);
			AttachComponent(c);
			PlayerLoop.ComponentAdded(c);
			return c;
		}

		void ReplaceTransform(RectTransform rt)
		{
			Transform old = transformValue;
			rt.CopyFrom(old);
			components[components.IndexOf(old)] = rt;
			rt.gameObjectValue = this;
			transformValue = rt;
			old.destroyed = true;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.destroyed && IsOfTypeName(c.GetType(), type))
					return c;
			return null;
		}

		static bool IsOfTypeName(Type t, string name)
		{
			for (; t != null; t = t.BaseType)
				if (t.Name == name || t.FullName == name)
					return true;
			return false;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			CollectChildren(this, includeInactive, list);
			return list.ToArray();
		}

		static void CollectChildren<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeChain)
				return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children.ToArray())
				CollectChildren(child.gameObject, includeInactive, list);
		}

		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			var list = new List<T>();
			for (Transform t = transform; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeChain)
					list.AddRange(t.gameObject.GetComponents<T>());
			return list.ToArray();
		}

		public T GetComponentInParent<T>() { return GetComponentsInParent<T>(false).FirstOrDefault(); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Messages.Send(this, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			bool rooted = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in PlayerLoop.LiveObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1])
					continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = t != null && t.name == parts[i];
				}
				if (match && (!rooted || t.parent == null))
					return go;
			}
			return null;
		}

	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
