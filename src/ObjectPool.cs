using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Keeps three lists of inactive objects under one container. Both getters return null when the
/// list asked for is empty.
/// </summary>
public class ObjectPool : MonoBehaviour {

    #region Instance
    /// <summary>
    /// The last ObjectPool to run Awake becomes the instance.
    /// </summary>
    public static ObjectPool instance;
    #endregion
    #region Prefabs & Pool
    public GameObject ObjectToPool, ObjectToPool2, ObjectToPool3;
    List<GameObject> pool, pool_2, pool_3;
    GameObject container;
    #endregion
    #region Counters
    /// <summary>
    /// These sizes and the prefab fields are never used to fill the pools; they only hold objects
    /// given back through AddToPool.
    /// </summary>
    public int PoolSize = 200, PoolSize_2 = 100, PoolSize_3 = 50;
    int defaultPoolSize = 200;
    #endregion
    void Awake() {
        instance = this;
        container = new GameObject("Container");
        pool = new List<GameObject>();
        pool_2 = new List<GameObject>();
        pool_3 = new List<GameObject>();
    }
    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    #region Object pool functions
    /// <summary>
    /// Zwraca element z tabeli 1 parametrami
    /// </summary>
    /// <returns>GameObject</returns>
    public GameObject GetFromPool() {
        if (pool.Count == 0) {
            return null;
        }
        // Takes from the front of the list, so objects are handed out in the order they were
        // returned.
        GameObject o = pool[0];
        pool.RemoveAt(0);
        // Detached from the container and activated with all children before the caller gets it.
        o.transform.parent = null;
        o.SetActiveRecursively(true);
        return o;
    }
    /// <summary>
    /// Zwraca element z tabeli 2 parametrami
    /// </summary>
    /// <param name="poolNum"></param>
    /// <returns></returns>
    public GameObject GetFromPool(int poolNum) {
        // Returns null for a pool number outside 1 to 3, or for an empty pool.
        if (poolNum <= 0 || poolNum > 3) {
            return null;
        }
        if (poolNum == 1 && pool.Count == 0 || poolNum == 2 && pool_2.Count == 0 || poolNum == 3 && pool_3.Count == 0) {
            return null;
        }
        GameObject o;
        if (poolNum == 1) {
            o = pool[0];
            pool.RemoveAt(0);
        }
        else if (poolNum == 2) {
            o = pool_2[0];
            pool_2.RemoveAt(0);
        }
        else {
            o = pool_3[0];
            pool_3.RemoveAt(0);
        }
        o.transform.parent = null;
        o.SetActiveRecursively(true);
        return o;
    }
    /// <summary>
    /// Dodaje element do tabeli 1 parametr
    /// </summary>
    /// <param name="o">dodawany element</param>
    public void AddToPool(GameObject o) {
        // Parented under the container and deactivated, so pooled objects stay inactive until
        // taken out again.
        o.transform.parent = container.transform;
        o.SetActiveRecursively(false);
        pool.Add(o);
    }

    public void AddToPool(GameObject o, int poolNum) {
        // A pool number outside 1 to 3 is ignored, and that object is left as it was.
        if (poolNum <= 0 || poolNum > 3) {
            return;
        }
        o.transform.parent = container.transform;
        o.SetActiveRecursively(false);
        if (poolNum == 1) {
            pool.Add(o);
        }
        else if (poolNum == 2) {
            pool_2.Add(o);
        }
        else if (poolNum == 3) {
            pool_3.Add(o);
        }
    }
    #endregion
}
