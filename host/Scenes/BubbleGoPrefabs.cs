// The BubbleGo prefabs: "BubbleGo/RM" (the Sprite, Prefab and Sound managers with every key the
// game asks for, and the pool "Pool" with BeadPop2) and the views and parts that PrefabManager hands
// out. Each is built with its script; the references a script reads get a child of their own,
// named after the field, and the buttons call their handlers as the Inspector wires them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BubbleGo;
using BubbleGo.PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using B = Host.Scenes.Build;

namespace Host.Scenes
{
    public static class BubbleGoPrefabs
    {
        static readonly string[] SpriteKeys =
        {
            "gfx/rock.png", "gfx/skull.png", "gfx/zombie.png", "gfx/icebox_spread.png", "gfx/warning.png", "zhadan.png",
            "球/炸弹.png", "球/黑洞.png", "球/雪球.png", "球/齿轮.png", "球/流星.png", "hlddd/222.png", "hlddd/zhujm.png",
            "hlddd/DDcaitu_0004_图层-31.png", "hlddd/night/gameBG.png", "hlddd/功能_0002_图层-66-拷贝.png", "游戏界面/背景.png",
        };

        public static void Register()
        {
            Resources.RegisterPrefab("BubbleGo/RM", RM);
        }

        static GameObject RM()
        {
            var prefabs = new Dictionary<string, GameObject>
            {
                { "View/StartView", Asset(StartView) },
                { "View/SelectLevelView", Asset(SelectLevelView) },
                { "ViewTransition", Asset(() => Make<ViewTransition>("ViewTransition", null).gameObject) },
                { "MenuPlate", Asset(MenuPlate) },
                { "LevelButton", Asset(LevelButton) },
                { "LevelPathDot", Asset(() => B.Image("LevelPathDot", null).gameObject) },
                { "HandTip", Asset(() => Make<HandTip>("HandTip", null).gameObject) },
                { "PromptBox", Asset(() => Make<PromptBox>("PromptBox", null).gameObject) },
            };
            BubbleGoPlay.Prefabs(prefabs);
            var rm = new GameObject("RM", typeof(BubbleGo.SpriteManager), typeof(BubbleGo.PrefabManager), typeof(BubbleGo.SoundManager), typeof(SpawnPool));
            var pm = rm.GetComponent<BubbleGo.PrefabManager>();
            pm.keys = prefabs.Keys.Select(k => k + ".prefab").ToArray();
            pm.prefabs = prefabs.Values.ToArray();
            var keys = SpriteKeys.ToList();
            foreach (string theme in new[] { "day", "night" })
                for (int i = 1; i <= 6; i++) keys.Add("hlddd/" + theme + "/bubble_" + i + ".png");
            var sm = rm.GetComponent<BubbleGo.SpriteManager>();
            sm.keys = keys.ToArray();
            sm.sprites = keys.Select(k => B.Art(k.Replace(".png", ""))).ToArray();
            var sounds = rm.GetComponent<BubbleGo.SoundManager>();
            sounds.keys = new string[0];
            sounds.sounds = new AudioClip[0];
            var pop = Asset(() => new GameObject("BeadPop2", typeof(ParticleSystem)));
            rm.GetComponent<SpawnPool>().prefabs.Add(pop.transform);
            return rm;
        }

        public static GameObject Asset(Func<GameObject> build) { return Resources.BuildAsset(build); }

        static GameObject StartView()
        {
            var view = Make<StartView>("StartView", null);
            view.beadPrefab = Asset(() => B.Image("Bead", null).gameObject);
            return view.gameObject;
        }

