// Stand-in for the Unity engine's API (Unity is not on this machine): AnimationCurve.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keys sorted by time, cubic Hermite interpolation between neighbouring keys using the left
	/// key's outTangent and the right key's inTangent. Outside the keys the curve is clamped to the
	/// first / last value. An infinite tangent makes the segment stepped (holds the left value).
	/// </summary>
	[Serializable]
	public class AnimationCurve
	{
		private readonly List<Keyframe> m_Keys = new List<Keyframe>();

		public AnimationCurve() { }

		// Kept as set; the curve is always evaluated clamped outside its keys.
		public WrapMode preWrapMode { get; set; }
		public WrapMode postWrapMode { get; set; }

		public AnimationCurve(params Keyframe[] keys)
		{
			if (keys != null) m_Keys.AddRange(keys);
			Sort();
		}

		/// <summary>A copy of the keys; assigning replaces them (and sorts them by time).</summary>
		public Keyframe[] keys
		{
			get { return m_Keys.ToArray(); }
			set
			{
				m_Keys.Clear();
				if (value != null) m_Keys.AddRange(value);
				Sort();
			}
		}

		public int length { get { return m_Keys.Count; } }

		public float Evaluate(float time)
		{
			int n = m_Keys.Count;
			if (n == 0) return 0f;
			Keyframe first = m_Keys[0];
			Keyframe last = m_Keys[n - 1];
			if (n == 1 || time <= first.time) return first.value;
			if (time >= last.time) return last.value;

			int i = 0;
			while (i < n - 2 && m_Keys[i + 1].time <= time) i++;
			Keyframe k0 = m_Keys[i];
			Keyframe k1 = m_Keys[i + 1];
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k1.value;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;

			float s = (time - k0.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}

		private void Sort()
		{
			// Stable, so keys sharing a time keep their given order.
			Keyframe[] sorted = m_Keys.ToArray();
			float[] times = new float[sorted.Length];
			for (int i = 0; i < sorted.Length; i++) times[i] = sorted[i].time;
			int[] order = new int[sorted.Length];
			for (int i = 0; i < order.Length; i++) order[i] = i;
			Array.Sort(order, (p, q) => times[p] != times[q] ? times[p].CompareTo(times[q]) : p.CompareTo(q));
			m_Keys.Clear();
			for (int i = 0; i < order.Length; i++) m_Keys.Add(sorted[order[i]]);
		}
	}
}
