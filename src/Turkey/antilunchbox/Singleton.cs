/*
 * Generic base for MonoBehaviour singletons, where the derived class passes itself as T. The
 * mInstance getter searches for existing objects of T. With none, it creates a GameObject named
 * after T with the component and keeps it across scene loads. With one, it adopts it and renames
 * its GameObject. With several, it logs an error, destroys them all and creates a fresh one.
 */
using UnityEngine;

namespace Turkey.antilunchbox
{
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        private static T _mInstance;
        protected static Singleton<T> mInstance
        {
            get
            {
                if (_mInstance == null)
                {
                    var objects = FindObjectsOfType(typeof(T)) as T[];
                    if (objects.Length == 0)
                    {
                        GameObject go = new GameObject(typeof(T).Name, typeof(T));
                        _mInstance = go.GetComponent<T>();
                        DontDestroyOnLoad(go);
                    }
                    else
                    {
                        if (objects.Length == 1)
                        {
                            _mInstance = objects[0];
                            _mInstance.gameObject.name = typeof(T).Name;
                        }
                        else
                        {
                            Debug.LogError("You have more than one " + typeof(T).Name +
                                           " in the scene. You only need 1, it's a singleton!");
                            for (var i = 0; i < objects.Length; i++) { Destroy(objects[i].gameObject); }
                            GameObject go = new GameObject(typeof(T).Name, typeof(T));
                            _mInstance = go.GetComponent<T>();
                            DontDestroyOnLoad(go);
                        }
                    }
                }
                return _mInstance;
            }
            // The setter casts with as, so a value that is not a T clears the instance.
            set { _mInstance = value as T; }
        }
    }
}
