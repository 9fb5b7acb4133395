// The Turkey prefabs: the skins "Prefabs/Skin/ClassicSkin" and "NekoSkin" (bricks of five colours
// and four widths with their collider and drag script, blowing and present bricks, the row effects,
// the three booster prefabs, sprites, text keys and sound names), the UI prefabs the game pushes
// (the dialog canvas, the pause menu, buying a booster, the free booster after an ad) and the small
// effects the level scene holds.
using System.Collections.Generic;
using System.Linq;
using Turkey;
using UnityEngine;
using UnityEngine.UI;
using B = Host.Scenes.Build;

namespace Host.Scenes
{
    /// <summary>
    /// Registers a prefab factory for each resource path the game loads, and holds the builders
    /// those factories call.
    /// </summary>
    public static class TurkeyPrefabs
    {
        /// <summary>
        /// Each call gives Resources a path and a factory that builds the object. Both skins come
        /// from the same Skin builder and differ only in the name, which picks the art folder.
        /// </summary>
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/Skin/ClassicSkin", () => Skin("ClassicSkin"));
            Resources.RegisterPrefab("Prefabs/Skin/NekoSkin", () => Skin("NekoSkin"));
            // The dialog canvas is an empty Canvas with a UILoader. The dialogs themselves are
            // separate prefabs.
            Resources.RegisterPrefab(UIPrefabs.canvasDialogs, () => new GameObject("CanvasDialogs", typeof(RectTransform), typeof(Canvas), typeof(UILoader)));
            Resources.RegisterPrefab(UIPrefabs.panelBuyBoosters, BuyBoosters);
            Resources.RegisterPrefab(UIPrefabs.panelFreeRevive, FreeBooster);
            // Since C# 5 the foreach variable is fresh on each pass, so each lambda keeps its own
            // name rather than the last one.
            foreach (var name in new[] { "Effect_Press_02", "CleanColorsPoofEffect", "ComboTimeIcon" })
                Resources.RegisterPrefab("Turkey/" + name, () => new GameObject(name));
            Resources.RegisterPrefab("Turkey/PresentIcon", () => new GameObject("PresentIcon", typeof(PresentIcon)));
            foreach (var name in new[] { "Effect_ElectricGroundBlowing", "Effect_Thunder" })
                Resources.RegisterPrefab("Turkey/" + name, () => new GameObject(name, typeof(ParticleSystem)));
        }

        /// <summary>
        /// Builds one brick asset. The box collider keeps its unit size but is centred at (0.5,
        /// 0.5), so it starts at the pivot and grows with the x scale: with width 3 it spans local
        /// x 0 to 1, which the scale stretches to 0 to 3. Every caller passes drag as true.
        /// </summary>
        static Transform Brick(string name, int width, bool drag)
        {
            return Resources.BuildAsset(() =>
            {
                var brick = new GameObject(name, typeof(SpriteRenderer), typeof(BoxCollider), typeof(GestureTarget)) { tag = "Brick" };
                brick.GetComponent<BoxCollider>().center = new Vector3(0.5f, 0.5f, 0f);
                brick.transform.localScale = new Vector3(width, 1f, 1f);
                if (drag) brick.AddComponent<TBDragToMoveCustom>();
                return brick;
            }).transform;
        }

        static List<Transform> Bricks(string kind, int widths)
        {
            // Widths run from 1 to the count, and each width is added to the name. For example,
            // Bricks("brickB", 4) gives brickB1 to brickB4 with widths 1 to 4, so list index i
            // holds width i+1.
            return Enumerable.Range(1, widths).Select(w => Brick(kind + w, w, true)).ToList();
        }

