// Builder of the level editor: the game scene with the editor flag, a button that opens the editor
// dialog, and in the dialog a button for each of GameManager's Editor* handlers and ToggleShowPathDebug.
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static void Editor()
	{
		GameScene();
		GameObject gmObj = GameObject.Find("_Managers/GameManager");
		var gm = gmObj.GetComponent<GameManager>();
		gm.thisIsTheEditorLevel = true;
		gm.openPath = new CreepsOpenPath[0];	// the inspector keeps an empty list
		Button("EditorButton", gm.playButton.transform.parent.gameObject, gmObj, "ToggleEditorDialog");
		foreach (MethodInfo m in typeof(GameManager).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic))
			if (m.Name.StartsWith("Editor") || m.Name == "ToggleShowPathDebug") Button(m.Name, gm.editorDialog, gmObj, m.Name);
	}
}
