// SpinJump's scenes: "SpinJumpChooseScene" (ChooseScene with its shop, rate, no-ad and gift panels),
// "SpinJumGameScene" (GameStat, SceneManager, MainCanvas/Game with GameScene, GameCtrl with the board
// prefabs, the tower, the ball, the audio) and the shop's "SpinJumpSkins/skin" prefab.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SpinJump;

namespace Host.Scenes
{
    public static class SpinJumpScenes
    {
        /// <summary>
        /// Builds the choose-scene UI on a new canvas with every panel created hidden; the buttons
        /// name the ChooseScene or GiftPackage method to call as a string, which the compiler
        /// cannot check against the real method name.
        /// </summary>
        public static void Choose()
        {
            Transform canvas = Build.Canvas();
            var choose = Build.UI("ChooseScene", canvas, typeof(ChooseScene)).GetComponent<ChooseScene>();
            // Health, Shop, Rate and NoAd all come from Panel, so each starts inactive and is
            // reached through its CanvasGroup.
            choose.HealthCG = Panel("Health", choose.transform);
            choose.ShopCG = Panel("Shop", choose.transform);
            // Content sits inside the hidden shop panel, so anything parented to it stays unseen
            // until the shop panel is activated.
            choose.skinParentTrans = Build.UI("Content", choose.ShopCG.transform).transform;
            choose.watchAdsGO = Build.Button("WatchAds", choose.ShopCG.transform, choose, "WatchAds").gameObject;
            Build.Button("Close", choose.ShopCG.transform, choose, "CloseShop");
            choose.RateCG = Panel("Rate", choose.transform);
            choose.noAdCG = Panel("NoAd", choose.transform);
            Build.Button("BtnShop", choose.transform, choose, "ShowShop");
            Build.Button("BtnRate", choose.transform, choose, "ShowRatePanel");

            GameObject giftPanel = Build.Image("Gift", choose.transform).gameObject;
            // The gift panel is deactivated before GiftPackage is added, so Unity holds back that
            // component's Awake until the panel is next activated, by which time the fields set
            // below are in place.
            giftPanel.SetActive(false);
            var gift = giftPanel.AddComponent<GiftPackage>();
            gift.promptText = Build.Text("Prompt", giftPanel.transform);
            gift.inputField = Build.UI("Input", giftPanel.transform, typeof(InputField)).GetComponent<InputField>();
            Build.Button("OK", giftPanel.transform, gift, "CheckPassword");
            Build.Button("Cancel", giftPanel.transform, gift, "CancelClick");
            gift.infoPanel = Build.Image("Info", giftPanel.transform).gameObject;
            gift.infoText = Build.Text("Text", gift.infoPanel.transform);
            // The gift panel and its info panel each have a button named "OK"; they are told apart
            // by their parents and by their targets, CheckPassword and IncentOk.
            Build.Button("OK", gift.infoPanel.transform, gift, "IncentOk");
            // The info panel is hidden only after its text and button are attached, and it sits
            // inside the already hidden gift panel.
            gift.infoPanel.SetActive(false);
        }

        /// <summary>
        /// Makes a UI object carrying a CanvasGroup, deactivates it, and returns the CanvasGroup so
        /// callers can store it in their CanvasGroup fields.
        /// </summary>
        static CanvasGroup Panel(string name, Transform parent)
        {
            GameObject panel = Build.UI(name, parent, typeof(CanvasGroup));
            panel.SetActive(false);
            return panel.GetComponent<CanvasGroup>();
        }

        /// <summary>A shop tile: the ball, the lock, the selection mark (hidden) and the price; tapping buys or selects.</summary>
        public static GameObject Skin()
        {
            // The tile is built with a null parent as a root object and returned whole.
            Button button = Build.Button("skin", null);
            var item = button.gameObject.AddComponent<SkinItem>();
            // Clicking the tile calls SkinItem.BuySkin.
            button.onClick.AddPersistentListener(item, "BuySkin");
            item.ballImage = Build.Image("Ball", button.transform);
            item.lockImage = Build.Image("Lock", button.transform, "SpinJumpSkins/lock");
            item.selectImage = Build.Image("Select", button.transform, "SpinJumpSkins/select");
            // Only the select mark starts hidden; the ball, the lock and the price text "60" show
            // on a fresh tile.
            item.selectImage.gameObject.SetActive(false);
            item.priceGO = Build.Text("Price", button.transform, "60").gameObject;
            return button.gameObject;
        }

