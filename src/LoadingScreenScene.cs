/*
 * The loading screen between a menu and a game. Both menus set GlobalData._sceneToLoad (the themed
 * game scene) and load this scene; once it is up, it loads the common game scene and then the themed
 * scene additively, as a restart of the level does.
 */
using UnityEngine;

public class LoadingScreenScene : MonoBehaviour
{
	private void Start()
	{
		Time2.timeScale = 1;

		Application.LoadLevel("GameCommonScene");
		Application.LoadLevelAdditive(GlobalData._sceneToLoad);
	}
}
