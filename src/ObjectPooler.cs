/*
 * Keeps a growing pool of inactive copies of pooledObject under objectParent. Awake fills it with
 * pooledAmount copies, and GetPooledObject returns the first copy that is not active in the
 * hierarchy.
 */
using System.Collections.Generic;

using UnityEngine;

public class ObjectPooler : MonoBehaviour {

	public GameObject pooledObject;
	public Transform objectParent;
	public List<GameObject> pooledObjects;
	public int pooledAmount = 1;

	// Use this for initialization
	void Awake () {
		pooledObjects = new List<GameObject>();
		for (int i = 0; i < pooledAmount; i++)
		{
			GameObject obj = Instantiate(pooledObject, objectParent);
			obj.SetActive(false);
			pooledObjects.Add(obj);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public GameObject GetPooledObject()
	{
		for (int i = 0; i < pooledObjects.Count; i++)
		{
			// A copy counts as free until the caller activates it, so two calls with no activation
			// in between return the same object.
			if (!pooledObjects[i].activeInHierarchy)
			{
				return pooledObjects[i];
			}
		}

		GameObject obj = Instantiate(pooledObject, objectParent);
		obj.SetActive(false);
		pooledObjects.Add(obj);
		return obj;


	}
}
