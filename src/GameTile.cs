using UnityEngine;

public class GameTile : MonoBehaviour
{
	public enum Direction
	{
		eInvalid = -1,
		eUp = 0,
		eDown,
		eLeft,
		eRight,
		eWest = eLeft,
	};

	// The level-select preview draws a 12x8 map; each preview tile is Z_SCALE world units wide.
	public const int PREVIEW_TILECOUNT_WIDTH = 12;
	public const int PREVIEW_TILECOUNT_HEIGHT = 8;
	public const float Z_SCALE = 0.125f;
}
