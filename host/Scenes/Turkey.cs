// Scenes of the Turkey game: "TurkeyHome" (the pass-through home: HomeScene with the HUD texts it
// writes), "TurkeyLevelLoader" (LevelLoaderScreen) and "TurkeyLevelCommonScene" (Main with the board
// and its drag recognizer, CanvasManager with the HUD, booster buttons and panels, GUIEventListener,
// BoosterEvent, the timed mode's clock, the 7-day sign-in, the online reward and the ads manager).
using System;
using Turkey;
using UnityEngine;
using UnityEngine.UI;
using B = Host.Scenes.Build;

namespace Host.Scenes
{
    /// <summary>
    /// Register maps the three Turkey scene names to their builders and then calls
    /// TurkeyPrefabs.Register.
    /// </summary>
    public static class TurkeyScenes
    {
        public static void Register()
        {
            UnityEngine.SceneManagement.SceneManager.RegisterBuilder("TurkeyHome", Home);
            // The level loader scene is only a root object carrying LevelLoaderScreen.
            UnityEngine.SceneManagement.SceneManager.RegisterBuilder("TurkeyLevelLoader", () => B.Object("LevelLoader", null, typeof(LevelLoaderScreen)));
            UnityEngine.SceneManagement.SceneManager.RegisterBuilder("TurkeyLevelCommonScene", Level);
            TurkeyPrefabs.Register();
        }

        /// <summary>An object whose components get their Inspector values before Awake runs.</summary>
        static GameObject Inactive(string name, Transform parent, params Type[] components)
        {
            // A non-null parent yields a UI object under it; a null parent yields a plain root
            // object.
            var go = parent != null ? B.UI(name, parent) : B.Object(name, null);
            // Deactivating before AddComponent makes Unity defer each component's Awake until the
            // object is activated, so callers set fields first and call SetActive(true) last.
            go.SetActive(false);
            foreach (var c in components) go.AddComponent(c);
            return go;
        }

        /// <summary>
        /// Writes the HUD fields of a CanvasManager; Home and Level both call it, so these six
        /// objects exist in both scenes.
        /// </summary>
        static void Hud(CanvasManager canvas, Transform parent)
        {
            canvas.txtHighScore_TopMenu = B.Text("txtHighScore_TopMenu", parent, "0").gameObject;
            canvas.txtHighScoreDefinition_TopMenu = B.Text("txtHighScoreDefinition_TopMenu", parent, "BEST").gameObject;
            canvas.txtRemainingTime_TopMenu = B.Text("txtRemainingTime_TopMenu", parent).gameObject;
            canvas.txtCurrentGems = B.Text("txtCurrentGems", parent, "0").gameObject;
            canvas.txtGemsEarnedInGame = B.Text("txtGemsEarnedInGame", parent).gameObject;
            // The gems-earned text is the only one of these six that starts hidden.
            canvas.txtGemsEarnedInGame.SetActive(false);
            canvas.GemsIconInGame = B.Image("GemsIconInGame", parent, "Turkey/gem").gameObject;
        }

        static void Home()
        {
            Transform ui = B.Canvas();
            // HomeScene, CanvasManager and GUIEventListener share one inactive object, so none of
            // them wakes before the wiring below.
            var script = Inactive("ScriptGameObjectHome", null, typeof(HomeScene), typeof(CanvasManager), typeof(GUIEventListener));
            Hud(script.GetComponent<CanvasManager>(), ui);
            var rank = B.UI("pnlRankCircle", ui, typeof(XPRankCircle)).GetComponent<XPRankCircle>();
            rank.rankCircleMask = B.Image("rankCircleMask", rank.transform).gameObject;
            rank.txtCurrentRank = B.Text("txtCurrentRank", rank.transform).gameObject;
            script.GetComponent<HomeScene>().rankCircle = rank;
            // The listener's ScriptGameObjectGameCenter points back at its own object, which also
            // carries the other two scripts.
            script.GetComponent<GUIEventListener>().ScriptGameObjectGameCenter = script;
            // Activated only after the HUD and the rank circle are attached.
            script.SetActive(true);
        }

