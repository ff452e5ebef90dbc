using UnityEngine;

namespace SolvaVo.Collections
{
    /// <summary>
    /// The one live T: the one already in the scene, or else a new GameObject named after T with T
    /// added, kept across scenes. T's Awake runs as it is added, and may itself read Instance.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance_;

        public static T Instance {
            get {
                if (instance_ == null) {
                    T[] found = FindObjectsOfType(typeof(T)) as T[];
                    if (found.Length > 0) {
                        instance_ = found[0];
                    } else {
                        GameObject singleton = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(singleton);
                        instance_ = singleton.AddComponent<T>();
                    }
                }
                return instance_;
            }
        }
    }
}
