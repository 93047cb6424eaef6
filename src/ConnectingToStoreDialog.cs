/*
 * The "connecting to the store" dialog. StartTimer gives the store secondsToWait to answer; the level
 * select hides the dialog when it does. If the dialog is still up when the time runs out, it gives up
 * and shows failedDialog instead.
 */
using UnityEngine;

public class ConnectingToStoreDialog : MonoBehaviour
{
	public float secondsToWait = 15.0f;
	public GameObject failedDialog;

	private float secondsLeft;

	void StartTimer()
	{
		secondsLeft = secondsToWait;
	}

	void Update()
	{
		secondsLeft -= Time.deltaTime;
		if(secondsLeft <= 0.0f)
		{
			gameObject.SetActive(false);
			failedDialog.SetActive(true);
		}
	}
}
