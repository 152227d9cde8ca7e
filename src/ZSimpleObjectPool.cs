/*
 * Reuses instances of one prefab. GetObject pops a parked instance, or instantiates a new one
 * tagged with a PooledObject that points back at this pool. ReturnObject deactivates the instance
 * and parks it under the parent given to the constructor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ZSimpleObjectPool{
	public GameObject prefab;
	private Transform m_Parent;
	private Stack<GameObject> inactiveInstances = new Stack<GameObject>();
	public ZSimpleObjectPool (Transform parent, GameObject thePrefab) {
		m_Parent = parent;
		prefab = thePrefab;
	}
	
	public GameObject GetObject() {
		GameObject spawnedGameObject;
		
		if(inactiveInstances.Count > 0) {
			spawnedGameObject = inactiveInstances.Pop();
		}
		else {
            spawnedGameObject = GameObject.Instantiate(prefab) as GameObject;
            PooledObject pooledObject = spawnedGameObject.AddComponent<PooledObject>();
            pooledObject.pool = this;
        }
        // Detached from the pool parent on every handout, so callers get it at the scene root.
        spawnedGameObject.transform.SetParent(null);
        spawnedGameObject.SetActive(true);
        return spawnedGameObject;
	}

	public void ReturnObject(GameObject toReturn) {
        if (toReturn == null) return;
        PooledObject pooledObject = toReturn.GetComponent<PooledObject>();

        // Objects spawned by another pool, or never pooled, are destroyed instead of parked.
        if (pooledObject != null && pooledObject.pool == this) {
        	toReturn.transform.SetParent(m_Parent);
            toReturn.SetActive(false);
            inactiveInstances.Push(toReturn);
        }
        else {
        	Debug.LogWarning(toReturn.name + " was returned to a pool it wasn't spawned from! Destroying.");
            Object.Destroy(toReturn);
        }
	}
}
