// Stand-in for the Unity engine's audio: clips with a name and a length, and sources that keep
// what they play. No sound is made.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float pitch = 1f;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>The last clip played as a one-shot.</summary>
		public AudioClip lastOneShot { get; private set; }

		public void Play() => isPlaying = clip != null;

		public void Stop() => isPlaying = false;

		public void PlayOneShot(AudioClip c) => lastOneShot = c;
	}
}
