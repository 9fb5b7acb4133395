/*
 * Manages UI screens that are children of MainCanvas, one per SceneName value, keeping the open
 * ones in a static list whose last entry is CurrentScene. Awake must run first: it sets instance,
 * finds each screen's SceneCtrl by its enum name, sizes the canvas and builds a hidden,
 * transparent full-screen blocker. OpenScene pushes a screen, sets its z and sibling order, and
 * briefly blocks input. ChangeTo closes everything, waits, then opens the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace BecueTogether
{
    public class SceneManager : MonoBehaviour
    {
        public static SceneManager instance;
        public Animation ChangeAnim;
        public Transform URAnchor;
        public Transform MainCanvas;

        [HideInInspector]
        public SceneCtrl[] Scenes;

        private GameObject ForbidClickObj;

        public enum SceneName
        {
            Title,
            Game,
            Finish,//游戏完结
            KnifeShop,
            Setting,
            /// <summary>
            /// none must stay last: its numeric value is the count of real scenes, which sizes
            /// Scenes and bounds the lookup loop.
            /// </summary>
            none,
        }

        /// <summary>
        /// Static, so it outlives a SceneManager instance; OnDestroy clears it so a later instance
        /// starts with an empty list.
        /// </summary>
        public static List<SceneName> SceneList = new List<SceneName>();

        public static SceneName NextScene;
        public static SceneName LastChangeScene;

        private void OnDestroy()
        {
            SceneList.Clear();
        }

        public static SceneName CurrentScene
        {
            get
            {
                if (SceneList.Count == 0)
                {
                    return SceneName.none;
                }
                else
                {
                    return SceneList[SceneList.Count - 1];
                }
            }
        }

        /// <summary>
        /// The second-to-last entry, the screen beneath the current one; none when fewer than two
        /// screens are open.
        /// </summary>
        public static SceneName LastScene
        {
            get
            {
                if (SceneList.Count <= 1)
                {
                    return SceneName.none;
                }
                else
                {
                    return SceneList[SceneList.Count - 2];
                }
            }
        }

        private void Awake()
        {
            instance = this;

            Scenes = new SceneCtrl[(int)SceneName.none];

            for (int i = 0; i < (int)SceneName.none; i++)
            {
                // Each child of MainCanvas must be named exactly like its enum member and carry a
                // SceneCtrl, or this throws.
                Scenes[i] = MainCanvas.Find(((SceneName)i).ToString()).GetComponent<SceneCtrl>();
            }

            // Twice the anchor's world position, so with URAnchor at the upper-right corner and
            // the canvas centered on the origin, the canvas spans the whole view.
            MainCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(URAnchor.position.x, URAnchor.position.y) * 2;

            ForbidClickObj = new GameObject();
            ForbidClickObj.name = "ForbidClick";

            // The colour is fully transparent, yet the Image still receives raycasts, so it blocks
            // clicks while active.
            ForbidClickObj.AddComponent<Image>().color = Color.white * 0;
            ForbidClickObj.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height) / 100;
            ForbidClickObj.transform.SetParent(MainCanvas);
            ForbidClickObj.transform.SetAsLastSibling();
            ForbidClickObj.transform.SetLocalPositionZ(-9.5f);
            ForbidClickObj.SetActive(false);
        }

        public void ChangeTo(SceneName scenename, System.Action _action = null)
        {
            // Runs as a coroutine, so the target opens 0.3 s later and is not yet open when this
            // returns.
            StartCoroutine(IE_ChangeScene2(scenename));
        }

        IEnumerator IE_ChangeScene2(SceneName scenename)
        {
            LastChangeScene = CurrentScene;
            CloseAll();
            yield return new WaitForSeconds(0.3f);
            OpenScene(scenename);
        }

        /// <summary>
        /// An alternative transition that plays ChangeAnim, swaps screens after 0.5 s, then runs
        /// _action if one is given.
        /// </summary>
        IEnumerator IE_ChangeScene(SceneName scenename, System.Action _action = null)
        {
            ChangeAnim.Play();
            yield return new WaitForSeconds(0.5f);
            LastChangeScene = CurrentScene;
            CloseAll();
            OpenScene(scenename);
            if (_action != null)
            {
                _action();
            }
            yield return new WaitForSeconds(0.33f);
        }

        public void OpenScene(SceneName scenename)
        {
            SceneList.Add(scenename);
            // Depth comes from the list size: the first open screen gets z 0, the second -2, the
            // third -4, so the blocker's -9.5 stays below up to five stacked screens.
            Scenes[((int)scenename)].transform.SetPositionZ(-SceneList.Count * 2 + 2);
            // Places the screen just before the last child, which is the blocker created in Awake,
            // so the blocker stays on top.
            Scenes[((int)scenename)].transform.SetSiblingIndex(MainCanvas.childCount - 2);
            // Blocks input for 0.2 s while the screen opens.
            StartCoroutine(CantClick(0.2f));
            Scenes[((int)scenename)].OpenScene();
        }

        IEnumerator CantClick(float t)
        {
            ForbidClick(true);
            yield return new WaitForSeconds(t);
            ForbidClick(false);
        }

        public void ForbidClick(bool isforbid)
        {
            ForbidClickObj.SetActive(isforbid);
        }

        public void CloseScene(SceneName scenename)
        {
            // Closing a screen that is not open does nothing; Remove drops only the first
            // occurrence if the screen was opened twice.
            if (!SceneList.Contains(scenename))
            {
                return;
            }
            Scenes[((int)scenename)].CloseScene();
            SceneList.Remove(scenename);
        }

        public void CloseAll()
        {
            // Closes the screens in open order and clears the list afterwards, because removing
            // items inside the foreach would throw.
            foreach (SceneName item in SceneList)
            {
                Scenes[((int)item)].CloseScene();
            }
            SceneList.Clear();
        }
    }
}
