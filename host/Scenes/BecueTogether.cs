// Scene "BecueTogetherGameScene": QuitGame (the back key), GameManager, AudioManager, the root SpriteManager with the game's
// sprite keys, the screen stack (BecueTogether.SceneManager) and MainCanvas with the Title, Game
// (with GameCtrl), Finish, KnifeShop and Setting screens, wired as the Inspector would.
using System;
using System.Collections.Generic;
using System.Linq;
using BecueTogether;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using B = Host.Scenes.Build;

namespace Host.Scenes
{
    /// <summary>
    /// Builds the objects in a fixed order: root objects first, then MainCanvas and the screen
    /// stack, then each screen as a child of the canvas. Each helper below is handed its parent
    /// explicitly and fills the fields of the component it creates, so a screen method only needs
    /// the canvas transform passed to it.
    /// </summary>
    public static class BecueTogetherScene
    {
        /// <summary>
        /// Number of knife skins, used in three places that must agree: sprite keys knife-000 to
        /// knife-007, shop pages Knife0 to Knife7, and the shop content width of 720 × 8 = 5760.
        /// Each added skin also adds a key under Barbecue/KnifeSkin.
        /// </summary>
        const int Knives = 8;

        public static void Build()
        {
            var camera = B.Object("Main Camera", null, typeof(Camera));
            // Camera.main finds the camera by this tag, so code that reads Camera.main gets this
            // object.
            camera.tag = "MainCamera";
            B.Object("EventSystem", null, typeof(UnityEngine.EventSystems.EventSystem));
            B.Object("QuitGame", null, typeof(QuitGame));
            // GameManager, AudioManager and SpriteManager share one object, so GetComponent on any
            // one of them reaches the other two.
            var manager = B.Object("GameManager", null, typeof(GameManager), typeof(AudioManager), typeof(SpriteManager));
            // Loads sixteen clips, Barbecue/Sound0 through Barbecue/Sound15, in order, so
            // AudioCp[i] holds Sound i.
            manager.GetComponent<AudioManager>().AudioCp = Enumerable.Range(0, 16).Select(i => Resources.Load<AudioClip>("Barbecue/Sound" + i)).ToArray();
            Sprites(manager.GetComponent<SpriteManager>());

            Transform canvas = B.UI("MainCanvas", null, typeof(UnityEngine.Canvas)).transform;
            var screens = B.Object("SceneManager", null, typeof(BecueTogether.SceneManager), typeof(Animation)).GetComponent<BecueTogether.SceneManager>();
            screens.MainCanvas = canvas;
            // ChangeAnim is the Animation added to the screen stack's own object on the line
            // above.
            screens.ChangeAnim = screens.GetComponent<Animation>();
            screens.URAnchor = B.Object("URAnchor", null).transform;
            screens.URAnchor.position = new Vector3(3.6f, 6.4f, 0f);

            // The screens are built after the stack's fields are set. They sit under MainCanvas in
            // this order, which is also the order tree prints them.
            Title(canvas);
            Game(canvas);
            Finish(canvas);
            Shop(canvas);
            Setting(canvas);
        }

        /// <summary>
        /// Fills two parallel arrays: keys[i] is a lookup name and sprites[i] is its art. Both are
        /// built from the same list, so they always have the same length and order.
        /// </summary>
        static void Sprites(SpriteManager sprites)
        {
            var keys = new List<string> { "Hamburger.png", "Coffee.png", "Pizza.png", "Glass.png", "CommonGlass.png" };
            // The {0:000} format pads to three digits, so k = 3 gives "KnifeSkin/knife-003.png".
            for (int k = 0; k < Knives; k++) keys.Add(string.Format("KnifeSkin/knife-{0:000}.png", k));
            // The stage bound includes MaxStage. Stages 0 to MaxStage each have five layers with
            // three keys per layer, giving 5 + Knives + (MaxStage + 1) × 15 keys in all.
            for (int s = 0; s <= GameCtrl.MaxStage; s++)
                for (int l = 0; l < 5; l++)
                {
                    // For s = 2 and l = 4, the three keys are "Stage/2-4.png", "Stage/2-4-0.png"
                    // and "Stage/2-4 mini.png".
                    keys.Add(string.Format("Stage/{0}-{1}.png", s, l));
                    keys.Add(string.Format("Stage/{0}-{1}-0.png", s, l));
                    keys.Add(string.Format("Stage/{0}-{1} mini.png", s, l));
                }
            sprites.keys = keys.ToArray();
            // The art path drops ".png" and adds the Barbecue/ prefix, while the key keeps the
            // extension. For example, the key "Stage/2-4 mini.png" loads "Barbecue/Stage/2-4
            // mini".
            sprites.sprites = keys.Select(k => B.Art("Barbecue/" + k.Replace(".png", ""))).ToArray();
        }

