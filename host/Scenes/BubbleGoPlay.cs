// The BubbleGo play prefabs: the game view with GameControl (walls on layer 29, the bead wheel with
// its centre trigger, the cannon, the aim tips and the star bar), the beads, the prop button, the
// tutorial view with its demo, and the result, fail, lottery, shop and gift views.
using System;
using System.Collections.Generic;
using BubbleGo;
using UnityEngine;
using UnityEngine.UI;
using B = Host.Scenes.Build;
using static Host.Scenes.BubbleGoPrefabs;

namespace Host.Scenes
{
    /// <summary>
    /// Registers prefab factories in the given dictionary under path-like keys such as
    /// View/GameView. Asset wraps each factory, and each factory creates a root object with no
    /// parent and hangs its children off it.
    /// </summary>
    public static class BubbleGoPlay
    {
        /// <summary>
        /// Every wall object is put on this layer.
        /// </summary>
        public const int WallLayer = 29;

        public static void Prefabs(Dictionary<string, GameObject> prefabs)
        {
            // Assigning by index replaces any earlier entry under the same key instead of
            // throwing, as Add would.
            prefabs["View/GameView"] = Asset(GameView);
            prefabs["GameControl"] = Asset(GameControl);
            prefabs["Bead"] = Asset(() => Bead<Bead>("Bead").gameObject);
            prefabs["AnotherBead"] = Asset(() => Make<AnotherBead>("AnotherBead", null).gameObject);
            prefabs["PropButton"] = Asset(PropButton);
            prefabs["View/TeachGameView"] = Asset(() => View<TeachGameView>("Remove"));
            prefabs["TeachGameControl"] = Asset(TeachGameControl);
            prefabs["TeachBead"] = Asset(() => Bead<TeachBead>("TeachBead").gameObject);
            // Each foreach iteration gives its lambda its own copy of effect, so each of the six
            // factories builds its own type. The key is the type's simple name, for example
            // "SpinEffect".
            foreach (Type effect in new[] { typeof(SpinEffect), typeof(GlassPiece), typeof(ScreenEffect), typeof(ScorePrompt), typeof(RangeClearEffect), typeof(ShakeClearEffect) })
                prefabs[effect.Name] = Asset(() => { var go = B.UI(effect.Name, null, effect); Fill(go.GetComponent(effect), 0); return go; });
            // The same rule holds for part: three plain images keyed by their names.
            foreach (string part in new[] { "ClearBeadEffectImage", "SkullEffect", "ImpactSpark" })
                prefabs[part] = Asset(() => B.Image(part, null).gameObject);
            prefabs["LaserLead"] = Asset(() => Make<LaserLead>("LaserLead", null).gameObject);
            prefabs["View/GameSettlementView"] = Asset(() => View<GameSettlementView>("NextLevel", "RestartLevel", "QuitLevel", "TimeReversal"));
            prefabs["View/GameSettlement2View"] = Asset(() => View<GameSettlement2View>("NextLevel", "RestartLevel", "QuitLevel"));
            prefabs["View/GameFailedView"] = Asset(FailedView);
            prefabs["View/LotteryView"] = Asset(() => View<LotteryView>("LuckDraw", "ADDailyGift", "Shop", "Close"));
            prefabs["View/NewGiftView"] = Asset(() => View<NewGiftView>("OnClick", "Close"));
            prefabs["View/ShopView"] = Asset(ShopView);
        }

        static GameObject GameView()
        {
            var view = Make<GameView>("GameView", null);
            // changeBeadGO must already be set when Make returns, because the button is parented
            // under it.
            B.Button("ChangeShotBead", view.changeBeadGO.transform, view, "ChangeShotBead");
            return view.gameObject;
        }

        /// <summary>A view with a button for each of its handlers, named after the handler.</summary>
        static GameObject View<T>(params string[] handlers) where T : BaseView
        {
            var view = Make<T>(typeof(T).Name, null);
            // GetField without binding flags finds only public fields. If T has a public
            // lightImage, the component it holds gets a RotateAnimation. The field must hold a
            // component by then, since a null value would throw at .gameObject.
            var light = typeof(T).GetField("lightImage");
            if (light != null) ((Component)light.GetValue(view)).gameObject.AddComponent<RotateAnimation>();
            // For example, View<NewGiftView>("OnClick", "Close") adds buttons OnClick and Close
            // under NewGiftView. Each is given the view and its own name as the handler.
            foreach (string handler in handlers) B.Button(handler, view.transform, view, handler);
            return view.gameObject;
        }

        static GameObject FailedView()
        {
            var view = Make<GameFailedView>("GameFailedView", null);
            view.plateGO.AddComponent<Image>();
            // Revive and GameOut are children of plateGO, which gets an Image first, not children
            // of the view itself.
            foreach (string handler in new[] { "Revive", "GameOut" }) B.Button(handler, view.plateGO.transform, view, handler);
            return view.gameObject;
        }

        static GameObject ShopView()
        {
            var shop = Make<ShopView>("ShopView", null);
            var products = Make<ProductScrollView>("Products", shop.transform, typeof(GridLayoutGroup));
            products.contentLayout = products.GetComponent<GridLayoutGroup>();
            products.contentLayout.spacing = new Vector2(600, 0);
            // Enum.GetValues returns members in ascending value order. The loop therefore builds
            // one item for each member below 新手礼包 and stops at the first member not below it. Each
            // item is named after its member and wired to its own OnClick.
            foreach (TJIAP.PurchaseType type in Enum.GetValues(typeof(TJIAP.PurchaseType)))
            {
                if (type >= TJIAP.PurchaseType.新手礼包) break;
                var item = B.UI(type.ToString(), products.content, typeof(Image), typeof(Button), typeof(ShopProductItem));
                item.GetComponent<ShopProductItem>().purchaseType = type;
                item.GetComponent<Button>().onClick.AddPersistentListener(item.GetComponent<ShopProductItem>(), "OnClick");
            }
            B.Button("Close", shop.transform, shop, "ReturnLastView");
            return shop.gameObject;
        }

