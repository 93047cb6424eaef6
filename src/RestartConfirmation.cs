using UnityEngine;

public class RestartConfirmation : MonoBehaviour
{	
	GameManager gameManager;

	// Use this for initialization
	void Start ()
	{
		if ( !gameManager )
		{
			GameObject go;
			go = GameObject.Find( "GameManager" );
			gameManager = go.GetComponent<GameManager>();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void RestartLevel()
	{
		gameManager.RestartLevel();
	}

	void BackToPauseMenu()
	{
		gameManager.BackToPauseMenu();
	}
}
