using UnityEngine;

// Game time: the engine frame time scaled by timeScale, so pausing (timeScale 0) stops the game
// while menus keep running on the engine time.
public static class Time2
{
	public static float timeScale = 1.0f;

	public static float deltaTime
	{
		get { return Time.deltaTime * timeScale; }
	}
}
