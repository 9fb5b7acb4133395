/*
 * Shows a tip for one booster or for the sparkling bonus, with a matching image and a continue
 * button, while play is paused. init picks the text and image from the message type, pauses the
 * timed-mode engine timer and disables finger gestures straight away, then sets timeScale to 0
 * when the show animation ends. Hiding restores timeScale. After the hide completes, the timer and
 * gestures resume, and the continue button also reports the message type to the GUI event
 * listener.
 */
using System;
using UnityEngine;
using BubbleGo;
using UnityEngine.UI;

namespace Turkey
{
    public class DialogMessageWithImage : Dialog
    {
        public GameObject txtGameMessageImage;
        public GameObject btnGameMessageImageContinue;

        // Game message Images
        public GameObject imgSparklingBonus_GameMessageImage;
        public GameObject imgSmasherBooster_GameMessageImage;
        public GameObject imgCollectorBooster_GameMessageImage;
        public GameObject imgBlowingBooster_GameMessageImage;

        public void init(string messageType)
        {
            // Every image is hidden first, so only the one chosen below stays visible when init
            // runs again.
            HideAllImages();
            string text = string.Empty;

            // Decide which text and image to use 
            switch (messageType)
            {
                case MessageType.Blowing:
                    text = MonoSingleton<LocalizationService>.Instance.GetTextByKey(SingletonManager.Instance.SkinManager.GetCurrentSkin().GetBoosterTip(BoosterName.BlowingBrick));
                    imgBlowingBooster_GameMessageImage.SetActive(true);
                    break;

                case MessageType.Collector:
                    text = MonoSingleton<LocalizationService>.Instance.GetTextByKey(SingletonManager.Instance.SkinManager.GetCurrentSkin().GetBoosterTip(BoosterName.CleanColor));
                    imgCollectorBooster_GameMessageImage.SetActive(true);
                    break;

                case MessageType.Smasher:
                    text = MonoSingleton<LocalizationService>.Instance.GetTextByKey(SingletonManager.Instance.SkinManager.GetCurrentSkin().GetBoosterTip(BoosterName.CleanBoard));
                    imgSmasherBooster_GameMessageImage.SetActive(true);
                    break;

                case MessageType.Bonus:
                    text = MonoSingleton<LocalizationService>.Instance.GetTextByKey("GameMessageSparklingBonus");
                    imgSparklingBonus_GameMessageImage.SetActive(true);
                    break;

                // An unknown type leaves the text empty with no image shown, and the button gets
                // the continue label.
                default:
                    break;
            }

            // Turns literal backslash-n sequences in the localized text into real line breaks.
            txtGameMessageImage.GetComponent<Text>().text = text.Replace("\\n", "\n");
            btnGameMessageImageContinue.SetActive(true);

            // Removing earlier listeners keeps repeated init calls from stacking handlers that
            // would hide the dialog and report more than once.
            btnGameMessageImageContinue.GetComponent<Button>().onClick.RemoveAllListeners();
            btnGameMessageImageContinue.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                this.Hide();
                SingletonManager.Instance.GuiEventListener.GameMessageImageContinue_Clicked(messageType);
            });

            // Booster tips get a use-now label; the bonus and unknown types get the tutorial
            // continue label.
            if (messageType == MessageType.Collector || messageType == MessageType.Smasher || messageType == MessageType.Blowing)
            {
                this.btnGameMessageImageContinue.gameObject.GetComponentInChildren<Text>().text = MonoSingleton<LocalizationService>.Instance.GetTextByKey("btn_useNow");
            }
            else
            {
                this.btnGameMessageImageContinue.gameObject.GetComponentInChildren<Text>().text = MonoSingleton<LocalizationService>.Instance.GetTextByKey("btn_TutorialContinue");
            }

            // Stop game timer
            if (GameData.SingleInstance.GameMode == GameModeEnum.Timed)
            {
                SingletonManager.Instance.GameEngineTimeBased.PauseTimer();
            }
            if (SingletonManager.Instance.Main != null)
            {
                SingletonManager.Instance.Main.FingerGesturesScript.SetActive(false);
            }

            this.SetOnStartEndAction(delegate ()
            {
                // In all cases, freeze timer.
                Time.timeScale = 0;
            });

            this.SetOnHideCompleteAction(delegate ()
            {
                // Resume game timer
                if (GameData.SingleInstance.GameMode == GameModeEnum.Timed && !GameData.SingleInstance.TutorialMode)
                {
                    // The timer is not resumed in tutorial mode, even though init pauses it in any
                    // timed game.
                    SingletonManager.Instance.GameEngineTimeBased.ResumeTimer();
                }
                if (SingletonManager.Instance.Main != null)
                {
                    SingletonManager.Instance.Main.FingerGesturesScript.SetActive(true);
                }
            });
        }

        /// <summary>
        /// Plays the click sound and restores timeScale to 1 before the base hide, undoing the
        /// freeze set when the show ended.
        /// </summary>
        public override void Hide()
        {
            SingletonManager.Instance.SoundTrigger.PlayButtonClick();

            Time.timeScale = 1;
            base.Hide();
        }

        public void HideAllImages()
        {
            imgBlowingBooster_GameMessageImage.SetActive(false);
            imgCollectorBooster_GameMessageImage.SetActive(false);
            imgSmasherBooster_GameMessageImage.SetActive(false);
            imgSparklingBonus_GameMessageImage.SetActive(false);
        }
    }
}
