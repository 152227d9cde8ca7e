using UnityEngine;

/// <summary>
/// Ties an instance to the ZSimpleObjectPool that made it.
/// </summary>
public class PooledObject : MonoBehaviour
{
    public ZSimpleObjectPool pool;
}
