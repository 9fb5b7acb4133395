/*
 * Fills the Text on the same object with the entry for ID in LanguageManager.Array, taken at the
 * current LanguageManager.LanguageID, and refreshes it whenever ChangeLanguage fires;
 * ExecuteInEditMode makes it run in the editor too.
 */
using UnityEngine;
using UnityEngine.UI;

//控制语言的组件（挂载到Text上面）
namespace SpinJump
{
    [ExecuteInEditMode]
    public class LanguageCtrl : MonoBehaviour
    {

        public int ID = -1;
        Text ShowText;

        void Awake()
        {
            ShowText = GetComponent<Text>();
        }

        void OnEnable()
        {
            LanguageManager.ChangeLanguage += Check;

            Check();
        }

        void OnDisable()
        {
            LanguageManager.ChangeLanguage -= Check;
        }

        void Check()
        {
            // ID -1 marks text that is left as is, and a table that is not loaded is also skipped.
            if (ID == -1 || LanguageManager.Array == null)
                return;

            ShowText.text = LanguageManager.Array[ID][LanguageManager.LanguageID];
        }


    }
}
