/*
 * Keeps one static instance per component type T. Awake makes the newest T the instance and
 * destroys the GameObject of any earlier one. Instance finds an existing T or creates one on
 * demand. OnDestroy clears the reference only when its own object is the current instance, and
 * DestroyInstance removes the current one on purpose.
 */
using UnityEngine;

namespace BubbleGo
{
    /// <summary>
    /// MonoBehaviour单例
    /// 1. 继承MonoBehiavour
    /// 2. Awake方法中进行赋值
    /// 3. 若非静态初始化，游戏开始时需要进行初始化调用
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T: Component
    {
        private static T instance;
        /// <summary>
        /// Awake方法中进行赋值初始化
        /// </summary>
        protected void Awake()
        {
            var target = instance;
            // The last object to wake wins: an older instance on another GameObject is destroyed
            // along with every other component on that object.
            instance = gameObject.GetComponent<T>();
            if (target != null && target.gameObject != gameObject)
            {
                Destroy(target.gameObject);
            }
        }



        public void Setup()
        {
        }

        /// <summary>
        /// 销毁单例
        /// </summary>
        public static void DestroyInstance()
        {
            if (instance != null)
            {
                Destroy(instance.gameObject);
            }

            instance = null;
        }

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    // FindObjectOfType only finds active objects, so an inactive T in the scene
                    // leads to a new one being created.
                    instance = (T)FindObjectOfType(typeof(T));
                    if (instance == null)
                    {
                        GameObject cellAngle = new GameObject(typeof(T).Name);
                        instance = cellAngle.AddComponent<T>();
                        // Only auto-created instances survive scene loads; instances placed in a
                        // scene are not marked this way.
                        DontDestroyOnLoad(cellAngle);
                    }
                }
                return instance;
            }
        }


        public static bool IsValidate
        {
            get { return instance != null; }
        }

        protected void OnDestroy()
        {
            // When a replaced duplicate is destroyed, this check keeps the newer instance from
            // being cleared.
            if (instance != null && instance.gameObject == gameObject)
                instance = null;
        }
    }
}
