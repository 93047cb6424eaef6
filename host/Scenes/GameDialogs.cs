// The game common scene's dialogs that send to the game manager, bound once the game scene is built.
using UnityEngine;

public static partial class Scenes
{
	static void GameDialogs(GameObject gmObj)
	{
		GameObject common = GameObject.Find("_GameCommonManager");
		if (!common) return;
		int slot = nextSlot;
		nextSlot = 134;	// the last screen slot, so the game scene's buttons keep theirs
		Button("QuitButton", common.GetComponent<GameCommonManager>().newsPanelObj, gmObj, "QuitFromNews");
		nextSlot = slot;
	}
}
