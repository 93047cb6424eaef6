/*
 * Hands out instances of one prefab and takes them back. Get reuses an instance that was Put back,
 * or makes a new one; either way it is active and is sent PoolGet with this pool. Put deactivates
 * the instance and keeps it under the pool until the next Get.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPool : MonoBehaviour
{
	public GameObject prefab;

	private Stack<GameObject> freeObjects = new Stack<GameObject>();

	public GameObject Get()
	{
		GameObject instance = null;
		while (instance == null && freeObjects.Count > 0)
		{
			instance = freeObjects.Pop();
		}

		if (instance == null)
		{
			instance = (GameObject)Instantiate(prefab);
		}

		instance.transform.parent = null;
		instance.SetActive(true);
		instance.SendMessage("PoolGet", this, SendMessageOptions.DontRequireReceiver);
		return instance;
	}

	public void Put(GameObject instance)
	{
		instance.SetActive(false);
		instance.transform.parent = transform;
		freeObjects.Push(instance);
	}
}
