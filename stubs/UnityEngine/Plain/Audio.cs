// Stand-in for the Unity engine's AudioSource and AudioClip: nothing is heard; the clip, volume
// and settings are kept; Play, Stop and PlayOneShot do nothing.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }
		public float spatialBlend { get; set; }

		public void Play()
		{
		}

		public void Stop()
		{
		}

		public void PlayOneShot(AudioClip clip)
		{
		}
	}

	public class AudioClip : Object
	{
	}
}
