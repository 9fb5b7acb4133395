/*
 * Keeps a UI Text showing row ID of LanguageManager's table in the current language column. It
 * refreshes on enable and whenever LanguageManager.ChangeLanguage fires, and an ID of -1 leaves
 * the text untouched.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BecueTogether
{
    public class LanguageCtrl : MonoBehaviour
    {
        private Text ShowText;

        public int ID = -1;

        private void Awake()
        {
            ShowText = GetComponent<Text>();
        }

        private void OnEnable()
        {
            LanguageManager.ChangeLanguage += Check;
            // Subscribes before refreshing and unsubscribes in OnDisable, so disabled labels are
            // not updated and no stale handler remains.
            Check();
        }

        private void OnDisable()
        {
            LanguageManager.ChangeLanguage -= Check;
        }

        void Check()
        {
            if (ID == -1)
            {
                return;
            }
            ShowText.text = LanguageManager.Array[ID][LanguageManager.LanguageID];
        }
    }
}
