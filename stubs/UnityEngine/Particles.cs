// Stand-in for the Unity engine: ParticleSystem and the legacy particle components, plain (no particles are simulated).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing, emissionEnabled = true;

		public float startSize { get; set; } = 1f;
		public bool isPlaying => playing;

		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void Clear() { }

		public EmissionModule emission => new EmissionModule(this);

		/// <summary>A view of its system: setting `enabled` on a copy changes the system.</summary>
		public struct EmissionModule
		{
			readonly ParticleSystem system;
			internal EmissionModule(ParticleSystem system) { this.system = system; }
			public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public float maxEmission { get; set; }
	}

	public class ParticleRenderer : Renderer { }
}
