// Stand-in for Unity's audio: sources keep their settings and play state, nothing is heard.
namespace UnityEngine
{
	public enum AudioRolloffMode
	{
		Logarithmic = 0,
		Linear = 1
	}

	public class AudioClip : Object
	{
		// seconds; a blank clip is empty
		internal float m_Length = 0;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool playOnAwake = true;
		public float dopplerLevel = 1;
		public float maxDistance = 500;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
		bool playing;
		float startTime;

		// playing lasts the clip's length in game time, or until Stop when looping
		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.time - startTime <= clip.m_Length); }
		}

		public void Play()
		{
			playing = true;
			startTime = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
