/*
 * On activation, sets Oil as the game manager's active power tower type and tells every game tile
 * to show its oil sprite. The manager and tile group references are static. The first instance's
 * Awake looks them up and all instances share them.
 */
using UnityEngine;

public class OilTower : MonoBehaviour
{
	private static GameObject gameTilesGroup;

	private static GameManager gameManager;

	private void Awake()
	{
		if (!gameManager)
		{
			OilTower.gameManager = GameObject.Find("_Managers/GameManager").GetComponent<GameManager>();
		}
		if (!gameTilesGroup)
		{
			OilTower.gameTilesGroup = GameObject.Find("_Managers/GameManager/GameTilesGroup");
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnActivate()
	{
		OilTower.gameManager.activePowerTowerType = TowerType.Oil;
		// DontRequireReceiver lets tiles without ShowOilSprite ignore the message.
		gameTilesGroup.BroadcastMessage("ShowOilSprite", SendMessageOptions.DontRequireReceiver);
	}
}
