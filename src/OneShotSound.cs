/*
 * Plays its AudioSource once when Play is called and destroys its own object once playback stops.
 * Before that it broadcasts the registered message, with this component as the argument, to the
 * registered object and its children.
 */
using UnityEngine;

public class OneShotSound : MonoBehaviour 
{
	private bool startedPlaying;

	
	GameObject m_objectToNotifyWhenDone = null;
	string m_functionToCallWhenDone = null;
	
	// Use this for initialization
	void Awake () 
	{
		startedPlaying = false;
		
		m_objectToNotifyWhenDone = null;
		m_functionToCallWhenDone = null;
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{	
		// startedPlaying keeps the object alive until Play; after Stop, the object is destroyed on
		// the next Update.
		if(startedPlaying && !audio.isPlaying)
		{
			if ( m_objectToNotifyWhenDone != null && m_functionToCallWhenDone != null )
			{
				m_objectToNotifyWhenDone.BroadcastMessage ( m_functionToCallWhenDone, this );
			}
			
			Object.DestroyObject (gameObject);
		}
	}
	
	public void Play()
	{
		audio.Play();
		startedPlaying = true;
	}
	
	public void Stop()
	{
		audio.Stop();
	}
	
	public void RegisterForSoundEndedCallback ( GameObject objectToNotifyWhenDone, string functionToCallWhenDone )
	{
		m_objectToNotifyWhenDone = objectToNotifyWhenDone;
		m_functionToCallWhenDone = functionToCallWhenDone;
	}
}
