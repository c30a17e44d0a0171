// Stand-in for the Unity engine: a particle system that tracks play state, loop and emission, and emits nothing.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing = true;
		bool looping = true;
		bool emitting = true;

		public bool isPlaying { get { return playing; } }
		public bool isStopped { get { return !playing; } }
		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}

		// Module structs write straight back to their system, as Unity's do.
		public struct MainModule
		{
			readonly ParticleSystem system;

			internal MainModule(ParticleSystem system)
			{
				this.system = system;
			}

			public bool loop { get { return system.looping; } set { system.looping = value; } }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem system)
			{
				this.system = system;
			}

			public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
		}
	}
}
