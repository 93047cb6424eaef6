/*
 * Wrapper over the required AudioSource: Play sets the volume and starts only when nothing is
 * playing, Stop acts only while playing, and an optional high-pass filter starts disabled.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class SoundBehavior : MonoBehaviour
{
    private AudioHighPassFilter hpFilter;

	void Awake()
	{
	    hpFilter = GetComponent<AudioHighPassFilter>();
	    // A missing filter is allowed; EnableHPFilter then does nothing.
	    if (hpFilter)
	        hpFilter.enabled = false;
	}
	
	void Start ()
	{
	}
	
	void Update ()
	{
	}

	public bool IsPlaying()
    {
        return audio.isPlaying;
	}
	
	public void Play(float volume = 1.0f)
	{
	    if (!IsPlaying())
        {	
		    audio.volume = volume;
	        audio.Play();
        }
	}
	
	public void Stop()
	{
        if (IsPlaying())
	    {
	        audio.Stop();
	    }
	}
	
	public void EnableHPFilter(bool bEnable)
	{
	    if (hpFilter)
	        hpFilter.enabled = bEnable;
	}
}
