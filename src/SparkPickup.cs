/*
 * A dropped spark (blue) or cookie spark (gold), pooled by the game common manager's pool manager.
 * A tap collects it; with the matching grabber upgrade equipped (BlueSparkGrabber, CookieGrabber)
 * it collects itself after grabDelay. Blue sparks count for the level, gold ones go to the saved
 * cookies, three times over with the CookieTripler. Then it goes back to its pool.
 */
using UnityEngine;

public class SparkPickup : MonoBehaviour
{
	public bool isGold;
	public int value = 1;
	public float grabDelay = 1.0f;

	private GameObjectPool myPool;
	private bool grabbed;
	private float timeLeft;
	private bool collected;

	void PoolGet(GameObjectPool owningPool)
	{
		myPool = owningPool;
	}

	// Comes after the caller placed it; it moves just in front of the map to be tapped.
	void PoolPostInit()
	{
		collected = false;
		transform.Translate(0.0f, 0.0f, -0.5f);
		grabbed = Creeps1FileIO.GetUpgradeEquipped(isGold ? PermUpgradeType.CookieGrabber : PermUpgradeType.BlueSparkGrabber);
		timeLeft = grabDelay;
	}

	void Update()
	{
		if(grabbed)
		{
			timeLeft -= Time2.deltaTime;
			if(timeLeft <= 0)
			{
				Collect();
			}
		}
	}

	void Collect()
	{
		if(collected)
		{
			return;
		}
		collected = true;
		GameManager gameManager = GameObject.Find("_Managers/GameManager").GetComponent<GameManager>();
		if(isGold)
		{
			int count = value * (Creeps1FileIO.GetUpgradeEquipped(PermUpgradeType.CookieTripler) ? 3 : 1);
			gameManager.AddToCookies(count);
			gameManager.AddToCookiesCollected(count);
		}
		else
		{
			gameManager.AddToSparks(value);
			gameManager.AddToSparksCollected(value);
		}
		if(myPool)
		{
			myPool.Put(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
