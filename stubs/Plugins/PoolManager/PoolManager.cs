// Stand-in for the PoolManager library (as BubbleGo.PathologicalGames): a SpawnPool registers
// itself under its poolName; Spawn reuses a despawned copy of the named prefab or makes one, and
// Despawn puts a copy away inactive.
using System.Collections.Generic;
using UnityEngine;

namespace BubbleGo.PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "Pool";
        public List<Transform> prefabs = new List<Transform>();

        readonly List<Transform> spawned = new List<Transform>();
        readonly List<Transform> despawned = new List<Transform>();

        void Awake() { PoolManager.Pools[poolName] = this; }

        void OnDestroy() { if (PoolManager.Pools.TryGetValue(poolName, out var p) && p == this) PoolManager.Pools.Remove(poolName); }

        public Transform Spawn(string prefabName)
        {
            Transform t = despawned.Find(x => x != null && x.name == prefabName);
            if (t != null) despawned.Remove(t);
            else
            {
                Transform prefab = prefabs.Find(x => x != null && x.name == prefabName);
                if (prefab == null) return null;
                t = Instantiate(prefab, transform);
                t.name = prefabName;
            }
            spawned.Add(t);
            t.gameObject.SetActive(true);
            return t;
        }

        public void Despawn(Transform t)
        {
            if (!spawned.Remove(t)) return;
            t.gameObject.SetActive(false);
            despawned.Add(t);
        }
    }
}
