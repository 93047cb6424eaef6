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
			int i = System.Math.Max(0, Mathf.Min(gameManager.mapW - 1, (int)System.Math.Round((creep.transform.position.x - origin.x) / cellWH)));
			int j = System.Math.Max(0, Mathf.Min(gameManager.mapH - 1, (int)System.Math.Round((creep.transform.position.y - origin.y) / cellWH)));
			creep.transform.parent = gameManager.creepsGroup.transform;
			creep.transform.position = gameManager.GetGameTilePos(i, j);
			creep.SetParentTile(i, j);
			creep.isRidingTornado = false;
		}
		Destroy(gameObject);
	}
}
