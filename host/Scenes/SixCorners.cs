// Scene "SixCornersGameScene": the GameController (GameManager, MusicCtrl, GameAddSet, GameEggsCtrl)
// and the UICamera holding the sixteen screens of GameManager.Scenes in SceneName order with their
// controllers, the piece controls, the tk2d buttons naming their handlers, the tips and the score labels.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SixCornersProject;
using SixCornersProject.SixMap;

namespace Host.Scenes
{
    public static class SixCorners
    {
        public static void Build()
        {
            var camera = Scenes.Build.Object("Main Camera", null, typeof(Camera));
            camera.tag = "MainCamera";
            camera.GetComponent<Camera>().orthographicSize = 6.4f; // 100 pixels a unit on the 1280-high screen
            Scenes.Build.Object("EventSystem", null, typeof(EventSystem));

            var controller = Scenes.Build.Object("GameController", null, typeof(GameManager), typeof(MusicCtrl), typeof(GameAddSet), typeof(GameEggsCtrl), typeof(TJSDKOLD));
            controller.tag = "GameController";
            var ui = Scenes.Build.Object("UICamera", null, typeof(Camera));

            var gm = controller.GetComponent<GameManager>();
            gm.UICamera = ui.GetComponent<Camera>();
            gm.mFont = Resources.Load<Font>("SixCorners/Font");
            gm.MapPrefab = SixCornersPrefabs.Cell();
            gm.Skin = new tk2dSpriteCollection[5];
            for (int i = 0; i < 5; i++)
                gm.Skin[i] = new tk2dSpriteCollection { name = "Skin" + i, spriteCollection = new tk2dSpriteCollectionData { name = "Skin" + i } };
            gm.NoClick = Scenes.Build.Object("NoClick", ui.transform);
            gm.NoClick.SetActive(false);
            var tips = Scenes.Build.UI("Tips", ui.transform, typeof(TipsCtrl)).GetComponent<TipsCtrl>();
            tips.cg = Scenes.Build.UI("Tip", tips.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
            tips.t = Scenes.Build.Text("Text", tips.cg.transform);
            tips.cg.gameObject.SetActive(false);
            gm.Tips = tips;

            var music = controller.GetComponent<MusicCtrl>();
            music.AudioCp = Clips("Cp", 12);
            music.AudioEx = Clips("Ex", 5);
            music.AudioBGM = Clips("BGM", 2);

            var screens = new GameObject[16];
            foreach (GameManager.SceneName s in Enum.GetValues(typeof(GameManager.SceneName)))
                screens[(int)s] = Scenes.Build.Object(s.ToString(), ui.transform);
            gm.Scenes = screens;

            var classic = Classic(screens[(int)GameManager.SceneName.Classic], music);
            Title(screens[(int)GameManager.SceneName.Title], classic, gm);
            Battle(screens[(int)GameManager.SceneName.Battle]);
            Finish(screens[(int)GameManager.SceneName.Finish]);
            Rank(screens[(int)GameManager.SceneName.Rank]);
            Profile(screens[(int)GameManager.SceneName.DataScene]);
            Skin(screens[(int)GameManager.SceneName.Skin]);
            Shop(screens[(int)GameManager.SceneName.Shop]);
            Exchange(screens[(int)GameManager.SceneName.Exchange]);
            SixCornersProject.Loading loading = screens[(int)GameManager.SceneName.Loading].AddComponent<SixCornersProject.Loading>();
            loading.Loadim = Scenes.Build.Object("Loadim", loading.transform);
            loading.Cover = Scenes.Build.Object("Cover", loading.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            screens[(int)GameManager.SceneName.Login].AddComponent<LoginCtrl>().GuestTip = Scenes.Build.Object("GuestTip", screens[(int)GameManager.SceneName.Login].transform);
            var gift = screens[(int)GameManager.SceneName.GiftDetail];
            Label("num_t", Scenes.Build.Object("coin", Scenes.Build.Object("Tips", Scenes.Build.Object("Canvas", gift.transform).transform).transform).transform);
            Label("tip_t", gift.transform.Find("Canvas/Tips"));
            gift.AddComponent<GiftDetailCtrl>();
            foreach (var s in screens) s.SetActive(false);
        }

        static AudioClip[] Clips(string kind, int count)
        {
            var clips = new AudioClip[count];
            for (int i = 0; i < count; i++) clips[i] = Resources.Load<AudioClip>("SixCorners/Audio/" + kind + i);
            return clips;
        }

        public static TextMesh Label(string name, Transform parent, string text = "")
        {
            var label = Scenes.Build.Object(name, parent, typeof(TextMesh)).GetComponent<TextMesh>();
            label.text = text;
            return label;
        }

        /// <summary>A label that shows one of the player's values (CheckData).</summary>
        static TextMesh Data(string name, Transform parent, GameManager.DataID id)
        {
            var label = Label(name, parent);
            label.gameObject.AddComponent<CheckData>().id = id;
            return label;
        }

        public static tk2dSprite Sprite(string name, Transform parent)
        {
            return Scenes.Build.Object(name, parent, typeof(MeshRenderer), typeof(tk2dSprite)).GetComponent<tk2dSprite>();
        }

        /// <summary>
        /// A tk2d button: its collider, in the screen's top bar off the board (the tiles' ray would
        /// hit it before a cell), and the press and click messages it sends to the target.
        /// </summary>
        public static GameObject Item(string name, Transform parent, Component target, string click, string down = "BtnDown")
        {
            var go = Scenes.Build.Object(name, parent, typeof(MeshRenderer), typeof(tk2dSprite), typeof(BoxCollider), typeof(tk2dUIItem));
            go.transform.position = new Vector3(0f, 5.8f, 0f);
            var item = go.GetComponent<tk2dUIItem>();
            item.sendMessageTarget = target.gameObject;
            item.SendMessageOnClickMethodName = click;
            item.SendMessageOnDownMethodName = down;
            return go;
        }

        static ClassicCtrl Classic(GameObject screen, MusicCtrl music)
        {
            var c = screen.AddComponent<ClassicCtrl>();
            c.MapCollection = Scenes.Build.Object("MapCollection", screen.transform).transform;
            c.HexCircle = Scenes.Build.Object("HexCircle", screen.transform);
            c.rh = Piece("Hex", screen.transform, false, true);
            c.RBAnim = Scenes.Build.Object("RBAnim", screen.transform);
            c.RBicon = Sprite("RBicon", screen.transform);
            c.RBObj = new[] { Scenes.Build.Object("RB0", screen.transform), Scenes.Build.Object("RB1", screen.transform), Scenes.Build.Object("RB2", screen.transform) };
            c.removeAD = Scenes.Build.Object("RemoveAD", screen.transform);
            c.ResurrectionBoard = Scenes.Build.Object("ResurrectionBoard", screen.transform);
            c.TRt = Label("TRt", c.ResurrectionBoard.transform, "5");
            c.TRB = Label("TRB", c.ResurrectionBoard.transform);
            c.Circle = Scenes.Build.Image("Circle", c.ResurrectionBoard.transform);
            Item("Btn_Resurrection", c.ResurrectionBoard.transform, c, "Btn_Resurrection");
            c.ResurrectionBoard.SetActive(false);
            var back = Item("Btn_Back", screen.transform, c, "Btn_Back");
            var rubbish = Item("Btn_Rubbish", screen.transform, c, "Btn_Rubbish");
            music.SPsound = Item("Btn_Sound", screen.transform, music, "Btn_Sounds", "").GetComponent<tk2dSprite>();
            Data("Score", screen.transform, GameManager.DataID.CurrentScore);
            Data("Record", screen.transform, GameManager.DataID.ClassicRecord);
            Data("Rubbish", screen.transform, GameManager.DataID.RubbishNum);
            Data("Coin", screen.transform, GameManager.DataID.CoinNum);
            Data("Stars", screen.transform, GameManager.DataID.CurrentStarNum);

            var star = Scenes.Build.Object("StarEx", screen.transform, typeof(Animation), typeof(StarExplain));
            star.GetComponent<StarExplain>().ExPos = Scenes.Build.Object("ExPos", star.transform, typeof(MeshRenderer)).transform;
            Item("Btn_Close", star.transform, c, "CloseStarE");
            star.SetActive(false);
            c.StarEx = star;

            var teach = Scenes.Build.Object("Teach", screen.transform, typeof(Animation), typeof(TeachCtrl)).GetComponent<TeachCtrl>();
            teach.Finger = Scenes.Build.Object("Finger", teach.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            teach.click = Scenes.Build.Object("Click", teach.transform, typeof(SpriteRenderer), typeof(Animation)).GetComponent<SpriteRenderer>();
            teach.t = Label("Text", teach.transform);
            teach.Btn_back = back;
            teach.Btn_Rubbish = rubbish;
            teach.BtnHex1 = Scenes.Build.Object("BtnHex1", teach.transform);
            teach.BtnHex2 = Scenes.Build.Object("BtnHex2", teach.transform);
            teach.gameObject.SetActive(false);
            c.Teach = teach;
            return c;
        }

        /// <summary>
        /// A piece (RandomHex) with its two tiles, its light and its rubbish-bin animation, and the
        /// touch area below the board that the player drags it by (the opponent's has no UIEvents).
        /// </summary>
        static RandomHex Piece(string name, Transform screen, bool opponent, bool player)
        {
            var rh = Scenes.Build.Object(name, screen, typeof(RandomHex)).GetComponent<RandomHex>();
            rh.transform.position = new Vector3(0f, opponent ? 4.5f : -3.5f, 0f);
            rh.bo_Opponent = opponent;
            rh.Hex_Light = Scenes.Build.Object("Light", rh.transform);
            rh.mHex = new Hexagon[2];
            for (int i = 0; i < 2; i++)
            {
                rh.mHex[i] = Sprite("Hex" + i, rh.transform).gameObject.AddComponent<Hexagon>();
                rh.mHex[i].gameObject.SetActive(false);
            }
            var control = Scenes.Build.Object(name + "Ctrl", screen, typeof(BoxCollider));
            control.transform.position = rh.transform.position;
            control.GetComponent<BoxCollider>().size = new Vector3(2.5f, 2.5f, 0.2f);
            if (player) control.AddComponent<UIEvents>();
            rh.BtnCtrl = control;
            rh.RubbishAnim = Scenes.Build.Object(name + "Rubbish", screen, typeof(Animation));
            rh.rubbish1 = Scenes.Build.Object("Rubbish1", rh.RubbishAnim.transform);
            rh.rubbish2 = Scenes.Build.Object("Rubbish2", rh.RubbishAnim.transform);
            rh.gameObject.SetActive(false);
            return rh;
        }

        static void Title(GameObject screen, ClassicCtrl classic, GameManager gm)
        {
            var t = screen.AddComponent<TitleCtrl>();
            t.Teach = classic.Teach;
            t.ShowTrial = Scenes.Build.Object("ShowTrial", screen.transform);
            t.Btn_BackGameMain = Scenes.Build.Button("Btn_BackGameMain", null);
            t.Btn_BackGameMain.transform.SetParent(screen.transform, false);
            Item("Btn_Classic", screen.transform, t, "ClassicClick");
            Item("Btn_Battle", screen.transform, t, "BattleClick");
            Item("Btn_Rank", screen.transform, t, "OpenRank");
            Item("Btn_Skin", screen.transform, t, "OpenSkin");
            Item("Btn_Data", screen.transform, t, "OpenData");
            Item("Btn_Shop", screen.transform, t, "OpenShop");
            Item("Btn_Exchange", screen.transform, t, "OpenExchange");
            Data("Coin", screen.transform, GameManager.DataID.CoinNum);

            var gift = Item("Gift", screen.transform, t, "GetGiftBtn", "BtnDown");
            gift.SetActive(false); // wakes with its labels set, as the scene holds them
            gift.AddComponent<tk2dSpriteAnimator>();
            var daily = gift.AddComponent<DailyGift>();
            gift.GetComponent<tk2dUIItem>().sendMessageTarget = gift;
            daily.LeftTime = Label("LeftTime", gift.transform);
            daily.shopLeftTime = Label("ShopLeftTime", gift.transform);
            gift.SetActive(true);
            t.gift = gift;
            gm.DailyGift = gift;

            var match = Scenes.Build.UI("Matching", screen.transform, typeof(CanvasGroup), typeof(Matching)).GetComponent<Matching>();
            match.MatchSuccess = Scenes.Build.Object("MatchSuccess", match.transform);
            match.MatchSuccess.SetActive(false);
            match.Btn_Cancel = Item("Btn_Cancel", match.transform, match, "Btn_Close").GetComponent<BoxCollider>();
            match.CG2 = Scenes.Build.UI("CG2", match.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
            match.ColorBoard = Scenes.Build.Image("ColorBoard", match.transform);
            match.MatchingTime = Scenes.Build.Text("MatchingTime", match.transform);
            match.MatchingTime2 = Scenes.Build.Text("MatchingTime2", match.transform);
            match.BPHeadIm = Scenes.Build.Image("BPHeadIm", match.transform);
            match.BPHeadIm2 = Scenes.Build.Image("BPHeadIm2", match.transform);
            match.BPHeadIm3 = Scenes.Build.Image("BPHeadIm3", match.transform);
            match.BPInfo = new[] { Label("Age", match.transform), Label("Name", match.transform), Label("City", match.transform) };
            match.BPInfo2 = new[] { Label("Age2", match.transform), Label("Name2", match.transform) };
            match.BPInfo3 = Label("Name3", match.transform);
            match.BPGender = Sprite("Gender", match.transform);
            match.BPGender2 = Sprite("Gender2", match.transform);
            match.gameObject.SetActive(false);
            t.MatchScene = match.gameObject;
        }

        static void Battle(GameObject screen)
        {
            var b = screen.AddComponent<BattleCtrl>();
            b.BP = screen.AddComponent<BattlePlayer>();
            b.Player1 = Scenes.Build.Object("Player1", screen.transform).transform;
            b.Player2 = Scenes.Build.Object("Player2", screen.transform).transform;
            b.P1HeadIm = Scenes.Build.Image("P1HeadIm", b.Player1);
            b.T_P1hp = Label("HP", b.Player1);
            b.T_P2hp = Label("HP", b.Player2);
            b.HpClipped1 = new[] { Bar("Bar", b.Player1), Bar("BarBack", b.Player1) };
            b.HpClipped2 = new[] { Bar("Bar", b.Player2), Bar("BarBack", b.Player2) };
            b.TLCT = Label("TLCT", screen.transform);
            b.T_lefttime = Label("LeftTime", screen.transform);
            b.NeedGold = Label("NeedGold", screen.transform);
            b.HexCircle = Scenes.Build.Object("HexCircle", screen.transform);
            b.HexCircle2 = Scenes.Build.Object("HexCircle2", screen.transform);
            b.MapCollection = Scenes.Build.Object("MapCollection", screen.transform).transform;
            b.rh = Piece("Hex", screen.transform, false, true);
            b.rh2 = Piece("Hex2", screen.transform, true, false);
            Item("Btn_Back", screen.transform, b, "Btn_Back");
            Item("Btn_Rubbish", screen.transform, b, "Btn_Rubbish");
        }

        static tk2dClippedSprite Bar(string name, Transform parent)
        {
            return Scenes.Build.Object(name, parent, typeof(MeshRenderer), typeof(tk2dClippedSprite)).GetComponent<tk2dClippedSprite>();
        }

        static void Finish(GameObject screen)
        {
            var f = screen.AddComponent<FinishCtrl>();
            f.board = Scenes.Build.Object("Board", screen.transform);
            f.tm = Label("Text", screen.transform);
            f.cover = Scenes.Build.Object("Cover", screen.transform, typeof(MeshRenderer));
            Data("Score", screen.transform, GameManager.DataID.CurrentScore);
            Data("Record", screen.transform, GameManager.DataID.ClassicRecord);
            Item("ReStart", screen.transform, f, "ReStart");
            Item("Btn_Again", screen.transform, f, "Btn_Again");
            Item("Btn_Back", screen.transform, f, "Btn_Back");

            var share = Scenes.Build.Object("Share", screen.transform).AddComponent<ShareCtrl>();
            share.MapPrefab = SixCornersPrefabs.ShareCell();
            share.MapBoard = Scenes.Build.Object("MapBoard", share.transform).transform;
            share.QRcode = Scenes.Build.Object("QRcode", share.transform);
            share.Btn = Scenes.Build.Object("Btn", share.transform);
            share.rateGo = Scenes.Build.Object("Rate", share.transform);
            Item("Btn_Rate", share.rateGo.transform, f, "Btn_Rate");
            Item("Btn_Close", share.rateGo.transform, f, "Btn_Close");
            share.rateGo.SetActive(false);
            share.NewRecord = Scenes.Build.Object("NewRecord", share.transform);
            share.Reward = Scenes.Build.Object("Reward", share.transform);
            share.ShareGold = Scenes.Build.Text("ShareGold", share.transform);
            share.c = Scenes.Build.Object("ShareCamera", share.transform, typeof(Camera)).GetComponent<Camera>();
            share.gameObject.SetActive(false);
            f.ShareTexture = share;

            var bb = Scenes.Build.Object("BattleBoard", screen.transform).AddComponent<BattleBoard>();
            bb.Board1 = Scenes.Build.Object("Board1", bb.transform);
            bb.Board2 = Scenes.Build.Object("Board2", bb.transform);
            bb.Success = Scenes.Build.Object("Success", bb.Board1.transform);
            bb.Fail = Scenes.Build.Object("Fail", bb.Board1.transform);
            bb.Arrow = Sprite("Arrow", bb.Board1.transform);
            bb.Trsocre = Label("Score", bb.Board1.transform);
            bb.ShareGold = Scenes.Build.Text("ShareGold", bb.Board1.transform);
            bb.Btn_WatchAdv = Scenes.Build.Object("Btn_WatchAdv", bb.Board1.transform);
            bb.TWatchAdv = Label("Text", bb.Btn_WatchAdv.transform);
            bb.EFSuccess = Scenes.Build.Object("EFSuccess", bb.Board1.transform).transform;
            bb.EFFail = Scenes.Build.Object("EFFail", bb.Board1.transform).transform;
            bb.Tips = Label("Tips", bb.Board1.transform);
            bb.Reward = Scenes.Build.Object("Reward", bb.Board1.transform);
            bb.gameObject.SetActive(false);
            f.BattleBoard = bb.gameObject;
        }

        static void Rank(GameObject screen)
        {
            var r = screen.AddComponent<RankCtrl>();
            r.ull = Scenes.Build.Object("List", screen.transform, typeof(tk2dUIScrollableArea)).GetComponent<tk2dUIScrollableArea>();
            r.rp = SixCornersPrefabs.RankRow();
            r.ClassicContent = Scenes.Build.Object("ClassicContent", r.ull.transform).transform;
            r.BattleContent = Scenes.Build.Object("BattleContent", r.ull.transform).transform;
            r.MyRank = Label("MyRank", screen.transform);
            r.MyScore = Label("MyScore", screen.transform);
            r.Btn_showC = Item("Btn_showC", screen.transform, r, "ShowClassicRank").GetComponent<tk2dSprite>();
            r.Btn_showB = Item("Btn_showB", screen.transform, r, "ShowBattleRank").GetComponent<tk2dSprite>();
            r.choose = Scenes.Build.Object("Choose", screen.transform).transform;
            Item("Btn_Close", screen.transform, r, "Close");
        }

        static void Profile(GameObject screen)
        {
            var d = screen.AddComponent<DataScene>();
            d.Board1 = Scenes.Build.Object("Board1", screen.transform);
            d.Board2 = Scenes.Build.Object("Board2", screen.transform);
            d.EditorMode = Scenes.Build.Object("EditorMode", d.Board2.transform);
            d.CommonMode = Scenes.Build.Object("CommonMode", d.Board2.transform);
            d.NameMask = Scenes.Build.UI("NameMask", d.Board2.transform, typeof(Mask)).GetComponent<Mask>();
            d.EditorName = Field("EditorName", d.NameMask.transform, d, "NameEditorEnd");
            d.EditorAge = Field("EditorAge", d.Board2.transform, d, "AgeEditorEnd");
            d.Btn_Gender = Item("Btn_Gender", d.Board2.transform, d, "ChangeGender").GetComponent<tk2dSprite>();
            Item("Btn_Edit", d.CommonMode.transform, d, "EditorClick");
            Item("Btn_Check", d.EditorMode.transform, d, "CheckClick");
            Item("Btn_Close", d.Board2.transform, d, "Close");
            Data("Name", d.CommonMode.transform, GameManager.DataID.MyName);
        }

        static InputField Field(string name, Transform parent, Component target, string endEdit)
        {
            var field = Scenes.Build.UI(name, parent, typeof(InputField)).GetComponent<InputField>();
            field.onEndEdit.AddPersistentListener(target, endEdit);
            return field;
        }

        static void Skin(GameObject screen)
        {
            var s = screen.AddComponent<SkinCtrl>();
            s.Title = Scenes.Build.Object("SkinTitle", screen.transform);
            s.title1 = Label("Title1", s.Title.transform);
            s.title2 = Label("Title2", s.Title.transform);
            s.uimask = s.Title.AddComponent<tk2dUIMask>();
            s.ShowBG = Scenes.Build.Object("ShowBG", screen.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            s.SkinIcon = new GameObject[5];
            s.SkinBG = new UnityEngine.Sprite[5];
            for (int i = 0; i < 5; i++)
            {
                s.SkinIcon[i] = Item(i.ToString(), screen.transform, s, "Btn_ShowSkin");
                s.SkinIcon[i].AddComponent<SkinSign>().st = (SkinCtrl.SkinType)i;
                s.SkinBG[i] = Scenes.Build.Art("SixCorners/SkinBG" + i);
            }
            s.choose = Scenes.Build.Object("Choose", screen.transform).transform;
            s.use = Scenes.Build.Object("Use", screen.transform).transform;
            var use = Item("Btn_Skin", screen.transform, s, "Btn_Skin");
            s.Btn_title = Label("Text", use.transform);
            s.NeedGold = Label("NeedGold", use.transform);
            s.TrialTime = Label("TrialTime", use.transform);
            Item("Btn_Close", screen.transform, s, "Close");
            Data("Coin", screen.transform, GameManager.DataID.CoinNum);
        }

        static void Shop(GameObject screen)
        {
            var s = screen.AddComponent<ShopCtrl>();
            s.board = Scenes.Build.Object("Board", screen.transform);
            s.tip = Scenes.Build.Object("Tip", screen.transform);
            s.tip.SetActive(false);
            foreach (var price in new[] { "6", "12", "18", "30", "98" }) Item(price, s.board.transform, s, "Btn_Buy");
            s.Bt_Gift = new DailyGift[2];
            for (int i = 0; i < 2; i++)
            {
                var gift = Item("Gift" + i, s.board.transform, s, i == 0 ? "GetDailyGift" : "", "");
                gift.GetComponent<tk2dUIItem>().sendMessageTarget = gift;
                gift.SetActive(false);
                gift.AddComponent<tk2dSpriteAnimator>();
                s.Bt_Gift[i] = gift.AddComponent<DailyGift>();
                s.Bt_Gift[i].LeftTime = Label("LeftTime", gift.transform);
                s.Bt_Gift[i].shopLeftTime = Label("ShopLeftTime", gift.transform);
                gift.SetActive(true);
            }
            s.Bt_Gift[1].gameObject.SetActive(false);
            Item("Btn_Close", s.board.transform, s, "Close");
        }

        static void Exchange(GameObject screen)
        {
            var e = screen.AddComponent<ExChangePanel>();
            e.inputField = Field("Input", screen.transform, e, "EditEnd");
            Item("Btn_Close", screen.transform, e, "CloseScene");
        }
    }
}
