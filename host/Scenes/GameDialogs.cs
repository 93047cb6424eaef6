// The game common scene's dialogs that send to the game manager, bound once the game scene is built.
using UnityEngine;

public static partial class Scenes
{
	static void GameDialogs(GameObject gmObj)
	{
		GameObject common = GameObject.Find("_GameCommonManager");
		if (!common) return;
		Button("QuitButton", common.GetComponent<GameCommonManager>().newsPanelObj, gmObj, "QuitFromNews");
	}
}
