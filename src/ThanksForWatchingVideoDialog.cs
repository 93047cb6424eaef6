using UnityEngine;

public class ThanksForWatchingVideoDialog : MonoBehaviour
{	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void CloseDialog()
	{
		this.gameObject.SetActive(false);
	}
}
