/*
 * Runs a matchmaking screen that fakes finding an opponent. OnEnable resets the panel, draws a
 * random wait and a random opponent, and fades the panel in; the last step of that fade enables
 * Btn_Cancel. Update counts the wait on screen and, once it ends with the button enabled, starts
 * EnterToBattle a single time, which shows the success panel and loads the battle scene four
 * seconds later. Btn_Close fades the panel out instead and Close hides it, after which OnDisable
 * restores the alphas for the next opening.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SixCornersProject
{
    public class Matching : MonoBehaviour
    {

        public GameObject MatchSuccess;
        public BoxCollider Btn_Cancel;
        public CanvasGroup CG2;
        public Image ColorBoard;
        public Text MatchingTime, MatchingTime2;
        private float Matchingt, Matchingt2, waitTime;
        private CanvasGroup CG;
        public Image BPHeadIm;//匹配到的玩家头像
        public TextMesh[] BPInfo;
        public tk2dSprite BPGender;
        public Image BPHeadIm2;//成功跳转页面的玩家头像
        public TextMesh[] BPInfo2;
        public tk2dSprite BPGender2;
        public Image BPHeadIm3;//玩法界面的玩家头像
        public TextMesh BPInfo3;
        private bool bo_Match;
        private bool bo_start;
        private string LastHeadIM;

        void OnEnable()
        {
            bo_start = false;
            //恢复匹配页面状态
            BPHeadIm.overrideSprite = null;
            BPHeadIm2.overrideSprite = null;
            BPHeadIm3.overrideSprite = null;
            Btn_Cancel.enabled = false;
            Matchingt = 0;
            // A float between 3 and 8 seconds; this is the matching time Update counts towards.
            Matchingt2 = UnityEngine.Random.Range(3f, 8f);
            bo_Match = true;
            MatchingTime.text = "00:00";
            // The integer overload excludes the upper bound, so the shown estimate is 05 to 14
            // seconds and is not tied to Matchingt2.
            MatchingTime2.text = "预计时间00:" + UnityEngine.Random.Range(5, 15).ToString("00");
            CG = GetComponent<CanvasGroup>();

            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1f, "time", 0.6f, "easetype", iTween.EaseType.linear, "onupdate", "Fade"));
            bo_start = true;
            string name = DataManager.GetRandomName();
            int Age = UnityEngine.Random.Range(15, 26);
            // Gender 0, 1 or 2 becomes sprite id 6, 7 or 8 below.
            int BPgender = UnityEngine.Random.Range(0, 3);
            BPHeadIm.overrideSprite = null;
            BPHeadIm2.overrideSprite = null;
            BPHeadIm3.overrideSprite = null;
            BPInfo[0].text = Age + "岁";
            BPInfo[1].text = name;
            BPInfo[2].text = "未知";
            BPInfo2[0].text = Age.ToString();
            BPInfo2[1].text = name; ;
            BPInfo3.text = name; ;
            BPGender.spriteId = BPgender + 6;
            BPGender2.spriteId = BPgender + 6;


        }
        void OnDisable()
        {
            iTween.Stop(this.gameObject);
            gameObject.SetActive(false);
            MatchSuccess.SetActive(false);
            // Resetting both alphas makes the next OnEnable fade in from 0 and restores the group
            // that EnterToBattle faded out.
            CG.alpha =0;
            CG2.alpha = 1;
        }
        // Update is called once per frame
        private float H, S;
        void Update()
        {
            H = Mathf.Repeat(Time.time * 50, 360f);
            // S runs from 20 to about 20.16, so the saturation S/255 passed below stays near 0.078
            // to 0.079, a pale, slowly cycling hue.
            S = Mathf.Repeat(Time.time * 8, 40f) / 255 + 20;

            ColorBoard.transform.Rotate(0, 0, -40f * Time.deltaTime);
            ColorBoard.color = MyFunction.HSVtoRGB(H, S / 255, 1);

            if (bo_start)
            {
                if (bo_Match)
                {
                    if (Matchingt < Matchingt2)
                    {
                        Matchingt += Time.deltaTime;
                    }
                    else
                    {
                        bo_Match = false;
                    }
                    // Casting to int before dividing shows whole seconds, e.g. 75.4 seconds
                    // displays as 01:15.
                    MatchingTime.text = ((int)Matchingt / 60).ToString("00") + ":" + ((int)Matchingt % 60).ToString("00");
                }
                else
                {
                    // Btn_Cancel.enabled serves as a guard: it turns true only after the fade-in
                    // reaches 1, and clearing it keeps the coroutine from starting again on later
                    // frames.
                    if (Btn_Cancel.enabled)
                    {
                        Btn_Cancel.enabled = false;
                        StartCoroutine(EnterToBattle());
                    }
                }
            }
        }

        IEnumerator EnterToBattle()
        {
            MusicCtrl.Instance.PlayBGM(1);
            iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0f, "time", 0.5f, "easetype", iTween.EaseType.linear, "onupdate", "Fade2"));
            MatchSuccess.SetActive(true);
            yield return new WaitForSeconds(4f);

            GameManager.Instance.ChangeTo(GameManager.SceneName.Battle);
            LORMEMEX.AnalyzeEventBegin("PK_mode");
        }

        void Btn_Close()
        {
            // Ignored while any tween runs on this object, so a press during the fade-in or a
            // second press is dropped.
            if (iTween.Count(this.gameObject) == 0)
            {
                bo_start = false;
                iTween.ValueTo(this.gameObject, iTween.Hash("from", 1, "to", 0f, "time", 0.6f, "easetype", iTween.EaseType.linear, "onupdate", "Fade", "oncomplete", "Close"));
            }
        }
        IEnumerator SetHeadIm(Player p)
        {
            while (p.headImage == null)
            {
                yield return 1;
            }
            BPHeadIm.overrideSprite = p.headImage;
            BPHeadIm2.overrideSprite = p.headImage;
            BPHeadIm3.overrideSprite = p.headImage;
        }

        void Close()
        {
            Btn_Cancel.enabled = false;
            bo_Match = false;
            gameObject.SetActive(false);
        }
        private void Fade(float value)
        {
            CG.alpha = value;
            // Exact comparison: the button becomes usable only on the update that reports exactly
            // 1.
            if (value == 1f)
            {
                Btn_Cancel.enabled = true;
            }
        }

        private void Fade2(float value)
        {
            CG2.alpha = value;
        }
        void BtnDown()
        {
            MusicCtrl.Instance.Play((int)MusicCtrl.SoundEnum.Button);
        }
    }
}
