/*
 * Localizes UI text from a tab-separated table in Resources. The table becomes a jagged array of
 * lines split into columns, with column 0 as the key text. Init, which needs
 * DataManager.mGameSettings, loads the table and sets the language only when localization is on.
 * Setting Type fires the static ChangeLanguage event. The instance methods attach or remove a
 * LanguageCtrl on the child Text components and give each one the row index that matches its
 * current text.
 */
using UnityEngine;
using UnityEngine.UI;
namespace SpinJump
{
    public class LanguageManager : MonoBehaviour
    {
        /// <summary>
        /// Writing this field directly skips the ChangeLanguage event; only the Type setter fires
        /// it.
        /// </summary>
        public static LanguageType type;
        /// <summary>
        /// LanguageID casts this enum to int, so the member order here is the ID.
        /// </summary>
        public enum LanguageType
        {
            中文,//0
            英语,//1
            自适配//2
        }

        //本地化数据数组
        public static string[][] Array;
        //切换语言的事件
        public static System.Action ChangeLanguage;

        //使用的语言类别
        public static LanguageType Type
        {
            set
            {
                type = value;

                // The event fires on every assignment, even when the value has not changed, and is
                // skipped when nothing is subscribed.
                if (ChangeLanguage != null)
                {
                    ChangeLanguage();
                }
            }
            get
            {
                return type;
            }
        }

        //使用的语言类型的ID
        public static int LanguageID
        {
            get
            {
                return (int)Type;
            }
        }



        //初始化本地化设置
        public static void Init()
        {
            if (DataManager.mGameSettings.Localization) //如果启用了本地化
            {
                LoadTextAsset();
                CheckLanguage();
            }
        }

        //加载数据文本资源
        private static void LoadTextAsset()
        {
            TextAsset textAssets = Resources.Load("SpinJumpLanguage") as TextAsset;
            // Each line becomes a row, and a trailing newline in the asset yields a last row with
            // a single empty element.
            string[] str = textAssets.text.Split(new char[] { '\n' }); //每行
            Array = new string[str.Length][];
            for (int i = 0; i < str.Length; i++)
            {
                //将\\n换成\n后分割\t
                Array[i] = str[i].Replace("\\n", "\n").Split(new char[] { '\t' });
            }
        }

        //对语言进行判断
        private static void CheckLanguage()
        {

            // In auto mode, English maps to 英语, and both Chinese variants and every other system
            // language map to 中文.
            if (DataManager.mGameSettings.LanguageType == LanguageType.自适配)//自动

            {
                SystemLanguage SL = Application.systemLanguage;

                switch (SL)
                {
                    case SystemLanguage.English:
                        {
                            Type = LanguageType.英语;
                        }
                        break;
                    case SystemLanguage.ChineseSimplified:
                        {
                            Type = LanguageType.中文;
                        }
                        break;
                    case SystemLanguage.ChineseTraditional:
                        {
                            Type = LanguageType.中文;
                        }
                        break;
                    default:
                        {
                            Type = LanguageType.中文;
                        }
                        break;
                }
            }
            else
            {
                Type = DataManager.mGameSettings.LanguageType;
            }
        }

        //通过文本获取其在语言数组中的行号，如果没有返回-1
        public static int GetTextID(string _str)
        {
            // Searches column 0 line by line and returns the first match, so a duplicated key
            // resolves to its earliest row. The bound Length - 1 leaves the last row out. Array
            // must already be loaded, or reading it throws.
            for (int i = 0; i < Array.GetLength(0) - 1; i++)
            {
                if (_str == Array[i][0])    //如果符合传入的文本
                {
                    return i;
                }
            }
            Debug.Log("本地化索引匹配错误：" + _str);
            return -1;
        }



        //为所有子物体上的为文本添加多语言功能
        public void CheckLanguageCtrl()
        {
            Debug.Log("----------初始化本地化设置----------");
            LoadTextAsset();

            // Passing true includes Text components on inactive children, so hidden panels are
            // covered too.
            Text[] meshs = this.GetComponentsInChildren<Text>(true);

            foreach (Text text in meshs)
            {
                // Texts showing live game data, and texts whose content parses as an integer, are
                // left without a LanguageCtrl.
                if (text.gameObject.GetComponent<ShowGameData>() != null)
                {
                    continue;
                }
                int _int;
                if (int.TryParse(text.text, out _int))
                {
                    continue;
                }

                if (text.gameObject.GetComponent<LanguageCtrl>() == null)
                {
                    text.gameObject.AddComponent<LanguageCtrl>();
                }
                LanguageCtrl import = text.gameObject.GetComponent<LanguageCtrl>();
                import.ID = GetTextID(import.gameObject.GetComponent<Text>().text);
            }
            Debug.Log("----------本地化设置结束----------");

        }

        //移除所有子物体上的本地化设置
        public void RemoveLanguageCtrl()
        {
            Text[] meshs = this.GetComponentsInChildren<Text>(true);
            foreach (Text text in meshs)
            {
                LanguageCtrl import = text.gameObject.GetComponent<LanguageCtrl>();

                if (import != null)
                {
                    // DestroyImmediate removes the component at once instead of at the end of the
                    // frame.
                    DestroyImmediate(import);
                }
            }
            Debug.Log("移除本地化");
        }

    }
}
