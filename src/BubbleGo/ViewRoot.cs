/*
 * Tracks screen navigation with two parallel StackLists whose index 0 is the top: Histroy holds
 * ViewInfo entries, and Views holds the matching BaseView objects. OpenView pushes onto both
 * stacks and RemoveCurrentView pops both; the Return methods are built from repeated pops.
 * CloseCurrentView only destroys the top view's GameObject and leaves both entries in place.
 * Because of that, ReturnLastView can later find a destroyed entry and rebuild it through
 * RefreshCurrentView. Main is set in Awake and serves as the root for OpenView. Each change starts
 * debug, which copies the top view name and the history paths one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;//这里很重要
using UnityEngine;

namespace BubbleGo
{
    public class ViewRoot : MonoBehaviour
    {
        public static ViewRoot Main;
        public StackList<ViewInfo> Histroy = new StackList<ViewInfo>();
        public StackList<BaseView> Views = new StackList<BaseView>();
        public static float WorldScale
        {
            get
            {
                // Height is 1280 or the screen height scaled to a 720 width, whichever is larger,
                // then divided by 10. At 1080x1920 this gives 1280/10 = 128; at 1080x2400 it gives
                // 1600/10 = 160; at 1536x2048 the scaled value is 960, so 1280 is used and the
                // result is 128.
                float H = Mathf.Max(1280f, (float)Screen.height * 720 / Screen.width);
                return H / 10;
            }
        }

        public float ScaleX
        {
            get { return transform.lossyScale .x; }
        }

        public float ScaleY
        {
            get { return transform.lossyScale.y; }
        }

        public static Vector2 GameResolution = new Vector2(720, 1280);
        public static bool Preread = false;

        void Awake()
        {
            Debug.Log("---Setup----Awake------------");
            Main = this;
            Application.targetFrameRate = 30;
            Application.runInBackground = true;
            // -1 is SleepTimeout.NeverSleep, which keeps the screen on.
            Screen.sleepTimeout = -1;
            Input.multiTouchEnabled = false;
        }

        public string CurrentViewName
        {
            get
            {
                if (Views.Count > 0 && Views.Peek() != null)
                {
                    return Views.Peek().name;
                }
                else
                {
                    return "";
                }
            }
        }

        public BaseView CurrentView
        {
            get
            {
                if (Views.Count > 0 && Views.Peek() != null)
                {
                    return Views.Peek();
                }
                else
                {
                    return null;
                }
            }
        }

        public void RefreshCurrentView()
        {
            // Peek throws on an empty history. Otherwise the top view is removed and rebuilt from
            // its own ViewInfo.
            var info = Histroy.Peek();
            RemoveCurrentView();
            OpenView(info);
        }

        public void CloseCurrentView()
        {
            if (Views.Count > 0 && Views.Peek() != null)
            {
                // Does not pop, so the destroyed view keeps its place in both stacks and compares
                // equal to null from then on.
                DestroyImmediate(Views.Peek().gameObject);
            }
            debug();
        }

        public void RemoveCurrentView()
        {
            if (Views.Count > 0)
            {
                if (Views.Peek() != null)
                {
                    DestroyImmediate(Views.Peek().gameObject);
                }
                // Pops both stacks even when the view was already destroyed, keeping their lengths
                // equal.
                Views.Pop();
                Histroy.Pop();
            }
            debug();
        }

        public void ReturnLastView(int step = 1)
        {
            for (var i = 0; i < step; i++)
            {
                RemoveCurrentView();
            }
            // If the newly exposed view was destroyed by CloseCurrentView, for example through
            // IntoView, it is rebuilt here.
            if (Views.Count > 0 && Views.Peek() == null)
            {
                RefreshCurrentView();
            }
            debug();
        }

        public void IntoView(ViewInfo info)
        {
            // The closed view stays in history, so returning later rebuilds it.
            CloseCurrentView();
            OpenView(info);
        }
        
        public void OpenView(ViewInfo info)
        {
            // The view pushed is whatever BaseView.Instance holds after GetInstance runs; the push
            // targets Main, not this.
            info.GetInstance();
     
            Main.Histroy.Push(info);
            Main.Views.Push(BaseView.Instance);
            debug();
        }

        public void ReturnRoot()
        {
            // Pops until one entry remains, then rebuilds that root; an empty history makes
            // RefreshCurrentView throw.
            while (Histroy.Count > 1)
            {
                RemoveCurrentView();
            }
            RefreshCurrentView();
        }

        public void ReturnTo(ViewInfo info)
        {
            for (var i = 0; i < Histroy.Count; i++)
            {
                var view = Histroy[i];
                // i is the number of entries above the match, so ReturnLastView(i) makes it the
                // top: a match at index 2 means two pops. A match at 0 pops nothing and only
                // rebuilds the view if it was destroyed.
                if (view == info)
                {
                    ReturnLastView(i);
                    break;
                }
            }
        }

        public string debugCurrent;
        public List<string> debugHistroy;
        public void debug()
        {
            StartCoroutine(waitRefresh());
        }

        IEnumerator waitRefresh()
        {
            // Waits one frame so that views destroyed this frame already read as null.
            yield return 1;
            debugCurrent = CurrentViewName;
            debugHistroy = new List<string>();
            foreach (var view in Histroy)
            {
                debugHistroy.Add(view.Path);
            }
        }
    }

    public class StackList<T> : List<T>
    {
        public void Push(T obj)
        {
            // Inserting at 0 makes enumeration run from newest to oldest; Peek and Pop on an empty
            // list throw ArgumentOutOfRangeException.
            this.Insert(0, obj);
        }

        public T Peek()
        {
            return this[0];
        }

        public T Pop()
        {
            var t = this[0];
            this.RemoveAt(0);
            return t;
        }
    }
}
