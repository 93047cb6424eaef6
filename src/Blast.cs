/*
 * A component whose Start and Update are empty, so it adds no behaviour at runtime.
 */
using UnityEngine;

public class Blast : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
