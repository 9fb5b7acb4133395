/*
 * Routes scene button and touch callbacks to the shared game singletons (GameData, GUIManager,
 * LevelManager, SingletonManager and others). Pausing and resuming both work through the same two
 * flags: GameData.GameCanRun and FingerManager.AllowTap. Leaving play by going home or restarting
 * first clears wait-type booster animations and resets the level. It then loads the
 * TurkeyLevelLoader scene. GoHome also stores a LoadHomeScene command in GameData before the load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Turkey
{
    public class GUIEventListener : MonoBehaviour
    {
        /// <summary>
        /// Set by the most recent Awake and cleared in OnDestroy, so Instance is null whenever no
        /// listener is alive.
        /// </summary>
        private static GUIEventListener _instance;

        public static GUIEventListener Instance
        {
            get { return _instance; }
        }

        public Transform TxtLevelUp;
        public Transform TxtLevelUpSubTextTitle;

        public GameObject ScriptGameObjectGameCenter;

        public void BuildHint()
        {
            Debug.Log("功能开发中");
            TJApp.ShowToast("功能开发中");
        }

        private void Awake()
        {
            _instance = this;
        }

        private void OnDestroy()
        {
            _instance = null;
        }


        /*Pause menu events*/

        public void PauseGame(GameObject CanvasPauseMenu)
        {
            // Both flags are cleared before the pause dialog is pushed. The dialog's hide-complete
            // action calls UnPauseGame, so play resumes once the dialog finishes hiding.
            GameData.SingleInstance.GameCanRun = false;
            FingerManager.SingleInstance.AllowTap = false;
            UILoader.Instance.PushDialog(UIPrefabs.panelPauseGame).GetComponent<Dialog>().AddOnHideCompleteAction(() => UnPauseGame(CanvasPauseMenu));
        }

        public void UnPauseGame(GameObject CanvasPauseMenu)
        {
            // Restores the two flags that PauseGame cleared.
            Debug.Log("Unpause Clicked");
            FingerManager.SingleInstance.AllowTap = true;
            GameData.SingleInstance.GameCanRun = true;
        }

        public void GoHome()
        {
            Debug.Log("GoHome_RemoveBoosterAnimation");
            AnimTimingManager.SingleInstance.RemoveBoosterAnimation(AnimTypeEnum.WaitType);
            Debug.Log("GoHome_CanvasGameOver.SetActive (false)");
            // Any exception raised while reaching or hiding the game-over canvas is swallowed, so
            // the return home still resets the level and loads the scene.
            try
            {
                SingletonManager.Instance.CanvasManager.CanvasGameOver.SetActive(false);
            }
            catch (Exception) { }
            Debug.Log("GoHome_ResetScene");
            LevelManager.SingleInstance.ResetScene();
             // The command is stored before the load, so it is already in GameData when the loader
             // scene starts.
             GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadHomeScene);
            Debug.Log("GoHome_LoadScene");
            SceneManager.LoadScene("TurkeyLevelLoader");
        }

        public void RestartSingleGameClicked()
        {
            // Unlike GoHome, this sets no scene command, and it also resets the saved in-progress
            // game.
            AnimTimingManager.SingleInstance.RemoveBoosterAnimation(AnimTypeEnum.WaitType);
            LevelManager.SingleInstance.ResetScene();
            IOManager.SingleInstance.ResetGameInProgress();
            SceneManager.LoadScene("TurkeyLevelLoader");
        }


        /*Tutorial related handling*/
        public void Tutorial_FirstModal_Continue()
        {
            GUIManager.SingleInstance.ShowTutorial1stStep();
        }

        public void Tutorial_AfterModal_Continue()
        {
            SingletonManager.Instance.BackButtonAction.DeleteOverrideAction();
            LevelManager.SingleInstance.EndTutorialLogically();
        }

        public void TutorialContinue_Clicked()
        {
            SingletonManager.Instance.CanvasManager.HideTutorialLastMessage();
        }

        public void TutorialEndThirdStep()
        {
            SingletonManager.Instance.Main.CanvasTutorialSecondStep.SetActive(false);
            SingletonManager.Instance.GameEngineTimeBased.ResumeTimer();
        }


        public void GameMessageImageContinue_Clicked(String messageType)
        {
            // Only Collector, Smasher and Blowing start the delayed booster. Any other message
            // type does nothing.
            if (messageType == "Collector")
                StartCoroutine(WaitAndUseBooster(messageType));
            else if (messageType == "Smasher")
                StartCoroutine(WaitAndUseBooster(messageType));
            else if (messageType == "Blowing")
                StartCoroutine(WaitAndUseBooster(messageType));
        }

        public IEnumerator WaitAndUseBooster(String messageType)
        {
            // The booster fires half a second after the click, not immediately.
            yield return new WaitForSeconds(0.5f);
            if (messageType == "Collector")
                SingletonManager.Instance.BoosterEvent.UseCleanColors(false);
            else if (messageType == "Smasher")
                SingletonManager.Instance.BoosterEvent.UseSmashBlocks(false);
            else if (messageType == "Blowing")
                SingletonManager.Instance.BoosterEvent.UseElectricBooster(false);
        }

        public void tweenOnUpdateCallBackWriteBoostersGemsToGUI(int newValue)
        {
            // Tween update callback: each intermediate integer is written as the gems text.
            SingletonManager.Instance.CanvasManager.txtCurrentGems.GetComponent<Text>().text = newValue.ToString();
        }

        public void tweenOnCompleteCallBackWriteBoostersGemsToGUI()
        {
            // On completion the stored Gems value is written, so the display ends on the saved
            // amount whatever the tween's last step was.
            tweenOnUpdateCallBackWriteBoostersGemsToGUI(GameData.SingleInstance.CurrentUserPref.Gems);
        }


        public void ExtraTimeWithVideoAgreed()
        {
            // The button is looked up by name and disabled before the rank and current level are
            // logged.
            GameObject.Find("BtnWatchAnAd").GetComponent<Button>().interactable = false;
            GameLog.SingleInstance.LogExtraTimeVideo(GameData.SingleInstance.CurrentUserPref.ShamanRank, GameData.SingleInstance.CurrentLevel);
        }

        public void ProceedToGameEnd()
        {
            GUIManager.SingleInstance.HideExtraTimeProposal();
            GUIManager.SingleInstance.ShowGameOverFull();
        }

        public void ProceedToGamePlayExtraTime()
        {
            GUIManager.SingleInstance.HideExtraTimeProposal();
            // Grants 15 extra seconds, then sets both run flags back to true, as UnPauseGame does.
            SingletonManager.Instance.GameEngineTimeBased.ClearMidBoardCounter();
            SingletonManager.Instance.GameEngineTimeBased.AddTime(15f);
            GUIManager.SingleInstance.PopExtraTimeIconAfterVideo(1);

            GameData.SingleInstance.GameCanRun = true;
            FingerManager.SingleInstance.AllowTap = true;
        }

        public void OnPlayerConnectedSaveThisState()
        {
            // Writes and saves only when the status is not already 1, so repeated connections
            // don't resave the preferences.
            if (GameData.SingleInstance.CurrentUserPref.GameCenterAutoConnectStatus != 1)
            {
                GameData.SingleInstance.CurrentUserPref.GameCenterAutoConnectStatus = 1;
                IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
            }
        }

        /*Finger events*/
        public void OnFingerUp(FingerUpEvent e)
        {
            // On finger lift, the highlighter is hidden only if it is currently active.
            if (SingletonManager.Instance.Main.CreatedHighlighter.activeSelf)
            {
                SingletonManager.Instance.Main.CreatedHighlighter.SetActive(false);
            }

            OnFingerUpReEnableUnselectedObjects();
        }


        public void OnFingerUpReEnableUnselectedObjects()
        {
        }
    }
}