        /// <summary>
        /// Unlike SpinJump's Panel, this returns the inactive GameObject itself, which carries an
        /// Image.
        /// </summary>
        static GameObject Panel(string name, Transform parent)
        {
            var panel = B.UI(name, parent, typeof(Image));
            panel.SetActive(false);
            return panel;
        }

        static void Level()
        {
            // The camera is built by hand and tagged MainCamera, the tag Camera.main looks for.
            var camera = B.Object("Main Camera", null, typeof(Camera));
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(4f, 5f, -10f);
            camera.GetComponent<Camera>().orthographicSize = 8f;
            // Unity's UI receives pointer input only when an EventSystem exists in the scene.
            B.Object("EventSystem", null, typeof(UnityEngine.EventSystems.EventSystem));
            Transform ui = B.UI("Canvas", null, typeof(Canvas)).transform;

            // Six components share this inactive object; it is activated only at the end of Level,
            // after SignIn, OnlineReward and Ads, so every Awake sees the fields set in between.
            var script = Inactive("ScriptGameObjectLevelCommon", null, typeof(Main), typeof(CanvasManager), typeof(GUIEventListener),
                typeof(BoosterEvent), typeof(BlowingTimeCounter), typeof(GameEngineTimeBased));
            var main = script.GetComponent<Main>();
            var canvas = script.GetComponent<CanvasManager>();
            var listener = script.GetComponent<GUIEventListener>();
            var boosters = script.GetComponent<BoosterEvent>();
            // BlowingTimeCounter is held as halos because here it only receives the three halo
            // images.
            var halos = script.GetComponent<BlowingTimeCounter>();

            main.Board = B.Object("Board", null, typeof(DragRecognizer)).transform;
            // The drag recognizer's object serves as both Board and FingerGesturesScript.
            main.FingerGesturesScript = main.Board.gameObject;
            listener.ScriptGameObjectGameCenter = script;
            listener.TxtLevelUp = B.Text("TxtLevelUp", ui).transform;
            listener.TxtLevelUpSubTextTitle = B.Text("TxtLevelUpSubTextTitle", ui).transform;

            Hud(canvas, ui);
            canvas.txtCurrentScore = B.Text("txtCurrentScore", ui, "0");
            // txtCurrentLevel and the two imgInGameBg images are created but kept in no field.
            B.Text("txtCurrentLevel", ui, "0");
            B.Image("imgInGameBg1", ui);
            B.Image("imgInGameBg2", ui);
            canvas.imgBgFon = B.Image("imgBgFon", ui, "Turkey/bgFon").gameObject;
            canvas.spriteBoosterFull = B.Art("Turkey/boosterFull");
            canvas.spriteBoosterPlus = B.Art("Turkey/boosterPlus");
            canvas.spriteBoosterLocked = B.Art("Turkey/boosterLocked");
            main.InGameBackgroundList = new System.Collections.Generic.List<Sprite>();
            // Ten backgrounds, InGameBg0 to InGameBg9, are added in index order.
            for (int i = 0; i < 10; i++) main.InGameBackgroundList.Add(B.Art("Turkey/InGameBg" + i));

            // The booster buttons, their counts, plus signs and halos.
            var blowing = B.Button("btnBoosterBlowing", ui, boosters, "UseElectricBooster").transform;
            // Each of the three buttons ends up with two count texts, one for BoosterEvent and one
            // for Main, plus a plus-sign image and a halo; only the clean-color and smash buttons
            // get an icon.
            var cleanColor = B.Button("btnBoosterCleanColor", ui, boosters, "UseCleanColors").transform;
            var smash = B.Button("btnBoosterSmashBlocks", ui, boosters, "UseSmashBlocks").transform;
            boosters.boosterCount = B.Text("Count", blowing);
            boosters.boosterCount2 = B.Text("Count", cleanColor);
            boosters.boosterCount3 = B.Text("Count", smash);
            main.txtBlowingBoosterCount = B.Text("txtBlowingBoosterCount", blowing).gameObject;
            main.txtCleanColorsBoosterCount = B.Text("txtCleanColorsBoosterCount", cleanColor).gameObject;
            main.txtSmashBlocksBoosterCount = B.Text("txtSmashBlocksBoosterCount", smash).gameObject;
            main.imgCleanColorIcon = B.Image("imgCleanColorIcon", cleanColor).gameObject;
            main.imgSmashBlocksIcon = B.Image("imgSmashBlocksIcon", smash).gameObject;
            canvas.btnBlowingPlus = B.Image("btnBlowingPlus", blowing).gameObject;
            canvas.btnCleanColorPlus = B.Image("btnCleanColorPlus", cleanColor).gameObject;
            canvas.btnCleanBoardPlus = B.Image("btnCleanBoardPlus", smash).gameObject;
            halos.imgBlowingHalo = B.Image("imgBlowingHalo", blowing);
            halos.imgCollectorHalo = B.Image("imgCollectorHalo", cleanColor);
            halos.imgSmasherHalo = B.Image("imgSmasherHalo", smash);
            main.prefabEffectUI_Press_02 = Resources.Load<GameObject>("Turkey/Effect_Press_02");
            boosters.CleanColorsPoofEffect = Resources.Load<GameObject>("Turkey/CleanColorsPoofEffect");
            // Effect_ElectricGroundBlowing and Effect_Thunder are stored as Transforms; the other
            // four loaded prefabs are stored as GameObjects.
            main.Effect_ElectricGroundBlowing = Resources.Load<GameObject>("Turkey/Effect_ElectricGroundBlowing").transform;
            main.Effect_Thunder = Resources.Load<GameObject>("Turkey/Effect_Thunder").transform;
            main.prefabComboTimeIcon = Resources.Load<GameObject>("Turkey/ComboTimeIcon");
            main.prefabPresentIcon = Resources.Load<GameObject>("Turkey/PresentIcon");

            // The monster's teeth that close at game over, and the danger highlighter.
            main.imgGameOverDangerTeethTop = B.Object("imgGameOverDangerTeethTop", null, typeof(SpriteRenderer));
            main.imgGameOverDangerTeethBottom = B.Object("imgGameOverDangerTeethBottom", null, typeof(SpriteRenderer));
            // The highlighter is a bare root object kept hidden, while the two teeth are root
            // SpriteRenderer objects.
            main.CreatedHighlighter = B.Object("CreatedHighlighter", null);
            main.CreatedHighlighter.SetActive(false);

            B.Button("btnPause", ui, listener, "PauseGame");
            // The pause-menu prefab is registered with a closure over this scene's listener, so it
            // is registered anew each time Level builds a scene.
            Resources.RegisterPrefab(UIPrefabs.panelPauseGame, () => TurkeyPrefabs.PauseMenu(listener));

            // Level start, messages, revive, extra time, game over.
            canvas.pnlLevelStart = Panel("pnlLevelStart", ui);
            canvas.txtLevelStartInfo = B.Text("txtInfo", canvas.pnlLevelStart.transform);
            canvas.txtLevelStartInfoBottom = B.Text("txtInfoBottom", canvas.pnlLevelStart.transform);
            B.Button("BtnStart", canvas.pnlLevelStart.transform, canvas, "OnLevelStartClicked_StartGamePlay");
            canvas.pnlGameMessage = Panel("pnlGameMessage", ui);
            canvas.txtGameMessage = B.Text("txtMessage", canvas.pnlGameMessage.transform);
            // BtnOk's click goes to SetActive on the message panel itself rather than to a script
            // method.
            B.Button("BtnOk", canvas.pnlGameMessage.transform).onClick.AddPersistentListener(canvas.pnlGameMessage, "SetActive");
            canvas.pnlRevivalOffer = Panel("pnlRevivalOffer", ui);
            // The three revive choices call Main, while the extra-time and game-over buttons below
            // call GUIEventListener.
            B.Button("BtnReviveGems", canvas.pnlRevivalOffer.transform, main, "ReviveWithGems");
            B.Button("BtnReviveAd", canvas.pnlRevivalOffer.transform, main, "ReviveWithAd");
            B.Button("BtnNoThanks", canvas.pnlRevivalOffer.transform, main, "DeclineRevive");
            canvas.pnlExtraTimeProposal = Panel("pnlExtraTimeProposal", ui);
            var watch = B.Button("BtnWatchAnAd", canvas.pnlExtraTimeProposal.transform, listener, "ExtraTimeWithVideoAgreed");
            // BtnWatchAnAd carries two listeners, ExtraTimeWithVideoAgreed and then
            // ProceedToGamePlayExtraTime, added in that order.
            watch.onClick.AddPersistentListener(listener, "ProceedToGamePlayExtraTime");
            B.Button("BtnNoThanks", canvas.pnlExtraTimeProposal.transform, listener, "ProceedToGameEnd");
            canvas.CanvasGameOver = Panel("CanvasGameOver", ui);
            canvas.txtGameOverScore = B.Text("txtScore", canvas.CanvasGameOver.transform);
            canvas.txtGameOverHighScore = B.Text("txtHighScore", canvas.CanvasGameOver.transform);
            canvas.txtGameOverMessage = B.Text("txtMessage", canvas.CanvasGameOver.transform);
            B.Button("BtnHome", canvas.CanvasGameOver.transform, listener, "GoHome");
            B.Button("BtnReplay", canvas.CanvasGameOver.transform, listener, "RestartSingleGameClicked");
            canvas.pnlPresentBlockContainer = Panel("pnlPresentBlockContainer", ui);
            // PresentBlockPanel joins an already inactive panel, so its Awake waits until the
            // panel is activated.
            canvas.pnlPresentBlockContainer.AddComponent<PresentBlockPanel>();
            canvas.pnlPresentPopupContainer = Panel("pnlPresentPopupContainer", ui);
            canvas.pnlTutorialLastMessage = Panel("pnlTutorialLastMessage", ui);

            SignIn(ui);
            OnlineReward(ui);
            Ads(ui);
            script.SetActive(true);
        }

