// Stand-in for the Unity engine: an audio source that keeps whether it plays and its time, and makes no sound.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool paused;

		public bool isPlaying { get; private set; }
		public float time { get; set; }
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		public void Play()
		{
			isPlaying = true;
			paused = false;
			time = 0f;
		}

		public void Pause()
		{
			paused = isPlaying;
			isPlaying = false;
		}

		public void UnPause()
		{
			isPlaying |= paused;
			paused = false;
		}

		public void Stop()
		{
			isPlaying = false;
			paused = false;
			time = 0f;
		}

		// With no clip it plays on until stopped; its time runs in real time.
		internal override void Tick()
		{
			if (isPlaying)
			{
				time += Time.unscaledDeltaTime * pitch;
			}
		}
	}
}
