// Stand-in for UnityEngine.Playables (PlayableDirector): a timeline is art, so playing or stopping it changes nothing.
namespace UnityEngine.Playables
{
	public class PlayableDirector : Behaviour
	{
		public void Play() {}
		public void Stop() {}
	}
}
