/*
 * Holds the level scene's HUD and panel references and gives the other scripts one method for each
 * screen change. Every panel goes through Show, so an unassigned panel is skipped instead of
 * throwing. The three booster modals open the same buy-boosters dialog through UILoader and set it
 * up for one booster. The game-over variants all end in ShowGameOverModal. The private receivers
 * write the score and booster counts into texts owned by SingletonManager's objects rather than
 * this canvas.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Turkey
{
    /// <summary>
    /// The level scene's canvas: the HUD texts and buttons the other scripts write, and the panels
    /// they show and hide (level start, messages, revive, extra time, game over, presents).
    /// </summary>
    public class CanvasManager : MonoBehaviour
    {
        public GameObject txtHighScore_TopMenu, txtHighScoreDefinition_TopMenu, txtRemainingTime_TopMenu;
        public GameObject txtCurrentGems, txtGemsEarnedInGame, GemsIconInGame;
        public GameObject btnBlowingPlus, btnCleanColorPlus, btnCleanBoardPlus;
        public Sprite spriteBoosterFull, spriteBoosterPlus, spriteBoosterLocked;
        public GameObject imgBgFon, CanvasGameOver, pnlMaskSelectionModal, pnlPresentBlockContainer, pnlPresentPopupContainer;
        public GameObject pnlLevelStart, pnlGameMessage, pnlRevivalOffer, pnlExtraTimeProposal, pnlTutorialLastMessage;
        public Text txtCurrentScore, txtLevelStartInfo, txtLevelStartInfoBottom, txtGameMessage, txtGameOverScore, txtGameOverHighScore, txtGameOverMessage;

        /// <summary>
        /// Shared by every show and hide method here: a panel field left empty in the scene is
        /// ignored, so a scene without one of the panels still runs.
        /// </summary>
        static void Show(GameObject panel, bool show)
        {
            if (panel != null) panel.SetActive(show);
        }

        /// <summary>
        /// The order is bottom text first, then main text. Both are written before the panel
        /// appears, so it never shows the previous level's texts.
        /// </summary>
        public void ShowLevelStartLite(string bottomInfo, string info)
        {
            txtLevelStartInfo.text = info;
            txtLevelStartInfoBottom.text = bottomInfo;
            Show(pnlLevelStart, true);
        }

        /// <summary>
        /// Shows the same panel without writing its texts, so it keeps whatever ShowLevelStartLite
        /// last wrote.
        /// </summary>
        public void ShowLevelChallengeStartModal() { Show(pnlLevelStart, true); }

        /// <summary>Closes the level start panel and lets the game run.</summary>
        public void OnLevelStartClicked_StartGamePlay()
        {
            Show(pnlLevelStart, false);
            // Main.Update and the timed clock return at once while GameCanRun is false, so the
            // board only starts running from this click.
            GameData.SingleInstance.GameCanRun = true;
            // Taps on the board are only taken after this, so a tap that closes the panel can't
            // also act on the board.
            FingerManager.SingleInstance.AllowTap = true;
        }

        public void ShowGameMessage(string message)
        {
            txtGameMessage.text = message;
            Show(pnlGameMessage, true);
        }

        /// <summary>
        /// Reuses the game message panel with a fixed text. Main.ReviveWithGems calls it when the
        /// gems are under the revive cost.
        /// </summary>
        public void ShowBuyGemModal() { ShowGameMessage("钻石不足"); }

        /// <summary>
        /// Each booster modal pushes the same dialog prefab and tells it which booster to sell.
        /// Note that the smasher button maps to CleanBoard.
        /// </summary>
        public void ShowBlowingBoosterModal() { UILoader.Instance.PushDialog(UIPrefabs.panelBuyBoosters).GetComponent<DialogBuyBoosters>().init(BoosterName.BlowingBrick); }

        public void ShowCleanColorBoosterModal() { UILoader.Instance.PushDialog(UIPrefabs.panelBuyBoosters).GetComponent<DialogBuyBoosters>().init(BoosterName.CleanColor); }

        public void ShowSmasherBoosterModal() { UILoader.Instance.PushDialog(UIPrefabs.panelBuyBoosters).GetComponent<DialogBuyBoosters>().init(BoosterName.CleanBoard); }

        public void WriteBoostersGemsToStartModal() { GUIManager.SingleInstance.WriteBoostersGemsToGUI(); }

        public void ShowTutorialLastMessage() { Show(pnlTutorialLastMessage, true); }

        public void HideTutorialLastMessage() { Show(pnlTutorialLastMessage, false); }

        public void ShowRevivalOfferPopup() { Show(pnlRevivalOffer, true); }

        public void HideRevivalOfferPopup() { Show(pnlRevivalOffer, false); }

        public void ShowExtraTimeProposal() { Show(pnlExtraTimeProposal, true); }

        public void HideExtraTimeProposal() { Show(pnlExtraTimeProposal, false); }

        public void ShowPresentPopupContainer() { Show(pnlPresentPopupContainer, true); }

        public void ShowPresentBlockContainer() { Show(pnlPresentBlockContainer, true); }

        public void ShowGameOverModal(int score, int highScore, string message)
        {
            // The score and the high score go in as plain numbers, so a score of 1200 shows as
            // "1200".
            txtGameOverScore.text = score.ToString();
            txtGameOverHighScore.text = highScore.ToString();
            txtGameOverMessage.text = message;
            Show(CanvasGameOver, true);
        }

        /// <summary>
        /// In a challenge the opponent's score takes the place of the high score in the same text.
        /// </summary>
        public void ShowGameOverModal_Challenge(int score, int theirScore, string message) { ShowGameOverModal(score, theirScore, message); }

        public void ShowGameOverFullWithText(int score, int highScore, string message, string bottom, bool animate)
        {
            // The bottom text goes on its own line under the message, in the single message text
            // of the game-over panel.
            ShowGameOverModal(score, highScore, message + "\n" + bottom);
        }

        // The receivers that the other scripts reach by message name on this object.
        void WriteCurrentScoreToGUI(int score) { txtCurrentScore.text = score.ToString(); }

        /// <summary>
        /// Level 3 shows as "LEVEL 3" on the listener's level-up text.
        /// </summary>
        void PopLevelUpString(int level) { SingletonManager.Instance.GuiEventListener.TxtLevelUp.GetComponent<Text>().text = "LEVEL " + level; }

        void PopGemBonusAnimation(int gems) { GUIManager.SingleInstance.PopGemHolderAnimation(gems); }

        /// <summary>
        /// These three setters write into the count texts held by Main, not by this canvas.
        /// </summary>
        void SetBlowingBoosterCount(int count) { SingletonManager.Instance.Main.txtBlowingBoosterCount.GetComponent<Text>().text = count.ToString(); }

        void SetCleanColorBoosterCount(int count) { SingletonManager.Instance.Main.txtCleanColorsBoosterCount.GetComponent<Text>().text = count.ToString(); }

        void SetSmashBlocksBoosterCount(int count) { SingletonManager.Instance.Main.txtSmashBlocksBoosterCount.GetComponent<Text>().text = count.ToString(); }

        /// <summary>Offers a free booster after an ad while the board is in danger and one is used up.</summary>
        void ShowFreeRevive()
        {
            // Returns unless at least one booster of the current game has a count of zero, so the
            // offer only appears once a booster is used up.
            if (!GameData.SingleInstance.CurrentGameBoosters.BoosterList.Exists(b => b.Count == 0)) return;
            UILoader.Instance.PushDialog(UIPrefabs.panelFreeRevive).GetComponent<FreeRevivPopupPanel>().InitiatePresentPopup();
        }
    }
}
