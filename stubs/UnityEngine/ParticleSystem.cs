// Stand-in for UnityEngine.ParticleSystem and its main/emission modules: play state and settings only, no particles.
// A played system is a burst that does not loop: it plays (and is alive) for its duration, 1 s of game time, then not;
// Stop ends it at once.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing;
		float playedAt, duration = 1f;
		Color startColor = Color.white;
		float startRotation, startSpeed = 5f, simulationSpeed = 1f, rateOverTime = 10f;

		public bool isPlaying => playing && Time.time < playedAt + duration;
		public int particleCount => 0;
		public void Play() { playing = true; playedAt = Time.time; }
		public void Play(bool withChildren) => Play();
		public void Stop() { playing = false; }
		public bool IsAlive(bool withChildren) => isPlaying;

		public MainModule main => new MainModule(this);
		public EmissionModule emission => new EmissionModule(this);

		public struct MainModule
		{
			readonly ParticleSystem system;
			internal MainModule(ParticleSystem system) { this.system = system; }
			public MinMaxGradient startColor { get { return new MinMaxGradient(system.startColor); } set { system.startColor = value.color; } }
			public float startRotation { get { return system.startRotation; } set { system.startRotation = value; } }
			public float startSpeed { get { return system.startSpeed; } set { system.startSpeed = value; } }
			public float simulationSpeed { get { return system.simulationSpeed; } set { system.simulationSpeed = value; } }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem system;
			internal EmissionModule(ParticleSystem system) { this.system = system; }
			public float rateOverTime { get { return system.rateOverTime; } set { system.rateOverTime = value; } }
		}

		public struct MinMaxGradient
		{
			public Color color;
			public MinMaxGradient(Color color) { this.color = color; }
			public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
		}
	}
}
