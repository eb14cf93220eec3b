// Stand-in for the PoolManager plug-in: pools are looked up by name, a SpawnPool registers itself by
// its poolName when it wakes, and Spawn instantiates the prefab (no pooling of despawned instances).
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager {
    public static Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
}

public class SpawnPool : MonoBehaviour {
    public string poolName;

    void Awake () {
        PoolManager.Pools[poolName] = this;
    }

    public ParticleSystem Spawn (ParticleSystem prefab, Vector3 position, Quaternion rotation) {
        return (ParticleSystem)Instantiate(prefab, position, rotation);
    }
}
