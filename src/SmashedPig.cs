/*
 * Each instance's Awake adds one to the game manager's built count at the piggy bank's tower
 * index. The manager is looked up once and shared through a static field.
 */
using UnityEngine;

public class SmashedPig : MonoBehaviour
{
	private const int SmashedPigTowerIndex = (int)TowerType.PiggyBank;

	private static GameManager gameManager;

	private void Awake()
	{
		if (!gameManager)
		{
			SmashedPig.gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		}
		SmashedPig.gameManager.numTowersBuilt[SmashedPigTowerIndex]++;
	}
	
	private void Start()
	{
	}
	
	private void Update()
	{
	}
}