        static T Screen<T>(string name, Transform canvas) where T : SceneCtrl
        {
            var screen = B.UI(name, canvas, typeof(CanvasGroup), typeof(T));
            // Every screen starts inactive. Player's Find and tree skip inactive objects, so a
            // path such as MainCanvas/Title/BtnStart only resolves after something activates that
            // screen.
            screen.SetActive(false);
            return screen.GetComponent<T>();
        }

        static void Title(Transform canvas)
        {
            var title = Screen<TitleScene>("Title", canvas);
            title.KnifeTran = B.Object("Knife", title.transform).transform;
            // Each button gets the screen as its target and a handler name as a string. The
            // button's own name is the path segment that Player's click command uses.
            B.Button("BtnStart", title.transform, title, "ChangeToGame");
            B.Button("BtnSetting", title.transform, title, "OpenSetting");
            B.Button("BtnKnifeShop", title.transform, title, "OpenKnifeShop");
            // Data adds a Text with a ShowGameData of the given type. The same type can appear on
            // several screens: Gold, for instance, is on Title, Game and KnifeShop, each with its
            // own Text.
            Data("Gold", title.transform, GameManager.DataType.Gold);
            Data("RecordStage", title.transform, GameManager.DataType.RecordStage);
            Data("RecordScore", title.transform, GameManager.DataType.RecordScore);
        }

