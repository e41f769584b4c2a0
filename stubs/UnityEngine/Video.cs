// Stand-in for UnityEngine.Video (VideoPlayer, VideoClip): a clip plays for its length in game time, then loopPointReached is raised once.
namespace UnityEngine.Video
{
	public class VideoClip : Object
	{
		/// <summary>Seconds; a placeholder clip lasts one second.</summary>
		public double length = 1.0;
	}

	public class VideoPlayer : Behaviour
	{
		public delegate void EventHandler(VideoPlayer source);

		public VideoClip clip;
		public event EventHandler loopPointReached;

		bool playing;
		float start;

		public void Play()
		{
			playing = true;
			start = Time.time;
		}

		internal override void EngineFrame()
		{
			if (!playing || !enabled || Time.time < start + (clip == null ? 0.0 : clip.length)) return;
			playing = false;
			loopPointReached?.Invoke(this);
		}
	}
}
