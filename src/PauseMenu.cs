using UnityEngine;

public class PauseMenu : MonoBehaviour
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

	void QuitGame()
	{
		gameManager.QuitGame();
	}

	void ClosePauseMenu()
	{
		gameManager.ClosePauseMenu();
	}

	void OpenRestartConfirmationDialog()
	{
		gameManager.OpenRestartConfirmationDialog();
	}
}