        static GameObject GameControl()
        {
            var control = Make<GameControl>("GameControl", null, typeof(Image));
            // The walls frame 720 × 1280 around GameControl. The side walls sit at x ±360 and are
            // 20 wide by 1280 tall; the top and bottom walls sit at y ±640 and are 720 wide by 20
            // tall.
            Wall(control.leftWall, "left", new Vector2(-360, 0), new Vector2(20, 1280));
            Wall(control.rightWall, "right", new Vector2(360, 0), new Vector2(20, 1280));
            Wall(control.topWall, "top", new Vector2(0, 640), new Vector2(720, 20));
            Wall(control.BottomWall, "bottom", new Vector2(0, -640), new Vector2(720, 20));
            var wheel = B.UI("BeadWheel", control.transform, typeof(Rigidbody2D), typeof(RotateAnimation), typeof(BeadWheel)).GetComponent<BeadWheel>();
            // The wheel sits at y 150, and its body is kinematic, so the physics step does not
            // move it.
            wheel.transform.localPosition = new Vector3(0, 150, 0);
            wheel.rb2d = wheel.GetComponent<Rigidbody2D>();
            wheel.rb2d.isKinematic = true;
            wheel.rotateAnimation = wheel.GetComponent<RotateAnimation>();
            var centre = B.UI("Centre", wheel.transform, typeof(CircleCollider2D), typeof(ColliderMessage));
            var trigger = centre.GetComponent<CircleCollider2D>();
            trigger.isTrigger = true;
            // The centre trigger has radius 15 on a child of the wheel. ColliderMessage's target
            // points back to the wheel object.
            trigger.radius = 15f;
            wheel.centerCollider = trigger;
            centre.GetComponent<ColliderMessage>().target = wheel.gameObject;
            Fill(wheel, 1);
            var cannon = B.UI("Cannon", control.transform, typeof(Cannon)).GetComponent<Cannon>();
            // The cannon sits at y -450, 600 below the wheel. TeachCannon uses the same position.
            cannon.transform.localPosition = new Vector3(0, -450, 0);
            Make<ArrowTip>("ArrowTip", control.transform);
            var laser = Make<LaserTip>("LaserTip", control.transform);
            // Three LaserPart children are appended to laserParts in order, so that list must
            // already exist when Make returns.
            for (int i = 0; i < 3; i++) laser.laserParts.Add(Make<LaserPart>("LaserPart" + i, laser.transform));
            var bar = Make<Mtest>("StarBar", control.transform);
            // Each star in bar.Star gets an Image added here.
            foreach (var star in bar.Star) star.gameObject.AddComponent<Image>();
            return control.gameObject;
        }

        static void Wall(Transform wall, string name, Vector2 at, Vector2 size)
        {
            wall.name = name;
            wall.localPosition = at;
            wall.gameObject.layer = WallLayer;
            var box = wall.gameObject.AddComponent<BoxCollider2D>();
            box.size = size;
            // Each wall gets its own PhysicsMaterial2D, with bounciness 1 and friction 0.
            box.sharedMaterial = new PhysicsMaterial2D { bounciness = 1f, friction = 0f };
            wall.gameObject.AddComponent<Wall>();
        }

        static T Bead<T>(string name) where T : MonoBehaviour
        {
            var go = B.UI(name, null, typeof(CanvasGroup), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(T));
            // A gravity scale of 0 keeps gravity from pulling beads down.
            go.GetComponent<Rigidbody2D>().gravityScale = 0f;
            var bead = go.GetComponent<T>();
            // B.Set takes field names as strings, so renaming rb2d, c2d, canvasGroup or iceImage
            // in Bead or TeachBead needs the same change here.
            B.Set(bead, "rb2d", go.GetComponent<Rigidbody2D>());
            B.Set(bead, "c2d", go.GetComponent<Collider2D>());
            B.Set(bead, "canvasGroup", go.GetComponent<CanvasGroup>());
            Fill(bead, 0);
            B.Image("iceImage", go.transform).gameObject.SetActive(false);
            // iceImage is added hidden after Fill runs, then found again by name and stored.
            B.Set(bead, "iceImage", go.transform.Find("iceImage").GetComponent<Image>());
            return bead;
        }

        static GameObject PropButton()
        {
            var prop = Make<PropButton>("PropButton", null, typeof(Image), typeof(Button));
            prop.GetComponent<Button>().onClick.AddPersistentListener(prop, "OnClick");
            return prop.gameObject;
        }

        static GameObject TeachGameControl()
        {
            var control = Make<TeachGameControl>("TeachGameControl", null);
            // The teaching wheel gets only a RotateAnimation, with no body or centre trigger,
            // unlike BeadWheel.
            var wheel = Make<TeachBeadWheel>("TeachBeadWheel", control.transform, typeof(RotateAnimation));
            wheel.rotateAnimation = wheel.GetComponent<RotateAnimation>();
            B.UI("TeachCannon", control.transform, typeof(TeachCannon)).transform.localPosition = new Vector3(0, -450, 0);
            Make<TeachArrowTip>("TeachArrowTip", control.transform);
            Make<TeachLaserTip>("TeachLaserTip", control.transform);
            Make<TeachHand>("TeachHand", control.transform);
            return control.gameObject;
        }
    }
}
