// Stand-in for the Unity engine's API (Unity is not on this machine): coroutines, their yield instructions, and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal float resumeAt;
		internal bool done;
	}

	static class Coroutines
	{
		enum Phase { Update, Fixed, EndOfFrame }

		static readonly List<Coroutine> running = new List<Coroutine>();

		public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			running.Add(c);
			Advance(c);
			return c;
		}

		public static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in running.ToArray())
				if (c.owner == (object)owner && which(c))
				{
					c.done = true;
					running.Remove(c);
				}
		}

		public static void StopAll(MonoBehaviour owner) { Stop(owner, c => true); }

		static void Advance(Coroutine c)
		{
			c.waitingOn = null;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					moved = false;
					c.stack.Clear();
				}
				if (!moved)
				{
					if (c.stack.Count > 0)
						c.stack.Pop();
					if (c.stack.Count == 0)
					{
						c.done = true;
						running.Remove(c);
						return;
					}
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				if (yielded is WaitForSeconds w)
					c.resumeAt = Time.time + w.seconds;
				c.waitingOn = yielded;
				return;
			}
		}

		static bool Ready(Coroutine c, Phase phase)
		{
			switch (c.waitingOn)
			{
				case WaitForFixedUpdate _:
					return phase == Phase.Fixed;
				case WaitForEndOfFrame _:
					return phase == Phase.EndOfFrame;
				case WaitForSeconds _:
					return phase == Phase.Update && Time.time >= c.resumeAt;
				case Coroutine other:
					return phase == Phase.Update && other.done;
				case AsyncOperation op:
					return phase == Phase.Update && op.isDone;
				default:
					return phase == Phase.Update;
			}
		}

		static void Run(Phase phase)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done)
					continue;
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
				{
					c.done = true;
					running.Remove(c);
					continue;
				}
				if (Ready(c, phase))
					Advance(c);
			}
		}

		public static void RunUpdate() { Run(Phase.Update); }
		public static void RunFixed() { Run(Phase.Fixed); }
		public static void RunEndOfFrame() { Run(Phase.EndOfFrame); }
		public static void Clear() { running.Clear(); }
	}

	static class Invokes
	{
		class Pending
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
			public float repeat;
		}

		static readonly List<Pending> pending = new List<Pending>();

		public static void Add(MonoBehaviour owner, string method, float time, float repeat)
		{
			pending.Add(new Pending { owner = owner, method = method, at = Time.time + time, repeat = repeat });
		}

		public static void Cancel(MonoBehaviour owner, string method)
		{
			pending.RemoveAll(p => p.owner == (object)owner && (method == null || p.method == method));
		}

		public static void Run()
		{
			foreach (Pending p in pending.ToArray())
			{
				if (!pending.Contains(p))
					continue;
				if (p.owner == null)
				{
					pending.Remove(p);
					continue;
				}
				if (Time.time < p.at)
					continue;
				if (p.repeat > 0f)
					p.at += p.repeat;
				else
					pending.Remove(p);
				if (p.owner.isActiveAndEnabled || p.repeat <= 0f)
					Messages.Call(p.owner, p.method, null);
			}
		}

		public static void Clear() { pending.Clear(); }
	}
}
