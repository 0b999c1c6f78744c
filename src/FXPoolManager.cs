using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of effect instances by id, kept under this object while they are not in use.
/// </summary>
public class FXPoolManager : MonoBehaviour
{
    private readonly Dictionary<string, Stack<GameObject>> _pools = new Dictionary<string, Stack<GameObject>>();
    private readonly Dictionary<GameObject, string> _poolIds = new Dictionary<GameObject, string>();

    public static FXPoolManager Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// An active instance of the prefab: one released to that pool, or else a new one.
    /// </summary>
    public GameObject Get(GameObject prefab, string poolId)
    {
        Stack<GameObject> pool;
        if (!_pools.TryGetValue(poolId, out pool))
        {
            pool = new Stack<GameObject>();
            _pools[poolId] = pool;
        }
        GameObject instance = pool.Count > 0 ? pool.Pop() : Instantiate(prefab);
        _poolIds[instance] = poolId;
        instance.SetActive(true);
        return instance;
    }

    /// <summary>
    /// Takes the instance back into its pool, inactive, under this object.
    /// </summary>
    public void Release(GameObject instance)
    {
        instance.SetActive(false);
        instance.transform.SetParent(transform, false);
        _pools[_poolIds[instance]].Push(instance);
    }
}
