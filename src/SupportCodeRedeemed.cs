using UnityEngine;

public class SupportCodeRedeemed : MonoBehaviour
{	
	public tk2dTextMesh rewardText;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void Close()
	{
		this.gameObject.SetActive(false);
	}
}
