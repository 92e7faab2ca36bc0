// Stand-in for the Unity engine's API (Unity is not on this machine): the player loop that calls the scripts as Unity does.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	static partial class PlayerLoop
	{
		static readonly List<GameObject> all = new List<GameObject>();
		static readonly List<Behaviour> pendingWake = new List<Behaviour>();
		static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		static int suspended;

		// The engine's areas hook into the frame here (input, physics, IMGUI, UI, rendering).
		static partial void ClickInput();
		static partial void InputNewFrame();
		static partial void UiPass();
		static partial void PhysicsStep();
		static partial void GuiPass();
		static partial void ResetInput();
		static partial void ResetPhysics();
		static partial void ResetGui();
		static partial void ResetUi();
		static partial void ResetRendering();

		public static void Register(GameObject go) { all.Add(go); }

		// Every object that lies in a scene (not in a prefab) and is not destroyed.
		public static IEnumerable<GameObject> LiveObjects()
		{
			return all.Where(g => !g.destroyed && !g.transform.root.gameObject.isAsset).ToArray();
		}

		public static void Suspend() { suspended++; }

		public static void Resume()
		{
			if (--suspended > 0)
				return;
			Behaviour[] woken = pendingWake.ToArray();
			pendingWake.Clear();
			foreach (Behaviour b in woken)
				if (!b.destroyed && b.gameObject.activeInHierarchy)
					Wake(b);
		}

		public static void ComponentAdded(Component c)
		{
			if (c is Behaviour b && c.gameObject.activeInHierarchy)
				WakeOrQueue(b);
		}

		static void WakeOrQueue(Behaviour b)
		{
			if (suspended > 0)
			{
				if (!pendingWake.Contains(b))
					pendingWake.Add(b);
			}
			else
				Wake(b);
		}

		static void Wake(Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				if (b is MonoBehaviour)
					Messages.Call(b, "Awake", null);
			}
			if (b.enabled && !b.onEnableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				b.onEnableCalled = true;
				b.OnEnableInternal();
				if (b is MonoBehaviour)
					Messages.Call(b, "OnEnable", null);
			}
		}

		static void Disable(Behaviour b)
		{
			if (!b.onEnableCalled)
				return;
			b.onEnableCalled = false;
			b.OnDisableInternal();
			if (b is MonoBehaviour)
				Messages.Call(b, "OnDisable", null);
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
				foreach (GameObject g in Tree(child.gameObject))
					yield return g;
		}

		public static void Activate(GameObject go)
		{
			foreach (GameObject g in Tree(go).ToArray())
				if (g.activeInHierarchy)
					foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
						WakeOrQueue(b);
		}

		public static void Deactivate(GameObject go)
		{
			foreach (GameObject g in Tree(go).ToArray())
				foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
				{
					Disable(b);
					if (b is MonoBehaviour mb)
						Coroutines.StopAll(mb);
				}
		}

		public static void EnabledChanged(Behaviour b)
		{
			if (b.gameObject == null || !b.gameObject.activeInHierarchy)
				return;
			if (b.enabled)
				WakeOrQueue(b);
			else
				Disable(b);
		}

		public static void QueueDestroy(Object obj, float t)
		{
			destroyQueue.Add((obj, Time.time + t));
		}

		public static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				GameObject[] tree = Tree(go).ToArray();
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						DestroyComponent(c);
				go.transform.SetParentQuietly(null);
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					all.Remove(g);
				}
			}
			else if (obj is Component c)
			{
				if (c is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted.");
					return;
				}
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is Behaviour b)
			{
				Disable(b);
				if (b is MonoBehaviour mb)
				{
					Coroutines.StopAll(mb);
					Invokes.Cancel(mb, null);
					if (b.awoken)
						Messages.Call(b, "OnDestroy", null);
				}
			}
			c.OnDestroyInternal();
			c.destroyed = true;
		}

		static List<MonoBehaviour> Scripts()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in all.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour mb && !mb.destroyed)
							list.Add(mb);
			return list;
		}

		// Calls a message on every active and enabled script that has it (Update, OnGUI, ...).
		public static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in Scripts())
				if (mb.isActiveAndEnabled && mb.started && !mb.destroyed && Messages.Has(mb, message))
					Messages.Call(mb, message, null);
		}

		public static void CallAll(string message, object value)
		{
			foreach (MonoBehaviour mb in Scripts())
				if (mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy && Messages.Has(mb, message))
					Messages.Call(mb, message, value);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in Scripts())
				if (!mb.started && mb.awoken && mb.isActiveAndEnabled && !mb.destroyed)
				{
					mb.started = true;
					Messages.Call(mb, "Start", null);
				}
		}

		public static void Frame()
		{
			Time.BeginFrame();
			ClickInput();
			InputNewFrame();
			RunStarts();
			// In this frame loop focus is reported only once, as gained, on the first frame. Unity
			// sends OnApplicationFocus again each time the player gains or loses focus.
			if (Time.frameCount == 1)
				CallAll("OnApplicationFocus", true);
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				Time.BeginFixedStep();
				CallAll("FixedUpdate");
				PhysicsStep();
				Coroutines.RunFixed();
				Time.EndFixedStep();
			}
			RunStarts();
			UiPass();
			CallAll("Update");
			Invokes.Run();
			Coroutines.RunUpdate();
			CallAll("LateUpdate");
			GuiPass();
			Coroutines.RunEndOfFrame();
			foreach (var d in destroyQueue.ToArray())
				if (d.at <= Time.time)
				{
					destroyQueue.Remove(d);
					DestroyNow(d.obj);
				}
			SceneManager.FinishLoading();
		}

		public static void DestroyScene()
		{
			foreach (GameObject go in LiveObjects())
				if (go.transform.parent == null && !go.keepOnLoad)
					DestroyNow(go);
		}

		public static void Reset()
		{
			// Also what a script makes while it is destroyed (a singleton asked for again).
			while (all.Exists(g => !g.destroyed && g.transform.parent == null))
				foreach (GameObject go in all.ToArray())
					if (go.transform.parent == null)
						DestroyNow(go);
			all.Clear();
			pendingWake.Clear();
			destroyQueue.Clear();
			suspended = 0;
			Coroutines.Clear();
			Invokes.Clear();
			ResetInput();
			ResetPhysics();
			ResetGui();
			ResetUi();
			ResetRendering();
		}
	}

	public partial class Component
	{
		internal virtual void OnDestroyInternal() { }
	}

	public partial class Behaviour
	{
		internal virtual void OnEnableInternal() { }
		internal virtual void OnDisableInternal() { }
	}

	public partial class Transform
	{
		internal void SetParentQuietly(Transform newParent)
		{
			parentValue?.children.Remove(this);
			parentValue = newParent;
			newParent?.children.Add(this);
		}
	}
}
