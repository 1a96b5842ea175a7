/*
 * Builds a queue of inactive copies of each configured prefab per tag in Start, then hands them
 * out in rotation. Each spawn dequeues the oldest object, activates and places it, and puts it
 * back at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    [System.Serializable]
    public class Pool
    {
        public string tag;
        public GameObject prefab;
        public int size;
    }

    private static ObjectPool instance;
    [SerializeField] List<Pool> pools;
    Dictionary<string, Queue<GameObject>> poolDictionary;

    private void Awake()
    {
        instance = this;
    }

    public static ObjectPool Instance()
    {
        return instance;
    }

    void Start()
    {
        poolDictionary = new Dictionary<string, Queue<GameObject>>();
        foreach (var pool in pools)
        {
            Queue<GameObject> objectPool = new Queue<GameObject>();
            for (int i = 0; i < pool.size; i++)
            {
                GameObject obj = Instantiate(pool.prefab);
                obj.SetActive(false);
                objectPool.Enqueue(obj);
            }

            // A repeated tag makes Dictionary.Add throw, and SpawnFromPool needs Start to have
            // built the dictionary first.
            poolDictionary.Add(pool.tag, objectPool);
        }
    }

    public GameObject SpawnFromPool(string tag, Vector3 postion, Quaternion rotation)
    {
        if (!poolDictionary.ContainsKey(tag))
        {
            return null;
        }

        GameObject obj = poolDictionary[tag].Dequeue();
        obj.SetActive(true);
        obj.transform.position = postion;
        obj.transform.rotation = rotation;

        // Re-enqueueing recycles objects even while they are still active: with size 3, the fourth
        // spawn moves the first object. A size of 0 leaves the queue empty, and Dequeue then
        // throws.
        poolDictionary[tag].Enqueue(obj);
        return obj;
    }
}
