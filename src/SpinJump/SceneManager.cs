/*
 * Runs the UI panels under MainCanvas as a history stack of SceneName values, with Scenes indexed
 * by the enum. It also keeps a clear full-screen image, the click blocker, as the last child to
 * lock out input. ChangeTo fades the blocker in, swaps panels while it covers the screen, runs the
 * callback, then fades it out and releases clicks. Awake sets the static instance and clears the
 * static history, so it must run before other scripts call in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace SpinJump
{
    public class SceneManager : MonoBehaviour
    {
        public static SceneManager instance;
        /// <summary>
        /// The last entry is the current panel; OpenScene always appends, so the same name can
        /// appear more than once.
        /// </summary>
        public static List<SceneName> SceneList = new List<SceneName>();//场景打开历史
        public static SceneName CurrentScene
        {
            get
            {
                if (SceneList.Count == 0)
                {
                    return SceneName.none;
                }
                return SceneList[SceneList.Count - 1];
            }
        }
        public static SceneName LastScene
        {
            get
            {
                if (SceneList.Count <= 1)
                {
                    return SceneName.none;
                }
                return SceneList[SceneList.Count - 2];
            }
        }

        public Transform URAnchor;
        public Transform MainCanvas; //主ui
        [HideInInspector]
        public SceneCtrl[] Scenes;
        public enum SceneName//场景名称
        {
            Game,
            none
        };

        private GameObject ForbidClickObj;
        private void Awake()
        {
            instance = this;
            SceneList.Clear();
            // Only index 0 (Game) gets a panel, found as the child named after the enum member;
            // passing none, index 1, to OpenScene or CloseScene runs past the array.
            Scenes = new SceneCtrl[1];
            for (int i = 0; i < 1; i++)
            {
                Scenes[i] = MainCanvas.Find(((SceneName)i).ToString()).GetComponent<SceneCtrl>();
            }

            // The canvas is sized to twice the anchor's world x and y; an anchor at (5.4, 9.6)
            // gives 10.8 by 19.2.
            MainCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(URAnchor.position.x, URAnchor.position.y) * 2;

            /// 创建禁止界面点击的UI
            ForbidClickObj = new GameObject();
            ForbidClickObj.name = "ForbidClick";
            ForbidClickObj.AddComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            // Screen pixels are divided by 100, so 1080 by 1920 gives 10.8 by 19.2; the z of -9.5
            // places the blocker in front.
            ForbidClickObj.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height) / 100;
            ForbidClickObj.transform.SetParent(MainCanvas);
            ForbidClickObj.transform.SetAsLastSibling();
            ForbidClickObj.transform.SetLocalPositionZ(-9.5f);
            ForbidClickObj.SetActive(false);

        }

        public static SceneName NextScene;               //下一个目标场景
        public static SceneName LastChangeScene;         //记录最后一次场景切换，保证当前界面处于应该处于的关闭或关闭状态

        public void ChangeTo(SceneName scenename, System.Action _action = null)
        {
            StartCoroutine(IE_ChangeScene(scenename, _action));
        }

        IEnumerator IE_ChangeScene(SceneName scenename, System.Action _action = null)
        {
            ForbidClick(true);

            float v = 0;
            // The blocker's alpha rises from 0 to 1 over 0.4 s, and the panel swap waits 0.5 s so
            // it happens while the screen is covered.
            DOTween.To(() => { return v; }, x => v = x, 1, 0.4f).OnUpdate(() => ForbidClickObj.GetComponent<Image>().SetImageA(v));
            yield return new WaitForSeconds(0.5f);

            //正式切换游戏界面
            LastChangeScene = CurrentScene;
            CloseAll();
            OpenScene(scenename);

            if (_action != null)
            {
                _action();
            }

            // After a 0.1 s delay, alpha falls to 0 over 0.5 s, and clicks are released only when
            // that finishes.
            DOTween.To(() => { return v; }, x => v = x, 0, 0.5f).SetEase(Ease.Linear).SetDelay(0.1f).OnUpdate(() => ForbidClickObj.GetComponent<Image>().SetImageA(v))
                .OnComplete(() => ForbidClick(false));
        }

        public void OpenScene(SceneName scenename)
        {
            SceneList.Add(scenename);
            // The z depth comes from history length: the first panel is at 0, the second at -2,
            // and so on. Setting the sibling index to childCount - 2 keeps the blocker as the last
            // child.
            Scenes[(int)scenename].transform.SetPositionZ(-SceneList.Count * 2 + 2);
            Scenes[(int)scenename].transform.SetSiblingIndex(MainCanvas.childCount - 2);
            StartCoroutine(CantClick(0.2f));
            Scenes[(int)scenename].OpenScene();
        }

        IEnumerator CantClick(float t)
        {
            // While the blocker is visible during a transition, this short lock does nothing, so
            // it cannot switch the blocker off early.
            if (ForbidClickObj.GetComponent<Image>().color.a > 0)
            {
                yield break;
            }
            ForbidClick(true);
            yield return new WaitForSeconds(t);
            ForbidClick(false);
        }

        //消除点击
        public void ForbidClick(bool isforbid)
        {
            ForbidClickObj.SetActive(isforbid);
        }

        public void CloseScene(SceneName scenename)
        {
            if (SceneList.Contains(scenename))
            {
                Scenes[(int)scenename].CloseScene();
                // List.Remove takes out only the first matching entry.
                SceneList.Remove(scenename);
            }

        }
        public void CloseAll()
        {
            foreach (var item in SceneList)
            {
                Scenes[(int)item].CloseScene();
            }
            // Every listed panel is closed before the history is cleared, including repeats of the
            // same name.
            SceneList.Clear();
        }
    }
}