        static void SignIn(Transform ui)
        {
            // The sign-in object is built inactive and activated only once all seven days and its
            // buttons are wired.
            var go = Inactive("QianDao", ui, typeof(TurkeyQianDao));
            var signIn = go.GetComponent<TurkeyQianDao>();
            signIn.qiandaoPanel = Panel("qiandaoPanel", go.transform).transform;
            signIn.qiandaoBg = B.UI("Bg", signIn.qiandaoPanel).transform;
            signIn.tipsTxt = B.Text("tipsTxt", go.transform);
            signIn.tipsTxt.gameObject.SetActive(false);
            signIn.qiandaoHadItems = new GameObject[7];
            signIn.qiandaoCoinItems = new GameObject[7];
            signIn.qiandaoUsableObjs = new GameObject[7];
            // Day buttons are numbered from 1 while the arrays count from 0, so Day1 fills index 0
            // and Day7 index 6; each day starts showing only its Coin image, with Had and Usable
            // hidden.
            for (int i = 0; i < 7; i++)
            {
                var day = B.Button("Day" + (i + 1), signIn.qiandaoBg).transform;
                signIn.qiandaoHadItems[i] = B.Image("Had", day).gameObject;
                signIn.qiandaoHadItems[i].SetActive(false);
                signIn.qiandaoCoinItems[i] = B.Image("Coin", day).gameObject;
                signIn.qiandaoUsableObjs[i] = B.Image("Usable", day).gameObject;
                signIn.qiandaoUsableObjs[i].SetActive(false);
            }
            B.Button("BtnSingle", signIn.qiandaoBg, signIn, "QianDaoSingleBtnClick");
            // Of the four sign-in buttons, only the double button is stored on TurkeyQianDao.
            signIn.qiandaoDoubleBtn = B.Button("BtnDouble", signIn.qiandaoBg, signIn, "QianDaoDoubleBtnClick").gameObject;
            B.Button("BtnClose", signIn.qiandaoBg, signIn, "QianDaoCloseClick");
            B.Button("BtnQianDao", go.transform, signIn, "QiandaoBtnClick");
            go.SetActive(true);
        }