        /// <summary>
        /// Builds the effects, the booster assets and the brick lists first, then fills a
        /// ClassicSkin component on a new object with the given name.
        /// </summary>
        static GameObject Skin(string name)
        {
            var row = Resources.BuildAsset(() => new GameObject("Effect_RowDestroy", typeof(ParticleSystem))).transform;
            var highlight = Resources.BuildAsset(() => new GameObject("Effect_RowHighlight", typeof(ParticleSystem)));
            var electric = Resources.BuildAsset(() =>
            {
                var go = new GameObject("BoosterBlowing", typeof(SpriteRenderer), typeof(ElectricBoosterPrefab));
                // The ground effect is created and parented under the booster, so it belongs to
                // the same built asset.
                go.GetComponent<ElectricBoosterPrefab>().prefabElectricGround = new GameObject("ElectricGround", typeof(ParticleSystem));
                go.GetComponent<ElectricBoosterPrefab>().prefabElectricGround.transform.SetParent(go.transform);
                return go;
            }).transform;
            var smasher = Resources.BuildAsset(() =>
            {
                var go = new GameObject("BoosterSmasher", typeof(SpriteRenderer), typeof(Animator), typeof(SmasherPrefab));
                var s = go.GetComponent<SmasherPrefab>();
                s.Effect_Softstar = new GameObject("Effect_Softstar", typeof(ParticleSystem));
                s.Effect_Hit = new GameObject("Effect_Hit", typeof(ParticleSystem));
                s.Effect_Softstar.transform.SetParent(go.transform);
                s.Effect_Hit.transform.SetParent(go.transform);
                return go;
            }).transform;
            var collector = Resources.BuildAsset(() =>
            {
                var go = new GameObject("BoosterCollector", typeof(SpriteRenderer), typeof(CollectorPrefab));
                var c = go.GetComponent<CollectorPrefab>();
                c.MagicEffect = new GameObject("MagicEffect", typeof(ParticleSystem));
                c.SpriteObject = new GameObject("Sprite", typeof(SpriteRenderer));
                c.MagicEffect.transform.SetParent(go.transform);
                c.SpriteObject.transform.SetParent(go.transform);
                return go;
            }).transform;
            // The colour order B, Y, P, L, G must match the lists[0] to lists[4] assignments
            // below. Reordering one means reordering the other.
            var lists = new[] { "B", "Y", "P", "L", "G" }.Select(c => Bricks("brick" + c, 4)).ToArray();
            var blowing = Bricks("blowing", 4);
            var present = Bricks("present", 2);
            var go = new GameObject(name, typeof(ClassicSkin));
            var skin = go.GetComponent<ClassicSkin>();
            skin.brickListB = lists[0]; skin.brickListY = lists[1]; skin.brickListP = lists[2]; skin.brickListL = lists[3]; skin.brickListG = lists[4];
            skin.brickListBlowing = blowing;
            skin.brickListPresent = present;
            skin.Effect_RowDestroy = row;
            skin.Effect_RowHighlight = highlight;
            // Both eye animations get empty arrays, so no blink or look-up frames play.
            skin.BlockEyesLookingUp = new Sprite[0];
            skin.BlockEyesWink = new Sprite[0];
            skin.BoosterBlowingPrefab = electric;
            skin.BoosterCleanBoardPrefab = smasher;
            skin.BoosterClearColorsPrefab = collector;
            // Five sprites, cleanColor0 to cleanColor4, are taken from the skin's folder.
            skin.BoosterSpriteCleanColor = Enumerable.Range(0, 5).Select(i => B.Art(name + "/cleanColor" + i)).ToList();
            // Reflection fills every public field of type Sprite with the art named after that
            // field, for example NekoSkin/ followed by the field name. Arrays and lists are not of
            // type Sprite, so this loop skips them; they are set explicitly above.
            foreach (var field in typeof(ClassicSkin).GetFields().Where(f => f.FieldType == typeof(Sprite)))
                field.SetValue(skin, B.Art(name + "/" + field.Name));
            // These are text keys and sound names, not shown text. Both skins use the same ones.
            skin.txtKeyOfBlowing = "booster_Blowing";
            skin.txtKeyOfCleanColor = "booster_CleanColor";
            skin.txtKeyOfSmasher = "booster_Smasher";
            skin.txtKeyOfBlowingDesc = "booster_BlowingDesc";
            skin.txtKeyOfCleanColorDesc = "booster_CleanColorDesc";
            skin.txtKeyOfSmasherDesc = "booster_SmasherDesc";
            skin.txtKeyOfBlowingTip = "booster_BlowingTip";
            skin.txtKeyOfCleanColorTip = "booster_CleanColorTip";
            skin.txtKeyOfSmasherTip = "booster_SmasherTip";
            skin.sfxDestroyRow = "DestroyRow";
            skin.sfxMonsterEat = "MonsterEat";
            return go;
        }

