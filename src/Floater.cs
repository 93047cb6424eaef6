/*
 * Pooled text ("+25", "FULL") that rises from where it was placed. PoolPostInit starts the rise;
 * after riseSeconds it goes back to its pool.
 */
using UnityEngine;

public class Floater : MonoBehaviour
{
	public tk2dTextMesh myText;
	public float riseSpeed = 0.3f;
	public float riseSeconds = 1.0f;

	private GameObjectPool myPool;
	private float timeLeft;

	void PoolGet(GameObjectPool owningPool)
	{
		myPool = owningPool;
	}

	void PoolPostInit()
	{
		timeLeft = riseSeconds;
	}

	void Update()
	{
		transform.Translate(0.0f, riseSpeed * Time.deltaTime, 0.0f);
		timeLeft -= Time.deltaTime;
		if(timeLeft <= 0)
		{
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
}
