/*
 * Each instance's Awake adds one to the game manager's built count at tower index 5. The manager
 * is looked up once and shared through a static field.
 */
using UnityEngine;

public class SmashedPig : MonoBehaviour
{
	private const int SmashedPigTowerIndex = 5;

	private static GameManager gameManager;

	public SmashedPig()
	{
	}

	private void Awake()
	{
		if (!gameManager)
		{
			GameObject gameObject = GameObject.Find("GameManager");
			SmashedPig.gameManager = gameObject.GetComponent<GameManager>();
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