        static void OnlineReward(Transform ui)
        {
            // Built inactive like SignIn and activated after all its fields are set.
            var go = Inactive("OnlineReward", ui, typeof(TurkeyOnlineReward));
            var online = go.GetComponent<TurkeyOnlineReward>();
            online.OnlinePanel = Panel("OnlinePanel", go.transform).transform;
            var bg = B.UI("Bg", online.OnlinePanel).transform;
            online.timerImg = B.Image("timerImg", bg);
            online.usableImgs = new Image[4];
            // Four reward slots, usable0 to usable3, all start hidden.
            for (int i = 0; i < 4; i++) { online.usableImgs[i] = B.Image("usable" + i, bg); online.usableImgs[i].gameObject.SetActive(false); }
            // timerTxt hangs on the root object outside the hidden panel, while timerTxt2 sits
            // inside it.
            online.timerTxt = B.Text("timerTxt", go.transform);
            online.timerTxt2 = B.Text("timerTxt2", bg);
            // rewardBtn and doubleBtn are given no target here and start hidden.
            online.rewardBtn = B.Button("rewardBtn", bg);
            online.rewardBtn.gameObject.SetActive(false);
            online.doubleBtn = B.Button("doubleBtn", bg);
            online.doubleBtn.gameObject.SetActive(false);
            online.tipsTxt = B.Text("tipsTxt", go.transform);
            online.tipsTxt.gameObject.SetActive(false);
            online.diamondObj = B.Image("diamond", bg).gameObject;
            online.diamondTxt = B.Text("diamondTxt", online.diamondObj.transform);
            B.Button("BtnOnline", go.transform, online, "OnLineRewardBtn");
            B.Button("BtnClose", bg, online, "OnLineCloseClick");
            go.SetActive(true);
        }

