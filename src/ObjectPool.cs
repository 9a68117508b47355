/*
 * Builds a pool of inactive copies from itemsToPool at Start and hands out an inactive pooled
 * object by tag. SharedInstance is set in Awake, before Start fills the pool.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class ObjectPoolItem
{
    public int amountToPool;
    public GameObject objectToPool;
}

public class ObjectPool : MonoBehaviour
{

    public static ObjectPool SharedInstance;
    public List<ObjectPoolItem> itemsToPool;
    public List<GameObject> pooledObjects;

    void Awake()
    {
        SharedInstance = this;
    }

    void Start()
    {
        pooledObjects = new List<GameObject>();

        foreach (ObjectPoolItem item in itemsToPool)
        {
            for (int i = 0; i < item.amountToPool; i++)
            {
            	GameObject obj = Instantiate(item.objectToPool);
                obj.SetActive(false);
                pooledObjects.Add(obj);
            }
        }
    }

    public GameObject GetPooledObject(string tag)
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            // Returns a match without activating it, so the caller must activate it or the same
            // object comes back on the next call. Returns null when every pooled object with the
            // tag is active.
            if (!pooledObjects[i].activeInHierarchy && pooledObjects[i].tag == tag)
            {
            	return pooledObjects[i];
            }
        }
        return null;
    }

}
