/*
 * Applies maximum slow to any Creep in its trigger, on entry and again on every physics step while
 * the Creep stays inside.
 */
using UnityEngine;

public class GiantSpider : MonoBehaviour
{
	private void Start()
	{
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
			creep.SetMaxSlow();
		}
	}
}
