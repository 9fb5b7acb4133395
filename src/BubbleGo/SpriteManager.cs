/*
 * Maps sprite keys to sprites in a static table that Init fills from the paired keys and sprites
 * arrays, and returns sprites by key or all at once.
 */
using System.Collections;
using UnityEngine;

namespace BubbleGo
{
    public class SpriteManager : MonoBehaviour
    {
        public static SpriteManager Instance;

        public const string FileName = "SpriteList";

        public const string Filter = "jpg|png";

        public Sprite[] sprites;

        public string[] keys;

        private static Hashtable Sprites = new Hashtable();

        private void Awake()
        {
            Instance = this;
        }

        public void Init()
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                Sprites[keys[i]] = sprites[i];
            }
        }

        public static Sprite[] GetAll()
        {
            // Order follows Hashtable enumeration, which is not guaranteed to match the keys
            // array.
            Sprite[] array = new Sprite[Sprites.Count];
            int num = 0;
            foreach (object value in Sprites.Values)
            {
                array[num++] = (Sprite)value;
            }
            return array;
        }

        public static Sprite Load(string key)
        {
            // No suffix is added here, unlike PrefabManager.New, and an unknown key yields null.
            return (Sprite)Sprites[key];
        }
    }
}
