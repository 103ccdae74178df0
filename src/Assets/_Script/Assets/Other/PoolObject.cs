/*
 * Thin static wrappers that instantiate a fresh copy of an object and destroy one, optionally
 * after a delay.
 */
using UnityEngine;

public class PoolObject : MonoBehaviour {
    internal static GameObject GetFreeGameObject(GameObject gameObject)
    {
        return Instantiate(gameObject);
    }

    internal static void Delete(GameObject gameObject, float time = 0f)
    {
        Destroy(gameObject, time);
    }
}
