/*
 * Loads a tab-separated text table from Resources into a jagged array, one row per line and one
 * column per language, and tracks the current language. Changing Type raises ChangeLanguage so
 * LanguageCtrl labels redraw. Init must run before any label is enabled; GameManager calls it in
 * Awake. An editor context-menu command attaches LanguageCtrl components to child Text objects and
 * matches each text to a row ID.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

namespace BecueTogether
{
    public class LanguageManager : MonoBehaviour
    {
        public enum LanguageType
        {
            /// <summary>
            /// The numeric values are column indexes within each row: 0 for English and 1 for
            /// Chinese. Column 0 is also the key that GetTextID matches against.
            /// </summary>
            Chinese = 1,
            English = 0,
        }

        public static LanguageType type;

        public static LanguageType Type
        {
            get { return type; }
            set
            {
                type = value;
                if (ChangeLanguage != null)
                    ChangeLanguage();
            }
        }

        public static int LanguageID
        {
            get { return (int)Type; }
        }

        public static string[][] Array;

        public static Action ChangeLanguage;

        public static void Init()
        {
            LoadTextAsset();
            CheckLanguage();
        }

        private static void LoadTextAsset()
        {
            TextAsset ta = Resources.Load("Barbecue/Language") as TextAsset;
            // One row per line; the two-character sequence \n inside a cell becomes a real line
            // break before the row is split on tabs.
            string[] str = ta.text.Split("\n"[0]);
            Array = new string[str.Length][];

            for (int i = 0; i < str.Length; i++)
                Array[i] = str[i].Replace("\\n", "\n").Split('\t');
        }

        private static void CheckLanguage()
        {
            Type = LanguageType.Chinese;
        }

        /// <summary>
        /// A linear search of column 0 for an exact match; on no match it logs and returns -1,
        /// which makes LanguageCtrl skip that label.
        /// </summary>
        public static int GetTextID(string _str)
        {
            for (int i = 0; i < Array.GetLength(0) - 1; i++)
            {
                if (_str == Array[i][0])
                {
                    return i;
                }
            }
            Debug.Log("本地化索引匹配错误：" + _str);
            return -1;
        }

        [ContextMenu("Check")]
        void AddLanguageCtrl()
        {
            Debug.Log("初始化本地化设置");
            LoadTextAsset();

            foreach (var item in GetComponentsInChildren<Text>(true))
            {
                int tempInt;
                // Skips texts driven by ShowGameData and texts that parse as integers, since those
                // show runtime values rather than fixed strings.
                if (item.gameObject.GetComponent<ShowGameData>() == null && !int.TryParse(item.text, out tempInt))
                {
                    if (item.gameObject.GetComponent<LanguageCtrl>() == null)
                    {
                        item.gameObject.AddComponent<LanguageCtrl>();
                    }
                    var t = item.gameObject.GetComponent<LanguageCtrl>();
                    // The ID is recomputed on every run, so re-running after the table changes
                    // reassigns it; texts with no match get -1.
                    t.ID = GetTextID(t.gameObject.GetComponent<Text>().text);
                }
            }
            Debug.Log("本地化设置结束");
        }
    }
}
