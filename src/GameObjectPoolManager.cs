/*
 * Keeps one GameObjectPool per prefab, made on first use as a child of this object, so callers can
 * ask for any prefab by reference.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPoolManager : MonoBehaviour
{
	private Dictionary<GameObject, GameObjectPool> pools = new Dictionary<GameObject, GameObjectPool>();

	public GameObject PoolGet(GameObject prefab)
	{
		GameObjectPool pool;
		if (!pools.TryGetValue(prefab, out pool) || pool == null)
		{
			GameObject poolObject = new GameObject(prefab.name + " Pool");
			poolObject.transform.parent = transform;
			pool = poolObject.AddComponent<GameObjectPool>();
			pool.prefab = prefab;
			pools[prefab] = pool;
		}
		return pool.Get();
	}
}
