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
    public static class BubbleGoPlay
    {
        public const int WallLayer = 29;

        public static void Prefabs(Dictionary<string, GameObject> prefabs)
        {
            prefabs["View/GameView"] = Asset(GameView);
            prefabs["GameControl"] = Asset(GameControl);
            prefabs["Bead"] = Asset(() => Bead<Bead>("Bead").gameObject);
            prefabs["AnotherBead"] = Asset(() => Make<AnotherBead>("AnotherBead", null).gameObject);
            prefabs["PropButton"] = Asset(PropButton);
            prefabs["View/TeachGameView"] = Asset(() => Make<TeachGameView>("TeachGameView", null).gameObject);
            prefabs["TeachGameControl"] = Asset(TeachGameControl);
            prefabs["TeachBead"] = Asset(() => Bead<TeachBead>("TeachBead").gameObject);
            foreach (Type effect in new[] { typeof(SpinEffect), typeof(GlassPiece), typeof(ScreenEffect), typeof(ScorePrompt), typeof(RangeClearEffect), typeof(ShakeClearEffect) })
                prefabs[effect.Name] = Asset(() => { var go = B.UI(effect.Name, null, effect); Fill(go.GetComponent(effect), 0); return go; });
            foreach (string part in new[] { "ClearBeadEffectImage", "SkullEffect", "ImpactSpark" })
                prefabs[part] = Asset(() => B.Image(part, null).gameObject);
            prefabs["LaserLead"] = Asset(() => Make<LaserLead>("LaserLead", null).gameObject);
        }

        static GameObject GameView()
        {
            var view = Make<GameView>("GameView", null);
            B.Button("ChangeShotBead", view.changeBeadGO.transform, view, "ChangeShotBead");
            return view.gameObject;
        }

        static GameObject GameControl()
        {
            var control = Make<GameControl>("GameControl", null, typeof(Image));
            Wall(control.leftWall, new Vector2(-360, 0), new Vector2(20, 1280));
            Wall(control.rightWall, new Vector2(360, 0), new Vector2(20, 1280));
            Wall(control.topWall, new Vector2(0, 640), new Vector2(720, 20));
            Wall(control.BottomWall, new Vector2(0, -640), new Vector2(720, 20));
            var wheel = B.UI("BeadWheel", control.transform, typeof(Rigidbody2D), typeof(RotateAnimation), typeof(BeadWheel)).GetComponent<BeadWheel>();
            wheel.transform.localPosition = new Vector3(0, 150, 0);
            wheel.rb2d = wheel.GetComponent<Rigidbody2D>();
            wheel.rb2d.isKinematic = true;
            wheel.rotateAnimation = wheel.GetComponent<RotateAnimation>();
            var centre = B.UI("Centre", wheel.transform, typeof(CircleCollider2D), typeof(ColliderMessage));
            var trigger = centre.GetComponent<CircleCollider2D>();
            trigger.isTrigger = true;
            trigger.radius = 15f;
            wheel.centerCollider = trigger;
            centre.GetComponent<ColliderMessage>().target = wheel.gameObject;
            Fill(wheel, 1);
            var cannon = B.UI("Cannon", control.transform, typeof(Cannon)).GetComponent<Cannon>();
            cannon.transform.localPosition = new Vector3(0, -450, 0);
            Make<ArrowTip>("ArrowTip", control.transform);
            Make<LaserTip>("LaserTip", control.transform);
            var bar = Make<Mtest>("StarBar", control.transform);
            foreach (var star in bar.Star) star.gameObject.AddComponent<Image>();
            return control.gameObject;
        }

        static void Wall(Transform wall, Vector2 at, Vector2 size)
        {
            wall.localPosition = at;
            wall.gameObject.layer = WallLayer;
            var box = wall.gameObject.AddComponent<BoxCollider2D>();
            box.size = size;
            box.sharedMaterial = new PhysicsMaterial2D { bounciness = 1f, friction = 0f };
            wall.gameObject.AddComponent<Wall>();
        }

        static T Bead<T>(string name) where T : MonoBehaviour
        {
            var go = B.UI(name, null, typeof(Image), typeof(CanvasGroup), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(T));
            go.GetComponent<Rigidbody2D>().gravityScale = 0f;
            var bead = go.GetComponent<T>();
            B.Set(bead, "rb2d", go.GetComponent<Rigidbody2D>());
            B.Set(bead, "c2d", go.GetComponent<Collider2D>());
            B.Set(bead, "canvasGroup", go.GetComponent<CanvasGroup>());
            B.Set(bead, "beadImage", go.GetComponent<Image>());
            Fill(bead, 0);
            B.Image("iceImage", go.transform).gameObject.SetActive(false);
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
