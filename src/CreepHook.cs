/*
 * Carries one creep under a whirlwind. OnDropPassengers (the super tower's time is up) sets the
 * creep down on the tile beneath it, back among the walking creeps.
 */
using UnityEngine;

public class CreepHook : MonoBehaviour
{
	void OnDropPassengers()
	{
		GameManager gameManager = GameObject.Find("_Managers/GameManager").GetComponent<GameManager>();
		Vector3 origin = gameManager.GetGameTilePos(0, 0);
		float cellWH = gameManager.gameTileWH * gameManager.tileScale;
		foreach(Creep creep in GetComponentsInChildren<Creep>())
		{
			int i = Mathf.Clamp(Mathf.RoundToInt((creep.transform.position.x - origin.x) / cellWH), 0, gameManager.mapW - 1);
			int j = Mathf.Clamp(Mathf.RoundToInt((creep.transform.position.y - origin.y) / cellWH), 0, gameManager.mapH - 1);
			creep.transform.parent = gameManager.creepsGroup.transform;
			creep.transform.position = gameManager.GetGameTilePos(i, j);
			creep.SetParentTile(i, j);
			creep.isRidingTornado = false;
		}
		Destroy(gameObject);
	}
}
