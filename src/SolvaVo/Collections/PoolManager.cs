using System.Collections.Generic;
using UnityEngine;

namespace SolvaVo.Collections
{
    /// <summary>
    /// One ObjectPool per prefab. A spawned object remembers its pool, so releasing it needs only
    /// the object.
    /// </summary>
    public static class PoolManager
    {
        private static Dictionary<GameObject, ObjectPool<GameObject>> prefabPools_ = new Dictionary<GameObject, ObjectPool<GameObject>>();
        private static Dictionary<GameObject, ObjectPool<GameObject>> spawnedPools_ = new Dictionary<GameObject, ObjectPool<GameObject>>();

        /// <summary>
        /// An active instance of the prefab: an idle one from its pool, else a new copy. Null for no
        /// prefab.
        /// </summary>
        public static GameObject SpawnObject(GameObject prefab)
        {
            if (prefab == null) return null;

            ObjectPool<GameObject> pool;
            if (!prefabPools_.TryGetValue(prefab, out pool)) {
                pool = new ObjectPool<GameObject>(() => Object.Instantiate(prefab), 0);
                prefabPools_.Add(prefab, pool);
            }

            GameObject clone = pool.GetItem();
            spawnedPools_.Add(clone, pool);
            clone.SetActive(true);
            return clone;
        }

        /// <summary>
        /// Deactivates the object and returns it to its prefab's pool.
        /// </summary>
        public static void ReleaseObject(GameObject clone)
        {
            ObjectPool<GameObject> pool;
            if (!spawnedPools_.TryGetValue(clone, out pool)) {
                MassUtils.Log("PoolManager: no pool holds " + clone.name);
                return;
            }

            clone.SetActive(false);
            spawnedPools_.Remove(clone);
            pool.ReleaseItem(clone);
        }
    }
}