        /// <summary>
        /// Creates the camera setup, the SceneManager, the hidden Game panel, the audio, the tower
        /// controller with its sixteen board prefabs and the ball, and attaches CameraFollow to the
        /// camera last, once the ball's Rigidbody exists.
        /// </summary>
        public static void Game()
        {
            Build.Object("GameStat", null, typeof(GameStat));
            Transform canvas = Build.Canvas("MainCanvas");
            // Camera.main is the enabled camera tagged MainCamera; it is moved to (0, 6, -10) and
            // later given CameraFollow.
            Camera camera = Camera.main;
            camera.transform.position = new Vector3(0f, 6f, -10f);

            var scenes = Build.Object("SceneManager", null, typeof(SpinJump.SceneManager)).GetComponent<SpinJump.SceneManager>();
            scenes.MainCanvas = canvas;
            scenes.URAnchor = Build.Object("URAnchor", null).transform;
            scenes.URAnchor.position = new Vector3(3.6f, 6.4f, 0f);

            GameObject panel = Build.UI("Game", canvas, typeof(CanvasGroup));
            var game = panel.AddComponent<GameScene>();
            game.UICamera = camera;
            var touch = Build.Image("Touch", panel.transform).gameObject.AddComponent<EventTrigger>();
            // The Touch image forwards pointer down, drag and pointer up to GameScene's PointDown,
            // Drag and PointUp.
            Build.Wire(touch, EventTriggerType.PointerDown, game, "PointDown");
            Build.Wire(touch, EventTriggerType.Drag, game, "Drag");
            Build.Wire(touch, EventTriggerType.PointerUp, game, "PointUp");
            // Each Data text gets a ShowGameData of the given DataType; the score text starts
            // hidden while the record stays visible, and the gold text is kept in no field.
            game.RecordText = Data("Record", panel.transform, GameManager.DataType.ScoreRecord);
            game.ScoreText = Data("Score", panel.transform, GameManager.DataType.Score);
            game.ScoreText.SetActive(false);
            Data("Gold", panel.transform, GameManager.DataType.Gold);
            Build.Button("Home", panel.transform, game, "ChangeScene");

            // BlackMask is itself a button that calls Restart, and it holds the Revive and Restart
            // buttons as children.
            game.BlackMask = Build.Button("BlackMask", panel.transform, game, "Restart").gameObject;
            game.ReviveTran = Build.Button("Revive", game.BlackMask.transform, game, "Revive").transform;
            game.RestartTran = Build.Button("Restart", game.BlackMask.transform, game, "Restart").transform;
            // The chained assignment sets both buttons' scale to zero, so they show nothing until
            // something scales them up.
            game.ReviveTran.localScale = game.RestartTran.localScale = Vector3.zero;
            game.BlackMask.SetActive(false);
            game.noAdCG = Panel("NoAd", panel.transform);
            game.ratePanel = Build.Image("RatePanel", panel.transform).gameObject;
            game.rateOkBtn = Build.Button("OK", game.ratePanel.transform, game, "RateClick");
            game.rateCloseBtn = Build.Button("Close", game.ratePanel.transform, game, "CloseRateClick");
            game.ratePanel.SetActive(false);
            // The whole Game panel, including the rate and no-ad panels inside it, is left
            // inactive.
            panel.SetActive(false);

            var audio = Build.Object("AudioManager", null, typeof(AudioManager)).GetComponent<AudioManager>();
            // AudioCp order: index 0 is Pass, 1 is Bounce, 2 is Die.
            audio.AudioCp = new[] { Resources.Load<AudioClip>("SpinJump/Pass"), Resources.Load<AudioClip>("SpinJump/Bounce"), Resources.Load<AudioClip>("SpinJump/Die") };

            Transform cylinder = Build.Object("Cylinder", null).transform;
            var ctrl = Build.Object("GameCtrl", null, typeof(GameCtrl)).GetComponent<GameCtrl>();
            ctrl.Cylinder = cylinder;
            // This one Board material is shared by every normal piece of every board.
            ctrl.NormalBoardM = new Material { name = "Board" };
            ctrl.BGEF = Build.Object("BGEF", ctrl.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            // A single mesh holding only bounds is shared by all pieces; the bounds are centred at
            // z = -2.2 with size 1.8 by 0.4 by 1.5, so a piece spans z from -2.95 to -1.45 before
            // its rotation.
            var piece = new Mesh { name = "Piece", bounds = new Bounds(new Vector3(0f, 0f, -2.2f), new Vector3(1.8f, 0.4f, 1.5f)) };
            ctrl.PrefBoard = new Board[16];
            // PrefBoard[i] is board i, so the number of Danger pieces grows with the index.
            for (int i = 0; i < 16; i++) ctrl.PrefBoard[i] = BoardPrefab(i, piece, ctrl.NormalBoardM);

            GameObject ball = Build.Object("Sphere", null, typeof(Rigidbody), typeof(SphereCollider));
            // The ball starts 4 units up at z = -2.2, the same depth as the centre of the piece
            // bounds.
            ball.transform.position = new Vector3(0f, 4f, -2.2f);
            ball.GetComponent<SphereCollider>().radius = 0.25f;
            ball.GetComponent<Rigidbody>().useGravity = false;
            var sphere = ball.AddComponent<Sphere>();
            sphere.SphereSkin = Build.Object("Skin", ball.transform, typeof(MeshRenderer), typeof(TrailRenderer)).transform;
            // The visible skin is half size, while the 0.25 collider radius is set on the parent
            // ball object.
            sphere.SphereSkin.localScale = Vector3.one * 0.5f;
            sphere.ballTrail = sphere.SphereSkin.GetComponent<TrailRenderer>();
            sphere.JumpEffect = Build.Object("JumpEffect", ball.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            sphere.PowerEF = Build.Object("PowerEF", ball.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            sphere.mMaterial = new Material { name = "Ball" };
            // The collision effect is a separate asset with its own SpriteRenderer, not a child of
            // the ball.
            sphere.SRCollisionEffect = Resources.BuildAsset(() => Build.Object("CollisionEffect", null, typeof(SpriteRenderer))).GetComponent<SpriteRenderer>();
            camera.gameObject.AddComponent<CameraFollow>().sphere = ball.GetComponent<Rigidbody>();
        }

        /// <summary>
        /// Makes a text carrying a ShowGameData of the given type and returns its GameObject rather
        /// than the Text.
        /// </summary>
        static GameObject Data(string name, Transform parent, GameManager.DataType type)
        {
            Text text = Build.Text(name, parent);
            text.gameObject.AddComponent<ShowGameData>().Type = type;
            return text.gameObject;
        }

        /// <summary>
        /// Board i: eight 45-degree pieces round the tower (each a box 2.2 out along -z, turned by its
        /// angle), the one at 0 left out as the gap; boards 4 and up turn i / 4 of them into Danger.
        /// </summary>
        static Board BoardPrefab(int id, Mesh piece, Material normal)
        {
            return Resources.BuildAsset(() =>
            {
                var board = Build.Object("Board" + id, null, typeof(Board));
                // k starts at 1, so the piece at 0 degrees is never built; seven pieces at 45, 90
                // and so on up to 315 degrees remain.
                for (int k = 1; k < 8; k++)
                {
                    GameObject p = Build.Object("40Piece" + k, board.transform, typeof(MeshRenderer), typeof(MeshCollider));
                    p.transform.localEulerAngles = new Vector3(0f, k * 45f, 0f);
                    p.GetComponent<MeshCollider>().sharedMesh = piece;
                    // && binds tighter than ||; for id = 9, pieces 2 and 5 are Danger and piece 7
                    // is not, and ids 0 to 3 have no Danger piece.
                    bool danger = k == 2 && id >= 4 || k == 5 && id >= 8 || k == 7 && id >= 12;
                    if (danger) p.tag = "Danger";
                    // Each Danger piece gets its own new Material, while all normal pieces share
                    // the one passed in.
                    p.GetComponent<MeshRenderer>().material = danger ? new Material { name = "Danger" } : normal;
                }
                return board;
            }).GetComponent<Board>();
        }
    }
}
