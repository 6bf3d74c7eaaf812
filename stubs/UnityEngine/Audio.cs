// Stand-in for Unity's audio: nothing is heard; a source keeps its clip and whether it plays, so the
// host and the tests can read it back.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioSource() { pitch = 1f; }

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float pitch { get; set; }
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
		}

		public void Stop() { isPlaying = false; }

		public void PlayOneShot(AudioClip shot) { }
	}
}
