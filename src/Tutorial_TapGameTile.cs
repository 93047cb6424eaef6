/*
 * Lets a tutorial element stand in for a game tile: a tap here is forwarded to the tile at (tileX,
 * tileY) as OnRelease, as if that tile had been released.
 */
using UnityEngine;
using SimpleJSON;

public class Tutorial_TapGameTile : MonoBehaviour
{
	public int tileX;
	public int tileY;
	
	private GameManager gameManager;
	
	// Use this for initialization
	void Start()
	{
		if (!gameManager)
		{
			GameObject gameManagerObj = GameObject.Find("GameManager");
			gameManager = gameManagerObj.GetComponent<GameManager>();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnTap()
	{
		GameTile gtComp = gameManager.GetGameTile(tileX, tileY);
		gtComp.SendMessage("OnRelease");
	}
}
