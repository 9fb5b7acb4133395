/*
 * The play core's scene objects: Main holds the scene references the other scripts read and the
 * board engine; GameEngineTimeBased keeps the timed mode's clock.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Turkey
{
    /// <summary>The level scene's root script: scene references and the board engine.</summary>
    public class Main : MonoBehaviour
    {
        /// <summary>True while no drag, fall or animation is running on the board.</summary>
        public bool GameIdle = true;
        public gameEngine gameEngine = new gameEngine();

        public GameObject CanvasTutorial, CanvasTutorialSecondStep, pnlTutorial1, pnlTutorial2, pnlTutorialExplanation, pnlTutorialAction;
        public GameObject pnlTutorial1TopCurtain, pnlTutorial1BottomCurtain, pnlTutorial1ImgLogo, pnlTutorial1TxtTutorialTop;
        public GameObject btnTutorialModalContinue, btnTutorialModalContinueText, AnimTutorial;
        public GameObject imgGameOverDangerTeethTop, imgGameOverDangerTeethBottom;
        public GameObject txtBlowingBoosterCount, txtCleanColorsBoosterCount, txtSmashBlocksBoosterCount;
        public GameObject imgCleanColorIcon, imgSmashBlocksIcon;
        public GameObject CreatedHighlighter, FingerGesturesScript, phShamanEffectOnBlock;
        public GameObject prefabEffectUI_Press_02, prefabPresentIcon, prefabComboTimeIcon;
        public Transform Effect_ElectricGroundBlowing, Effect_Thunder;
        public List<Transform> DangerZoneBrickEffect;
        public List<Sprite> InGameBackgroundList;
    }

    /// <summary>The timed mode's clock: it runs down from the mode's play time unless paused.</summary>
    public class GameEngineTimeBased : MonoBehaviour
    {
        public float RemainingTime = Constants.GamePlayTimeForTimeMode;
        public float MidBoardCounter;
        bool paused;

        public void PauseTimer() { paused = true; }

        public void ResumeTimer() { paused = false; }

        public void AddTime(float seconds) { RemainingTime += seconds; }

        public void ClearMidBoardCounter() { MidBoardCounter = 0; }

        void Update()
        {
            if (paused || GameData.SingleInstance.GameMode != GameModeEnum.Timed || !GameData.SingleInstance.GameCanRun) return;
            MidBoardCounter += Time.deltaTime;
            RemainingTime = Mathf.Max(0, RemainingTime - Time.deltaTime);
        }
    }

    /// <summary>The shaman's rank display.</summary>
    public class ShamanRanking : MonoBehaviour
    {
        public GameObject phShamanEffect;
    }
}