        /// <summary>
        /// Makes a RectTransform root with the dialog component of type T and turns its open
        /// animation off. A "Bg" child is created and set as the animated part. The out parameter
        /// returns that child's transform, and callers build every widget under it.
        /// </summary>
        static T Dialog<T>(string name, out Transform part) where T : Dialog
        {
            var go = new GameObject(name, typeof(RectTransform), typeof(T));
            var dialog = go.GetComponent<T>();
            dialog.animationType = Turkey.Dialog.AnimationType.None;
            dialog.animationPart = B.UI("Bg", go.transform);
            part = dialog.animationPart.transform;
            return dialog;
        }

        /// <summary>The pause menu, its Home and Restart buttons on the level scene's GUIEventListener.</summary>
        public static GameObject PauseMenu(GUIEventListener listener)
        {
            // The Restart label is placed under the restart button's transform, so it moves with
            // the button.
            var dialog = Dialog<Dialog>("CanvasPauseMenu", out Transform part);
            B.Text("txtPauseMenuRestartGame", B.Button("BtnRestart", part, listener, "RestartSingleGameClicked").transform, "Restart");
            B.Button("BtnHome", part, listener, "GoHome");
            // The close button targets the dialog itself, unlike the other two buttons, which
            // target the listener.
            B.Button("BtnClose", part, dialog, "Hide");
            return dialog.gameObject;
        }

        static GameObject BuyBoosters()
        {
            // Each widget is stored in the dialog's own field. The cost text is a child of the buy
            // button.
            var dialog = Dialog<DialogBuyBoosters>("pnlBuyBoosterOverlay", out Transform part);
            dialog.txtBuyBoosterTitle = B.Text("txtTitle", part);
            dialog.imgBoosterSunny = B.Image("imgBoosterSunny", part);
            dialog.txtBuyBoostersBoosterDefinition = B.Text("txtDefinition", part);
            dialog.btnBuyBooster = B.Button("btnBuyBooster", part);
            dialog.txtBtnBuyBoosterCost = B.Text("txtCost", dialog.btnBuyBooster.transform);
            dialog.watchAdForBooster = B.Button("watchAdForBooster", part);
            // The watch-ad button starts hidden.
            dialog.watchAdForBooster.gameObject.SetActive(false);
            B.Button("BtnClose", part, dialog, "Hide");
            return dialog.gameObject;
        }

        static GameObject FreeBooster()
        {
            // One panel is built per booster kind, plus watch and close buttons that target the
            // popup's own methods.
            var dialog = Dialog<FreeRevivPopupPanel>("pnlFreeRevivPopupOverlay", out Transform part);
            dialog.pnlBoosterCharger = B.UI("pnlBoosterCharger", part);
            dialog.pnlBoosterCollector = B.UI("pnlBoosterCollector", part);
            dialog.pnlBoosterSmasher = B.UI("pnlBoosterSmasher", part);
            B.Button("BtnWatch", part, dialog, "Btn_ShowRewarded");
            B.Button("BtnClose", part, dialog, "BtnClosePopup_Clicked");
            return dialog.gameObject;
        }
    }
}