        static GameObject SelectLevelView()
        {
            var view = Make<SelectLevelView>("SelectLevelView", null, typeof(ScrollRect));
            view.levelScrollRect = view.GetComponent<ScrollRect>();
            view.levelScrollRect.content = view.scrollContext;
            view.levelScrollRect.viewport = view.GetComponent<RectTransform>();
            view.levelScrollRect.viewport.sizeDelta = ViewRoot.GameResolution;
            // The content hangs from the view's top: the map's foot is a screen below it at the start,
            // as SelectLevelView places its levels and view rect (scroll y + GameResolution.y).
            view.levelScrollRect.viewport.pivot = new Vector2(0.5f, 1f);
            view.scrollContext.pivot = new Vector2(0.5f, 0f);
            view.levelScrollRect.onValueChanged.AddPersistentListener(view, "OnScrollMove");
            view.backgrounds = new CanvasGroup[0];
            view.clouds = new CanvasGroup[0];
            view.lotteryTip.AddComponent<Image>();
            B.Button("Lottery", view.lotteryRotate.transform.parent, view, "Lottery");
            view.lotteryRotate.transform.SetParent(view.transform.Find("Lottery"), false);
            B.Button("Special", view.newGiftIcon.transform, view, "Special");
            for (int i = 1; i <= 2; i++)
            {
                var endless = Make<InfiniteLevelButton>("Endless" + i, view.transform, typeof(Image), typeof(Button));
                endless.id = -i;
                endless.GetComponent<Button>().onClick.AddPersistentListener(endless, "OnClick");
            }
            return view.gameObject;
        }

        static GameObject MenuPlate()
        {
            var plate = Make<MenuPlate>("MenuPlate", null);
            B.Button("Switch", plate.transform, plate, "Switch");
            B.Button("Return", plate.transform, plate, "ReturnLastView");
            foreach (string method in new[] { "Shop", "FBInvite", "GameCenter" })
            {
                var item = B.UI(method, plate.buttonContext);
                B.Button("Button", item.transform, plate, method);
            }
            var sound = B.UI("Sound", plate.buttonContext);
            var button = B.Button("Button", sound.transform);
            var soundButton = button.gameObject.AddComponent<SoundButton>();
            soundButton.buttonImage = button.GetComponent<Image>();
            button.onClick.AddPersistentListener(soundButton, "OnClick");
            return plate.gameObject;
        }

        static GameObject LevelButton()
        {
            var level = Make<LevelButton>("LevelButton", null, typeof(Image), typeof(Button));
            level.bgImage = level.GetComponent<Image>();
            level.GetComponent<Button>().onClick.AddPersistentListener(level, "OnClick");
            return level.gameObject;
        }

        /// <summary>A UI object with the script T (and other components), its references filled.</summary>
        public static T Make<T>(string name, Transform parent, params Type[] more) where T : Component
        {
            var go = B.UI(name, parent, more.Concat(new[] { typeof(T) }).ToArray());
            var script = go.GetComponent<T>();
            Fill(script, 0);
            return script;
        }

        /// <summary>Gives each empty reference field (public or serialized) a child named after it
        /// holding that component; arrays get three.</summary>
        public static void Fill(Component script, int depth)
        {
            for (Type t = script.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray && Wired(ft.GetElementType()))
                    {
                        var now = f.GetValue(script) as Array;
                        if (now != null && now.Length > 0) continue;
                        var array = Array.CreateInstance(ft.GetElementType(), 3);
                        for (int i = 0; i < 3; i++) array.SetValue(Child(script.transform, f.Name + i, ft.GetElementType(), depth), i);
                        f.SetValue(script, array);
                    }
                    else if (Wired(ft) && !(f.GetValue(script) as UnityEngine.Object))
                        f.SetValue(script, Child(script.transform, f.Name, ft, depth));
                }
        }

        static bool Wired(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

        static object Child(Transform parent, string name, Type t, int depth)
        {
            if (t == typeof(GameObject)) return B.UI(name, parent);
            if (t == typeof(Transform) || t == typeof(RectTransform)) return B.UI(name, parent).transform;
            if (t == typeof(Collider2D)) t = typeof(CircleCollider2D);
            var comp = B.UI(name, parent, t).GetComponent(t);
            if (depth < 2 && t.Namespace == "BubbleGo") Fill(comp, depth + 1);
            return comp;
        }
    }
}
