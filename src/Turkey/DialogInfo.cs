/*
 * Displays a plain text message and freezes game time with timeScale 0 once shown; SetText skips
 * the update when no Text is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Turkey
{
    public class DialogInfo : Dialog
    {
        public Text textInfo;

        public void SetText(string text)
        {
            if (textInfo != null)
            {
                textInfo.text = text;
            }
        }

        public override void Show()
        {
            base.Show();
            Time.timeScale = 0;
            this.SetOnStartEndAction(delegate ()
            {
            });

            this.SetOnHideCompleteAction(delegate ()
            {
            });
        }
    }
}