        static void Ads(Transform ui)
        {
            var go = Inactive("AdsManager", ui, typeof(TurkeyAdsManager));
            var ads = go.GetComponent<TurkeyAdsManager>();
            // isOpenAd is set while the object is still inactive, so it is already true when the
            // manager's Awake runs.
            ads.isOpenAd = true;
            ads.tipsTxt = B.Text("tipsTxt", go.transform);
            ads.tipsTxt.gameObject.SetActive(false);
            // These RectTransform casts need the UI objects to carry a RectTransform, or they
            // throw InvalidCastException.
            ads.commitPanel = (RectTransform)Panel("commitPanel", go.transform).transform;
            ads.commitBg = (RectTransform)B.UI("Bg", ads.commitPanel).transform;
            B.Button("BtnCommit", ads.commitBg, ads, "CommitBtnClick");
            B.Button("BtnClose", ads.commitBg, ads, "CommitPanelCloseClick");
            ads.redeemPanel = (RectTransform)Panel("redeemPanel", go.transform).transform;
            ads.redeemBg = (RectTransform)B.UI("Bg", ads.redeemPanel).transform;
            // The redeem input field sits in the hidden redeem panel, beside BtnRedeem.
            ads.redeemInput = B.UI("redeemInput", ads.redeemBg, typeof(InputField)).GetComponent<InputField>();
            B.Button("BtnRedeem", ads.redeemBg, ads, "RedeemBtnClick");
            B.Button("BtnClose", ads.redeemBg, ads, "RedeemPanelCloseClick");
            // BtnOpenRedeem, like BtnQianDao and BtnOnline, sits on the root object outside its
            // panel, so it is not hidden along with the panel.
            B.Button("BtnOpenRedeem", go.transform, ads, "RedeemOpenBtnClick");
            go.SetActive(true);
        }
    }
}
