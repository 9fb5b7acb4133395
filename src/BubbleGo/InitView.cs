/*
 * Runs the loading screen and then hands off to the start view. The Start coroutine loads a
 * resource prefab, initialises the sprite, prefab and sound managers and the game data, and
 * enables the tjsdk object. It then creates and destroys one copy of each registered prefab per
 * frame, raising targetProgress as it goes. Update eases the slider toward targetProgress.
 * FixedUpdate finishes the bar after one second and starts IntoGame, which waits for
 * EXMonoBehaviour.Preloading to clear before opening StartView and moving the bead wheel there.
 * InitBeadWheel and AddBead build that decorative bead wheel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BubbleGo
{
    public class InitView : MonoBehaviour
    {
        public GameObject tjsdk;
        public GameObject bg;
        public Transform content;
        public Slider progressSlider;
        public Text progressText;
        public RectTransform[] leftClouds;
        public RectTransform[] rightClouds;
        
        private const float cloudMoveTime = 0.35f;

        private float targetProgress = 0;

        public Sprite[] BeadSprites;
        private IEnumerator Start()
        {
            // Preloading stays true until the last prefab below has been cycled; IntoGame polls it
            // before leaving the loading screen.
            EXMonoBehaviour.Preloading = true;
            // Counted here, before IntoGame checks AppOpenCount > 1, so on the first launch that
            // check reads 1.
            GameData.AppOpenCount++;
            targetProgress = 0.1f;
            bg.SetActive(true);
            // Returning a non-null value from the coroutine waits one frame, letting the bar
            // redraw between steps.
            yield return 1;
            InitBeadWheel();
            ResourceRequest request = Resources.LoadAsync("BubbleGo/RM");
            while (!request.isDone)
            {
                yield return null;
            }
            Instantiate(request.asset as GameObject, Vector3.zero, Quaternion.identity);
            targetProgress = 0.2f;
            yield return 1;
            Debug.Log("SpriteManager.Instance:" + (SpriteManager.Instance == null));
            SpriteManager.Instance.Init();
            PrefabManager.Instance.Init();
            SoundManager.Instance.Init();
            targetProgress = 0.3f;
            yield return 1;
            GameData.Init();

            targetProgress = 0.4f;
            yield return 1;
            tjsdk.SetActive(true);
            targetProgress = 0.5f;
            yield return 1;
            GameObject[] gos = PrefabManager.GetAll();
            for (int i = 0; i < gos.Length; i++)
            {
                GameObject go = Instantiate(gos[i]);
                go.transform.SetParent(content, false);
                go.transform.localPosition = Vector3.zero;
                // The second half of the bar is spread over the prefabs: with 4 prefabs the steps
                // are 0.625, 0.75, 0.875 and 1.0.
                targetProgress = 0.5f + 0.5f * (i + 1) / gos.Length;
                yield return 1;
                // Each copy lives under content for one frame before it is destroyed; an empty
                // prefab list goes straight to clearing Preloading.
                Destroy(go);
            }
            EXMonoBehaviour.Preloading = false;
        }

        void Update()
        {
            // Lerping only while time is positive leaves the bar alone once FixedUpdate has handed
            // it to the DOValue tween.
            if (time > 0)
            {
                // Each frame closes 1% of the remaining gap, so the bar trails targetProgress.
                progressSlider.value = Mathf.Lerp(progressSlider.value, targetProgress, 0.01f);
            }

            // The cast truncates, so 0.567 shows as 56%.
            progressText.text = (int) (progressSlider.value * 100) + "%";
        }

        /// <summary>
        /// InitBeadWheel adds each entry twice, once as given and once through getOpposite.
        /// </summary>
        private Point[] duoyu = new Point[]
        {
            new Point(-2, 4),
            new Point(0, 4),
            new Point(2, 4),
            new Point(5, 3),
            new Point(6, 2),
            new Point(7, 1),
            new Point(7, -1),
            new Point(6, -2),
            new Point(5, -3),
            new Point(-1, 5),
            new Point(1, 5),
            new Point(7, 3),
            new Point(8, 2),
            new Point(8, -2),
            new Point(7, -3),
            new Point(0, 6),
            new Point(9, 3),
            new Point(9, -3),
        };

        /// <summary>
        /// Counts fixed-time seconds from zero; it is set to -1 once the finishing tween starts,
        /// which stops both this counter and the lerp in Update.
        /// </summary>
        private float time;

        void FixedUpdate()
        {
            if (time < 0)
            {
                return;
            }
            time += Time.fixedDeltaTime;

            // After one second of fixed time the bar is tweened to full over one more second,
            // whatever targetProgress is, and only then does IntoGame start.
            if (time > 1f)
            {
                time = -1f;
                progressSlider.DOValue(1f, 1f)
                    .OnComplete(() => StartCoroutine(IntoGame()));
            }
        }
        
        private IEnumerator IntoGame()
        {
            // 确保加载完成才弹主界面
            while (EXMonoBehaviour.Preloading)
            {
                yield return 1;
            }

            // AppOpenCount was incremented in Start, so this call is skipped on the first launch.
            if (GameData.AppOpenCount > 1)
            {
                LORMEMEX.HolaT0P("game_in");
            }
            ViewRoot.Main.IntoView(View<StartView>.Info);
            
            // The bead wheel built on this screen moves into StartView's container with position
            // and scale reset and its z angle offset by that container's angle.
            beadContent.SetParent(View<StartView>.Current.beadContent, false);
            beadContent.localPosition = Vector3.zero;
            beadContent.localScale = Vector3.one;
            beadContent.eulerAngles = new Vector3(0, 0, beadContent.eulerAngles.z - View<StartView>.Current.beadContent.eulerAngles.z);
            // 退出
            Destroy(this.gameObject);
            // Destroy takes effect at the end of the frame, so this line still runs.
            LORMEMEX.SetUserLevel(GameData.StarCount);
        }

        public void InitBeadWheel()
        {
            for (int i = 2; i < 4; i++) //+-=2 每个大圈的个数左右倍数
            {
                int x = 0;  //偏移x
                int y = i*2;//偏移y
                // For i = 2 this adds (4,0), (-4,0), (3,1), (3,-1), (-3,1) and (-3,-1); for i = 3
                // it adds (±6,0), (±5,±1) and (±4,±2).
                while( x < i)
                {
                    int xTime = 1; //子循环倍数
                    if (y != 0)
                    {
                        xTime = 2;
                    }
                    for(int xr=0; xr<xTime; xr++)
                    {
                        
                        int yTime = 1; //y循环倍数
                        if(x != 0)
                        {
                            yTime = 2;
                        }
                        for (int yr=0; yr<yTime; yr++)
                        {
                            int EX =y;
                            int EY = 0 + x;
                            AddBead(new Point(EX, EY));
                            x = -x;
                        }
                        x = Mathf.Abs(x);
                        y = -y;
                    }
                    y = Mathf.Abs(y);
                    x++;
                    y--;
                }
                //处理（aN,aP） 、（aP,aN）上四个球y=0或x=0的问题
                for(int xc=0;xc < i+1; i=Mathf.Abs(i), xc++)
                {
                    // count is 2 because i is 2 or 3; the two passes flip i and flip it back, so
                    // the outer counter is unchanged when this loop ends.
                    int count = 1; 
                    if (i != 0)
                    {
                        count = 2;
                    }
                    for (int a = 0; a < count; a++)
                    {
                        // For i = 2, cy runs -2, 0, 2 against cx = 2 and -2, adding (-2,±2),
                        // (0,±2) and (2,±2); for i = 3, cy runs -3, -1, 1, 3.
                        int cy = xc*2-Mathf.Abs(i);
                        int cx = i;
                        AddBead(new Point(cy, cx));
                        i = -i;
                    }
                }
            }
            for (int i = 0; i < duoyu.Length; i++)
            {
                AddBead(duoyu[i]);
                AddBead(duoyu[i].getOpposite());

            }
        }

        public GameObject beadPrefab;
        public RectTransform beadContent;
        
        /// <summary>
        /// n picks the sprite: 2, 3 and 4 use fixed indices, and any other value, including the
        /// default 0 used by every call here, picks a random index from 0 to 5, so BeadSprites
        /// needs at least six entries.
        /// </summary>
        public void AddBead(Point p,int n=0)
        {
            GameObject go = Instantiate(beadPrefab);

            go.transform.SetParent(beadContent, false);
            go.transform.localPosition = BeadWheel.Key2Pos(p.key);
            Image image = go.GetComponent<Image>();
            switch (n)
            {
                default:
                    image.sprite = BeadSprites[UnityEngine.Random.Range(0, 6)];
                    break;
                case 2:
                    image.sprite = BeadSprites[3];
                    break;
                case 3:
                    image.sprite = BeadSprites[1];
                    break;
                case 4:
                    image.sprite = BeadSprites[0];
                    break;
            }
            // The copy is activated only after it has been parented, positioned and given its
            // sprite.
            go.SetActive(true);
        }
    }
}
