/*
 * Plays its looping sound only when sound effects are enabled. It applies UFO damage to every
 * Creep in its trigger on entry and on each physics step the Creep remains inside.
 */
using UnityEngine;

public class GiantUFO : MonoBehaviour
{
	public AudioSource mySoundLoop;

	private void Start()
	{
		if (SoundManager.IsSFXEnabled())
		{
			this.mySoundLoop.Play();
		}
	}
	
	private void Update()
	{
	}
	
	private void OnTriggerStay(Collider other)
	{
		this.OnTriggerEnter(other);
	}
	
	private void OnTriggerEnter(Collider other)
	{
		Creep creep = other.GetComponent<Creep>();
		if (creep)
		{
			creep.ApplyUFODamage();
		}
	}
}
