// Stand-ins for the engine's audio: AudioClip (name, length), AudioSource (play state that lasts the
// clip's length), AudioHighPassFilter, and Renderer/MeshRenderer. No sound is made.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float volume = 1f;
		public float pitch = 1f;
		float endTime = -1f;

		public bool isPlaying { get { return endTime >= 0f && (loop || Time.realtimeSinceStartup < endTime); } }

		public void Play()
		{
			if (clip != null) endTime = Time.realtimeSinceStartup + clip.length;
		}
		public void Stop() { endTime = -1f; }
		public void PlayOneShot(AudioClip shot) { PlayOneShot(shot, 1f); }
		public void PlayOneShot(AudioClip shot, float volumeScale) { }
	}

	public class AudioHighPassFilter : Behaviour
	{
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer
	{
	}
}
