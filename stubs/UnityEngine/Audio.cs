// Stand-in for UnityEngine.AudioSource and UnityEngine.Audio (AudioMixer, AudioMixerGroup):
// a source plays for its clip's length (in game time, scaled by pitch), a mixer keeps its values; no sound.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FFTWindow { BlackmanHarris }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop;
		public Audio.AudioMixerGroup outputAudioMixerGroup;

		float start = float.NegativeInfinity, pausedAt = float.NaN;

		float Duration => clip == null ? 0f : clip.length / (pitch == 0f ? 1f : System.Math.Abs(pitch));

		public bool isPlaying => float.IsNaN(pausedAt) && clip != null && (loop ? !float.IsNegativeInfinity(start) : Time.time < start + Duration);

		public void Play() { start = Time.time; pausedAt = float.NaN; }
		public void PlayDelayed(float delay) { start = Time.time + delay; pausedAt = float.NaN; }
		public void Stop() { start = float.NegativeInfinity; pausedAt = float.NaN; }

		public void Pause()
		{
			if (isPlaying) pausedAt = Time.time;
		}

		public void UnPause()
		{
			if (float.IsNaN(pausedAt)) return;
			start += Time.time - pausedAt;
			pausedAt = float.NaN;
		}

		/// <summary>No sound is made: the spectrum is silent.</summary>
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { System.Array.Clear(samples, 0, samples.Length); }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
	}

	public class AudioMixerGroup : Object {}
}
