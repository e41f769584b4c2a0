// Stand-in for UnityEngine.Animator and AnimatorStateInfo: Play and SetTrigger set the current state,
// whose normalized time advances with game time (one second a state unless told otherwise); parameters are stored.
// At its time in a state (the end unless the scene data says), a clip does what the scene data says it does: turns objects on or off, sends animation events.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		string state = "";
		float stateTime;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		/// <summary>Seconds a state lasts, by state name, where the scene data gives it; others last one second.</summary>
		internal readonly Dictionary<string, float> stateLengths = new Dictionary<string, float>();
		/// <summary>What a state's clip does at its normalized time (the end unless given): objects it shows and hides, animation events sent to the animator's object.</summary>
		[System.Serializable]
		internal class Clip
		{
			public string state;
			public float time = 1f;
			public GameObject[] show, hide;
			public string[] events;
		}
		[SerializeField] Clip[] clips;

		public float speed = 1f;

		float StateLength => stateLengths.TryGetValue(state, out float length) && length > 0f ? length : 1f;

		internal override void EngineFrame()
		{
			if (!enabled) return;
			float before = stateTime;
			stateTime += Time.deltaTime * speed;
			foreach (Clip clip in clips)
				if (clip.state == state && before < clip.time * StateLength && stateTime >= clip.time * StateLength)
				{
					foreach (GameObject go in clip.show) go.SetActive(true);
					foreach (GameObject go in clip.hide) go.SetActive(false);
					foreach (string e in clip.events) gameObject.SendMessage(e);
				}
		}

		/// <summary>Enters the state (an empty name keeps the current one); without a normalized time, a state already playing goes on.</summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (string.IsNullOrEmpty(stateName)) stateName = state;
			if (float.IsNegativeInfinity(normalizedTime))
			{
				if (stateName == state) return;
				normalizedTime = 0f;
			}
			state = stateName;
			stateTime = normalizedTime * StateLength;
		}

		public void SetTrigger(string name) => Play(name, -1, 0f);
		public void ResetTrigger(string name) {}
		public bool IsInTransition(int layerIndex) => false;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state, stateTime / StateLength);
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;

		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
		public void SetInteger(string name, int value) { ints[name] = value; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
	}

	public struct AnimatorStateInfo
	{
		readonly string name;
		public readonly float normalizedTime;

		internal AnimatorStateInfo(string name, float normalizedTime) { this.name = name; this.normalizedTime = normalizedTime; }

		public bool IsName(string name) => this.name != null && (this.name == name || name.EndsWith("." + this.name));
		/// <summary>There is no controller to give tags: a state bears the tags its name starts with.</summary>
		public bool IsTag(string tag) => name != null && name.StartsWith(tag);
	}
}
