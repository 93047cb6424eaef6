/*
 * Remembers the pool that handed it out and puts itself back when sent EverybodyBackInThePool.
 */
using UnityEngine;

public class SimplePoolObject : MonoBehaviour
{
	public GameObjectPool myPool;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void PoolGet(GameObjectPool owningPool)
	{
		myPool = owningPool;
	}
	
	void EverybodyBackInThePool()
	{
		// myPool is set only by PoolGet.
		myPool.Put(this.gameObject);
	}
}
