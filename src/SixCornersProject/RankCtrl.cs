/*
 * Builds the leaderboard screen. Each tab fills a DataArgs with 50 Player rows, and a coroutine
 * instantiates one RankPlayer per frame under that tab's content root. ShowClassicRank and
 * ShowBattleRank insert the local player into the cached DataManager lists at the rank held in
 * GameManager, while ShowBattleRank2 gets its rows from an HTTPServer callback. Before rebuilding,
 * each tab clears old rows through GameEventManager.TriggerClearAll, moves the choose marker,
 * disables its own button collider and resets the scroll position. The add coroutines watch the
 * content roots' active state so they can stop when the tab changes.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;



namespace SixCornersProject
{
    public class RankCtrl : MonoBehaviour
    {
        public tk2dUIScrollableArea ull;
        public RankPlayer rp;
        public Transform ClassicContent;
        public Transform BattleContent;
        public TextMesh MyRank;
        public TextMesh MyScore;
        public tk2dSprite Btn_showC;
        public tk2dSprite Btn_showB;
        public Transform choose;

        /// <summary>
        /// ClearanceHeight is negative, so ContentLength = -1 * count * ClearanceHeight comes out
        /// positive; 50 rows give 6.25.
        /// </summary>
        public static float StartHeight = -.0625f;
        public static float ClearanceHeight = -.125f;

        void OnEnable()
        {
            // The Classic tab is shown by default every time the screen opens.
            ShowClassicRank();
        }

        void ShowClassicRank()
        {
            LORMEMEX.Event("Rank_normal");
            MyRank.text = "-----";
            MyScore.text = "----";

            StopCoroutine("AddPlayer");
            StopCoroutine("SetHeadIm");
            GameEventManager.TriggerClearAll();
            choose.SetLocalPositionX(-1.589f);

            // Disabling the current tab's collider stops it being pressed again while the other
            // tab stays clickable.
            Btn_showC.GetComponent<Collider>().enabled = false;
            Btn_showB.GetComponent<Collider>().enabled = true;
                
            ull.Value = 0;
            ClassicContent.gameObject.SetActive(true);
            BattleContent.gameObject.SetActive(false);
            DataArgs da = new DataArgs();
            // Rows before the player's rank come from CPList[i], row ClassicRank-1 is the player,
            // and later rows shift back by one. For example, with ClassicRank 3, rows 0 and 1 are
            // CPList[0] and [1], row 2 is the player and row 3 is CPList[2].
            for(int i = 0; i < 50; i++)
            {
                Player p = new Player();
                if (i < GameManager.ClassicRank - 1)
                {
                    p.scorerank = i + 1;
                    p.score = DataManager.CPList[i].score;
                    p.gender = DataManager.CPList[i].gender;
                    p.nickname = DataManager.CPList[i].nickname;
                }
                else if (i == GameManager.ClassicRank - 1)
                {
                    p.scorerank = i + 1;
                    p.score = GameManager.ClassicRecord;
                    p.gender = (Player.GenderType)GameManager.MyGender;
                    p.nickname = GameManager.MyName;
                }
                else
                {
                    p.scorerank = i + 1;
                    p.score = DataManager.CPList[i - 1].score;
                    p.gender = DataManager.CPList[i - 1].gender;
                    p.nickname = DataManager.CPList[i - 1].nickname;
                }
                da.Ranks.Add(p);
            }
            // StartCoroutine cannot run on an inactive object, so the rows and labels are filled
            // only while the screen is active.
            if (gameObject.activeSelf)
            {
                StartCoroutine(AddCPlayer(da));
                ull.ContentLength = -1 * da.Ranks.Count * ClearanceHeight;
                // A record below 144814 shows "500+" whatever ClassicRank says; otherwise the
                // stored rank is shown.
                if(GameManager.ClassicRecord < 144814)
                    MyRank.text = "500+";
                else
                    MyRank.text = GameManager.ClassicRank.ToString();
                MyScore.text = GameManager.ClassicRecord.ToString();
            }
        }

        void ShowBattleRank()
        {
            LORMEMEX.Event("Rank_PK");
            MyRank.text = "-----";
            MyScore.text = "----";

            StopCoroutine("AddCPlayer");
            StopCoroutine("SetHeadIm");
            GameEventManager.TriggerClearAll();
            choose.SetLocalPositionX(1.655f);

            Btn_showC.GetComponent<Collider>().enabled = true;
            Btn_showB.GetComponent<Collider>().enabled = false;

            ull.Value = 0;
            ClassicContent.gameObject.SetActive(false);
            BattleContent.gameObject.SetActive(true);
            DataArgs da = new DataArgs();
            for (int i = 0; i < 50; i++)
            {
                Player p = new Player();
                // Uses the same insertion as the classic tab, but over BPList, PKrank and PKscore.
                if (i < GameManager.PKRank - 1)
                {
                    p.PKrank = i + 1;
                    p.PKscore = DataManager.BPList[i].PKscore;
                    p.gender = DataManager.BPList[i].gender;
                    p.nickname = DataManager.BPList[i].nickname;
                }
                else if (i == GameManager.PKRank - 1)
                {
                    p.PKrank = i + 1;
                    p.PKscore = GameManager.PKScore;
                    p.gender = (Player.GenderType)GameManager.MyGender;
                    p.nickname = GameManager.MyName;
                }
                else
                {
                    p.PKrank = i + 1;
                    p.PKscore = DataManager.BPList[i - 1].PKscore;
                    p.gender = DataManager.BPList[i - 1].gender;
                    p.nickname = DataManager.BPList[i - 1].nickname;
                }
                da.Ranks.Add(p);
            }
            if (gameObject.activeSelf)
            {
                StartCoroutine(AddBPlayer(da));
                ull.ContentLength = -1 * da.Ranks.Count * ClearanceHeight;
                // PKScore 756 is the cut-off between showing "500+" and the stored PKRank.
                if (GameManager.PKScore < 756)
                    MyRank.text = "500+";
                else
                    MyRank.text = GameManager.PKRank.ToString();
                MyScore.text = GameManager.PKScore.ToString();
            }
        }

        void ShowBattleRank2()
        {
            MyRank.text = "-----";
            MyScore.text = "----";

            StopCoroutine("AddCPlayer");
            StopCoroutine("SetHeadIm");
            GameEventManager.TriggerClearAll();
            choose.SetLocalPositionX(1.655f);

            Btn_showC.GetComponent<Collider>().enabled = true;
            Btn_showB.GetComponent<Collider>().enabled = false;

            ull.Value = 0;
            ClassicContent.gameObject.SetActive(false);
            BattleContent.gameObject.SetActive(true);
            // Rows arrive later in the callback; the activeSelf check skips the update if the
            // screen closed before the response came back.
            HTTPServer.RequestWinRank(delegate(DataArgs da)
            {
                if (gameObject.activeSelf)
                {
                    StartCoroutine(AddBPlayer(da));
                    ull.ContentLength = -1 * da.Ranks.Count * ClearanceHeight;
                    GameManager.BattleRank = da.dataPlayer.wincountrank;
                    // A rank above 9999 shows "9999+", -1 shows the not-logged-in label, and any
                    // other value is shown as is.
                    if (GameManager.BattleRank > 9999)
                        MyRank.text = "9999+";
                    else if (GameManager.BattleRank == -1)
                        MyRank.text = "未登录";
                    else
                        MyRank.text = GameManager.BattleRank.ToString();
                    MyScore.text = GameManager.BattleWin.ToString();
                }
            });
        }

        IEnumerator AddCPlayer(DataArgs da)
        {
            foreach (Player p in da.Ranks)
            {
                // Stops as soon as the classic root is hidden, which happens when the user
                // switches tabs mid-build.
                if (!ClassicContent.gameObject.activeSelf)
                {
                    break;
                }
                // Each row is created at world (0,-20,0) before parenting; yielding once per row
                // spreads the 50 instantiations over 50 frames.
                RankPlayer g = Instantiate(rp, new Vector3(0, -20, 0), Quaternion.identity);
                if (g != null)
                {
                    // Which content root is active decides the parent and whether the score or PK
                    // rank and score pair is displayed.
                    if (ClassicContent.gameObject.activeSelf)
                    {
                        g.transform.parent = ClassicContent;
                        g.Set(p.scorerank, (int)p.gender, p.nickname, p.score);
                    }
                    else
                    {
                        g.transform.parent = BattleContent;
                        g.Set(p.PKrank, (int)p.gender, p.nickname, p.PKscore);
                    }
                }
                yield return 1;
            }
        }

        IEnumerator AddBPlayer(DataArgs da)
        {
            foreach (Player p in da.Ranks)
            {
                if (!BattleContent.gameObject.activeSelf)
                {
                    break;
                }
                RankPlayer g = Instantiate(rp, new Vector3(0, -20, 0), Quaternion.identity);
                if (g != null)
                {
                    if (ClassicContent.gameObject.activeSelf)
                    {
                        g.transform.parent = ClassicContent;
                        g.Set(p.scorerank, (int)p.gender, p.nickname, p.score);
                    }
                    else
                    {
                        g.transform.parent = BattleContent;
                        g.Set(p.PKrank, (int)p.gender, p.nickname, p.PKscore);
                    }
                }
                yield return 1;
            }
        }

        IEnumerator SetHeadIm(Player p, RankPlayer rp)
        {
            // Checks every frame until the image is set, then applies it only if the row has not
            // been destroyed.
            while (p.headImage == null)
            {
                yield return 1;
            }
            if (rp != null)
            {
                rp.SetHeadIm(p.headImage);
            }
        }

        void OnDisable()
        {
            StopCoroutine("AddCPlayer");
            StopCoroutine("AddBPlayer");
            StopCoroutine("SetHeadIm");
        }

        void BtnDown()
        {
            MusicCtrl.Instance.Play((int)MusicCtrl.SoundEnum.Button, false);
        }

        void Close()
        {
            // Clears the rows before closing whichever scene is current.
            GameEventManager.TriggerClearAll();
            GameManager.Instance.CloseScene(GameManager.CurrentScene);
        }
    }
}
