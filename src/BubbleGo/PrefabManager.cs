/*
 * Maps prefab keys to prefabs in a static table that Init fills from the paired keys and prefabs
 * arrays, then loads or instantiates prefabs by key.
 */
using System.Collections;
using UnityEngine;

namespace BubbleGo
{
    public class PrefabManager : MonoBehaviour
    {
        public static PrefabManager Instance;

        public const string FileName = "PrefabList";

        public const string Filter = "prefab";

        public GameObject[] prefabs;

        public string[] keys;

        private static Hashtable Prefabs = new Hashtable();

        private void Awake()
        {
            Instance = this;
        }

        public void Init()
        {
            for (int i = 0; i < prefabs.Length; i++)
            {
                // keys[i] names prefabs[i], and a repeated key keeps the later prefab.
                Prefabs[keys[i]] = prefabs[i];
            }
        }

        public static GameObject[] GetAll()
        {
            GameObject[] array = new GameObject[Prefabs.Count];
            int num = 0;
            foreach (object value in Prefabs.Values)
            {
                array[num++] = (GameObject)value;
            }
            return array;
        }

        public static GameObject Load(string key)
        {
            return (GameObject)Prefabs[key];
        }

        public static GameObject New(string key)
        {
            // New appends the suffix when it is missing, so New("AnotherBead") looks up
            // "AnotherBead.prefab"; Load adds no suffix and returns null for unknown keys.
            if (!key.Contains(".prefab"))
            {
                key += ".prefab";
            }
            return Object.Instantiate(Load(key));
        }
    }
}
