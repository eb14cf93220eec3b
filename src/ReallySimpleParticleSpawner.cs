/*
 * Starts a coroutine that spawns the prefab from a named pool at this transform right away and
 * then again every spawnInterval seconds.
 */
using UnityEngine;
using System.Collections;

public class ReallySimpleParticleSpawner : MonoBehaviour {
    public string poolName;
    public ParticleSystem prefab;
    public float spawnInterval = 1.0f;
    
    // Use this for initialization
    void Start () {
        StartCoroutine(ParticleSpawner());
    }

    IEnumerator ParticleSpawner()
    {
        // The loop runs for the whole life of the coroutine, which ends only when it is stopped or
        // the object is disabled.
        while (true)
        {
            PoolManager.Pools[poolName].Spawn(prefab, transform.position, transform.rotation);
            yield return new WaitForSeconds(spawnInterval);
        }
    }
}
