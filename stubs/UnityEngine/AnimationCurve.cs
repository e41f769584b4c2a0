// Stand-in for UnityEngine.AnimationCurve and Keyframe: a curve that interpolates between its keys (cubic Hermite on the keys' tangents, clamped outside them).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
	}

	[Serializable]
	public class AnimationCurve
	{
		/// <summary>The keys in time order (Unity's serialized name).</summary>
		[SerializeField] Keyframe[] m_Curve = new Keyframe[0];

		/// <summary>Adds a key with smooth tangents (as Unity does); returns its index, or -1 when a key is already at that time.</summary>
		public int AddKey(float time, float value)
		{
			var list = new List<Keyframe>(m_Curve);
			int i = 0;
			while (i < list.Count && list[i].time < time) i++;
			if (i < list.Count && list[i].time == time) return -1;
			list.Insert(i, new Keyframe(time, value));
			for (int k = 0; k < list.Count; k++)
			{
				Keyframe prev = list[Math.Max(k - 1, 0)], next = list[Math.Min(k + 1, list.Count - 1)];
				Keyframe key = list[k];
				key.inTangent = key.outTangent = next.time > prev.time ? (next.value - prev.value) / (next.time - prev.time) : 0f;
				list[k] = key;
			}
			m_Curve = list.ToArray();
			return i;
		}

		public float Evaluate(float time)
		{
			Keyframe[] k = m_Curve;
			if (k.Length == 0) return 0f;
			if (time <= k[0].time) return k[0].value;
			if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
			int i = 1;
			while (k[i].time < time) i++;
			Keyframe a = k[i - 1], b = k[i];
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
				+ (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
		}
	}
}