        static void Game(Transform canvas)
        {
            var game = Screen<GameScene>("Game", canvas);
            // Five images, LvPoint0 to LvPoint4, are kept in index order.
            game.LvPointsArray = Enumerable.Range(0, 5).Select(i => B.Image("LvPoint" + i, game.transform)).ToArray();
            game.UIKnifeGroup = B.UI("UIKnifeGroup", game.transform).transform;
            B.Image("UIKnife", game.UIKnifeGroup, "Barbecue/UIKnife");
            game.BossProgress = B.UI("BossProgress", game.transform);
            game.BossProgressImg = B.Image("Fill", game.BossProgress.transform);
            game.Coffee = B.UI("Coffee", game.BossProgress.transform).transform;
            Data("Score", game.transform, GameManager.DataType.Score);
            Data("Gold", game.transform, GameManager.DataType.Gold);
            Data("Stage", game.transform, GameManager.DataType.Stage);

            // GameCtrl lives on a child of the Game screen, so it is active only while that screen
            // is. The Shoot button is parented to the screen but is given GameCtrl as its target.
            var ctrl = B.Object("GameCtrl", game.transform, typeof(GameCtrl)).GetComponent<GameCtrl>();
            B.Button("Shoot", game.transform, ctrl, "Shoot");
            ctrl.BossCircleObj = B.Object("BossCircle", ctrl.transform, typeof(SpriteRenderer));
            // Fifteen colour entries, all white.
            ctrl.HitEFColorArray = Enumerable.Repeat(Color.white, 15).ToArray();
            ctrl.SRWhite = B.Object("White", ctrl.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            // The White renderer starts hidden.
            ctrl.SRWhite.gameObject.SetActive(false);
            ctrl.PSExplodeEF = B.Object("ExplodeParticles", ctrl.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            ctrl.ExplodeEF = Anim("Explode", ctrl.transform);
            ctrl.HitKnifeEF = Anim("HitKnife", ctrl.transform);
            ctrl.BossUIAnim = Anim("BossUI", ctrl.transform);
            ctrl.BossUIAnim2 = Anim("BossUI2", ctrl.transform);
            ctrl.Anim_light = B.Object("Light", ctrl.transform).transform;
            ctrl.Anim_taptip = B.Object("TapTip", ctrl.transform).transform;
            // NewKnife is parented to the Game screen, unlike the effects above, which sit under
            // GameCtrl.
            ctrl.Anim_knife = B.Image("NewKnife", game.transform);
            // BuildAsset is given the factory methods below, not built objects. Each Pref_ field
            // then holds the Knife, Circle or Tomato component of the object that comes back.
            ctrl.Pref_Knife = Resources.BuildAsset(Knife).GetComponent<Knife>();
            ctrl.Pref_Circle = Resources.BuildAsset(Circle).GetComponent<Circle>();
            ctrl.Pref_Tomato = Resources.BuildAsset(Tomato).GetComponent<Tomato>();
        }

        static Animation Anim(string name, Transform parent) { return B.Object(name, parent, typeof(Animation)).GetComponent<Animation>(); }

        static void Data(string name, Transform parent, GameManager.DataType type)
        {
            B.Text(name, parent).gameObject.AddComponent<ShowGameData>().Type = type;
        }

        /// <summary>The knife prefab: tagged "Knife", a box trigger reaching down from its pivot, a kinematic body.</summary>
        static GameObject Knife()
        {
            var go = B.Object("Knife", null, typeof(Animation), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Knife));
            go.tag = "Knife";
            // A kinematic body is not moved by the physics step, but its trigger can still report
            // contacts.
            go.GetComponent<Rigidbody2D>().isKinematic = true;
            var box = go.GetComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(0.3f, 1.8f);
            // The box is 0.3 wide and 1.8 tall, and its centre is 0.6 below the pivot. It
            // therefore spans y from -1.5 to 0.3 around the pivot, with most of it below.
            box.offset = new Vector2(0f, -0.6f);
            var knife = go.GetComponent<Knife>();
            knife.HitEf = B.Object("HitEf", go.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            knife.KnifeImg = B.Object("KnifeImg", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            // Three food renderers, Food0 to Food2, all start hidden.
            knife.FoodImg = Enumerable.Range(0, 3).Select(i =>
            {
                var food = B.Object("Food" + i, go.transform, typeof(SpriteRenderer));
                food.SetActive(false);
                return food.GetComponent<SpriteRenderer>();
            }).ToArray();
            return go;
        }

        static GameObject Circle()
        {
            var go = B.Object("Circle", null, typeof(Circle));
            var circle = go.GetComponent<Circle>();
            circle.CircleImg = B.Object("CircleImg", go.transform, typeof(SpriteRenderer), typeof(Animator)).GetComponent<SpriteRenderer>();
            circle.CircleImg2 = B.Object("CircleImg2", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            circle.EyesObj = B.Object("Eyes", go.transform, typeof(Animator));
            // Eyes starts hidden.
            circle.EyesObj.SetActive(false);
            return go;
        }

        static GameObject Tomato()
        {
            var go = B.Object("Tomato", null, typeof(Tomato));
            var tomato = go.GetComponent<Tomato>();
            tomato.SRExplode = B.Object("Explode", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            tomato.SRExplode.gameObject.SetActive(false);
            tomato.RbPieces1 = B.Object("Piece1", go.transform, typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
            tomato.RbPieces2 = B.Object("Piece2", go.transform, typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
            // A chained assignment sets both pieces to kinematic.
            tomato.RbPieces1.isKinematic = tomato.RbPieces2.isKinematic = true;
            return go;
        }

        static void Finish(Transform canvas)
        {
            var finish = Screen<FinishScene>("Finish", canvas);
            // The Finish screen holds two CanvasGroups, Resurrect and a panel also named Finish.
            // Paths therefore repeat the name, as in MainCanvas/Finish/Finish/Bottom/BtnRestart.
            finish.ResurrectCG = B.UI("Resurrect", finish.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
            finish.ContinueTran = B.UI("Continue", finish.ResurrectCG.transform).transform;
            finish.ScoreTran = B.UI("Score", finish.ResurrectCG.transform).transform;
            // The handler names differ from the button names here: BtnNoResurrect goes to
            // NoResurrect and BtnContinue to Resurrect.
            finish.BtnNoResurrect = B.Button("BtnNoResurrect", finish.ResurrectCG.transform, finish, "NoResurrect").transform;
            finish.BtnContinue = B.Button("BtnContinue", finish.ResurrectCG.transform, finish, "Resurrect").transform;
            finish.TimeCircle = B.Image("TimeCircle", finish.ResurrectCG.transform);
            finish.FinishCG = B.UI("Finish", finish.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
            Transform panel = finish.FinishCG.transform;
            finish.LightTran1 = B.UI("Light1", panel).transform;
            finish.LightTran2 = B.UI("Light2", panel).transform;
            finish.LvPoints = B.UI("LvPoints", panel);
            finish.TopTran = B.UI("Top", panel).transform;
            // These three data texts sit under Top, not directly under the panel.
            Data("Score", finish.TopTran, GameManager.DataType.Score);
            Data("RecordScore", finish.TopTran, GameManager.DataType.RecordScore);
            Data("Stage", finish.TopTran, GameManager.DataType.Stage);
            finish.Bottom = B.UI("Bottom", panel).transform;
            finish.BtnRestart = B.Button("BtnRestart", finish.Bottom, finish, "Restart").transform;
            B.Button("BtnHome", finish.Bottom, finish, "Home");
            // Unlike its siblings, this button is given only a name and a parent, with no target
            // or handler.
            finish.Btn_BackGameMain = B.Button("Btn_BackGameMain", finish.Bottom);
        }

        static void Shop(Transform canvas)
        {
            var shop = Screen<KnifeShopScene>("KnifeShop", canvas);
            // There is one Material, and every UIKnife item below is given the same reference
            // through unlockMat.
            shop.UnlockMaterial = new Material { name = "Unlock" };
            shop.KnifeTips = B.Text("KnifeTips", shop.transform);
            shop.KnifeTips.gameObject.SetActive(false); // shown by the code with a food's name
            shop.VideoCount = B.Text("VideoCount", shop.transform);
            var collection = B.UI("KnifeCollection", shop.transform, typeof(ScrollRect), typeof(EventTrigger));
            shop.SRKnifeCollection = collection.GetComponent<ScrollRect>();
            shop.SRKnifeCollection.content = (RectTransform)B.UI("Content", shop.SRKnifeCollection.transform).transform;
            // One knife a page, each page the screen's width.
            ((RectTransform)collection.transform).sizeDelta = new Vector2(720f, 1280f);
            // The content is 5760 wide, eight viewport widths of 720 each.
            shop.SRKnifeCollection.content.sizeDelta = new Vector2(720f * Knives, 1280f);
            // Value changes of the ScrollRect go to SRUpdate, while pointer-down and end-drag on
            // the collection go to SRPointDown and SREndDrag. Player's drag sends both of those
            // events with ExecuteHierarchy, so dragging MainCanvas/KnifeShop/KnifeCollection
            // reaches both handlers.
            shop.SRKnifeCollection.onValueChanged.AddPersistentListener(shop, "SRUpdate");
            B.Wire(collection.GetComponent<EventTrigger>(), EventTriggerType.PointerDown, shop, "SRPointDown");
            B.Wire(collection.GetComponent<EventTrigger>(), EventTriggerType.EndDrag, shop, "SREndDrag");
            for (int k = 0; k < Knives; k++)
            {
                // Items are named Knife0 to Knife7 and added under the content in page order.
                var item = B.UI("Knife" + k, shop.SRKnifeCollection.content, typeof(UIKnife)).GetComponent<UIKnife>();
                item.KnifeImg = B.Image("Img", item.transform);
                item.unlockMat = shop.UnlockMaterial;
            }
            shop.Pref_Points = B.Image("Point", shop.transform);
            shop.ShowKnifeImg = B.Image("ShowKnife", shop.transform);
            shop.Btn_BuyKnife = B.Button("Btn_BuyKnife", shop.transform, shop, "BuyKnife").gameObject;
            shop.TomatoTip = B.Text("TomatoTip", shop.transform, "金币不足").gameObject;
            // TomatoTip starts hidden.
            shop.TomatoTip.SetActive(false);
            shop.Btn_VideoKnife = B.Button("Btn_VideoKnife", shop.transform, shop, "WatchVideo").gameObject;
            shop.Btn_VideoKnife.SetActive(false); // the code only ever hides it
            shop.KnifeLight = B.UI("KnifeLight", shop.transform).transform;
            B.Button("BtnClose", shop.transform, shop, "Close");
            Data("Gold", shop.transform, GameManager.DataType.Gold);
        }

        static void Setting(Transform canvas)
        {
            var setting = Screen<SettingScene>("Setting", canvas);
            setting.SpOff = B.Art("Barbecue/Off");
            // The Image fields are the buttons' own Image components, taken with GetComponent
            // after B.Button returns.
            setting.ScreenShakeImg = B.Button("BtnScreenShake", setting.transform, setting, "ScreenShakeSwitch").GetComponent<Image>();
            setting.SoundImg = B.Button("BtnSound", setting.transform, setting, "SoundSwitch").GetComponent<Image>();
            // Index 0 is the On text and index 1 the Off text. Both are children of the button's
            // image, and the same order is used for sound.
            setting.ScreenShakeObj = new[] { B.Text("ShakeOn", setting.ScreenShakeImg.transform, "开").gameObject, B.Text("ShakeOff", setting.ScreenShakeImg.transform, "关").gameObject };
            setting.SoundObj = new[] { B.Text("SoundOn", setting.SoundImg.transform, "开").gameObject, B.Text("SoundOff", setting.SoundImg.transform, "关").gameObject };
            B.Button("BtnClose", setting.transform, setting, "Close");
        }
    }
}
