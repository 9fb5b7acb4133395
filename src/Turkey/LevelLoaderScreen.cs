/*
 * Works as a loading screen that waits a few frames, then decides which scene to open and loads it
 * asynchronously. The choice comes from GameData.SingleInstance.CurrentSceneCommand, which the
 * calling scene sets before coming here. When no command is set, a saved unfinished game is
 * resumed if one exists, and otherwise the home scene opens. The load holds back scene activation
 * until progress reaches 0.9, then allows it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Turkey;

namespace Turkey
{
    public class LevelLoaderScreen : MonoBehaviour
    {
        AsyncOperation operation = null;

        /// <summary>
        /// Set in Start and cleared in Update, so the load coroutine starts exactly once.
        /// </summary>
        bool loadingHome;

        Dialog dialog;


        void Awake()
        {
            Application.targetFrameRate = 60;
        }

        void Start()
        {
            loadingHome = true;

            performGeneralInitializations();
        }

        private IEnumerator LoadNextScene()
        {
            operation = null;

            Debug.Log("ScreenLoader In Progress");

            // With no pending command, the saved-game check either creates a LoadGameSingle
            // command for the switch below or starts the home load directly. In the second case
            // the operation is no longer null, so the switch is skipped.
            if (GameData.SingleInstance.CurrentSceneCommand == null)
            {
                // open game if have an unfinished game
                GameData.SingleInstance.SavedGameInProgress = IOManager.SingleInstance.LoadGameInProgress();
                if (GameData.SingleInstance.SavedGameInProgress != null)
                {
                    Debug.Log("==== have unfinished game  go to game directly");
                    // we need to reset existing game in progress because maybe hide home before
                    IOManager.SingleInstance.ResetGameInProgress();
                    GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadGameSingle);
                    GameData.SingleInstance.GameMode = GameModeEnum.Normal;
                }
                else
                {
                    Debug.Log("====  go to home");
                    operation = SceneManager.LoadSceneAsync(TurkeyScreenName.Home);
                }
            }


            // Reached either with a command from the previous scene or with the one just created
            // for a saved game.
            if (operation == null)
            {
                Debug.Log("GameData.SingleInstance.CurrentSceneCommand.Command:" + GameData.SingleInstance.CurrentSceneCommand.Command);

                switch (GameData.SingleInstance.CurrentSceneCommand.Command)
                {
                    // Most cases set the command to null so that the next visit falls back to the
                    // saved-game or home choice. LoadGameSingle keeps its command, while
                    // LoadChallengeHome sets it to None.
                    case SceneCommandEnum.LoadHomeScene:
                        operation = SceneManager.LoadSceneAsync(TurkeyScreenName.Home);
                        GameData.SingleInstance.CurrentSceneCommand = null;
                        break;

                    case SceneCommandEnum.LoadGameSingle:
                        // User preferences are saved before the game scene begins loading.
                        IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
                        GameData.SingleInstance.GameOverActive = false;
                        operation = SceneManager.LoadSceneAsync("TurkeyLevelCommonScene");
                        break;

                    case SceneCommandEnum.LoadChallengeHome:
                        operation = SceneManager.LoadSceneAsync("ChallengeHome");

                        GameData.SingleInstance.CurrentSceneCommand.Command = SceneCommandEnum.None;
                        break;

                    case SceneCommandEnum.LoadGameChallenge:
                        GameData.SingleInstance.GameOverActive = false;
                        operation = SceneManager.LoadSceneAsync("TurkeyLevelCommonScene");
                        GameData.SingleInstance.CurrentSceneCommand = null;
                        break;
                    case SceneCommandEnum.LoadSettings:
                        operation = SceneManager.LoadSceneAsync("Settings");
                        GameData.SingleInstance.CurrentSceneCommand = null;
                        break;

                    case SceneCommandEnum.LoadLevelChallenge:
                        operation = SceneManager.LoadSceneAsync("LevelCommonChallenge");
                        GameData.SingleInstance.GameChallengeMode = true;
                        GameData.SingleInstance.GameChallengeLevel = 1;
                        GameData.SingleInstance.CurrentSceneCommand = null;
                        break;

                    // An unmatched command, including None, leaves operation null, so no scene
                    // loads and the coroutine ends.
                    default:
                        break;
                }
            }

            if (operation != null)
            {
                float progress = 0;
                // 90% sa defaultta load etmiyor biz yazdık percentage 90 dan buyuk oldugunda activate diyoruz
                operation.allowSceneActivation = false;
                // isDone stays false until activation is allowed, so this loop runs once per frame
                // until progress reaches 0.9, then on through activation. Values of 0.99 and above
                // are treated as 1.
                while (!operation.isDone) // is not done
                {
                    if (operation.progress < 0.99f) // hala yuzde 100 tamamlanmamissa
                    {
                        progress = operation.progress;
                    }
                    else
                    {
                        progress = 1;
                    }

                    if (progress >= 0.9f) // yuzde 90 dan buyuk ise activate et aktive et.
                    {
                        operation.allowSceneActivation = true;
                    }
                    yield return null;

                }
            }
        }

        void performGeneralInitializations()
        {
            // Sets a process environment variable in Start, which runs before the Update that
            // begins the load.
            System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        }

        void Update()
        {
            // Waits until the frame count is at least 6, so the load starts after the first few
            // frames.
            if (loadingHome && Time.frameCount > 5)
            {
                Debug.Log("--- Time: " + Time.realtimeSinceStartup);

                loadingHome = false;
                StartCoroutine(LoadNextScene());

                Application.targetFrameRate = 60;


            }
        }
    }
}
