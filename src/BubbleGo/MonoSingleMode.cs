/*
 * Generic base class that gives one lazily found or created component of type T through mInstance.
 */
using UnityEngine;

namespace BubbleGo
{
    public class MonoSingleMode<T> : MonoBehaviour where T : Component
    {
        private static T instance;
        public static T mInstance
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed component as null, so a
                // destroyed instance is looked up again. When no T exists in the scene, a new
                // GameObject named after T is created and kept across scene loads; an instance
                // found in the scene is not marked that way.
                if (instance == null)
                {
                    instance = (T)FindObjectOfType(typeof(T));
                    if (instance == null)
                    {
                        GameObject obj = new GameObject(typeof(T).Name);
                        instance = obj.AddComponent<T>();
                        DontDestroyOnLoad(obj);
                    }
                }

                return instance;
            }
        }

        private void Awake()
        {

        }

        private void Start()
        {

        }

        private void Update()
        {

        }
    }
}
