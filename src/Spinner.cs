/*
 * Spins the object about world Z at spinSpeed degrees per second, independent of frame rate.
 */
using UnityEngine;

public class Spinner : MonoBehaviour {

	public float spinSpeed;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate( 0, 0, spinSpeed * Time.deltaTime, Space.World );
	}
}
