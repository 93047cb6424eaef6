// Builder of the loading screen shown between a menu and a game.
using UnityEngine;

public static partial class Scenes
{
	static void Loading()
	{
		GameObject screen = Obj("LoadingScreen");
		Text("Text", screen, "Loading...");
		Add<LoadingScreenScene>(screen);
	}
}
