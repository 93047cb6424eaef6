/*
 * Empty component with no behaviour in its Start or Update.
 */
using UnityEngine;

public class MenuBar : MonoBehaviour {
	void Start () {
	}
	
	void Update () {
	}
}
