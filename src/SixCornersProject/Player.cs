/*
 * Holds one account's profile and statistics and loads its avatar as a sprite, with a URL-keyed
 * cache in GameManager. SetData copies only the keys present in DataArgs.Data, so absent keys keep
 * earlier values, and numeric values arrive as text to be parsed. The two nested enums map the
 * integer codes received for gender and login type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SixCornersProject;

namespace SixCornersProject
{
    public class Player
    {

        /// <summary>
        /// 登录类型
        /// </summary>
        public LoginType logintype = LoginType.YK;

        public GenderType gender = Player.GenderType.无;//性别 

        public string accountid;    //账户ID
        public string headimg;      //头像连结
        public string city;         //所在城市
        public string userid;       //ID
        public string targetid;     //ID

        public string nickname = "";   //暱稱

        public int score = 0;           // 玩家得分
        /// <summary>
        /// PK score starts at 1000 rather than 0 when the server sends none.
        /// </summary>
        public int PKscore = 1000;        // 玩家PK分数
        public int popstar = 0;     //爆星机计数
        public int scorerank = 0;   //排名

        public int timescore = 0;   // 玩家计时得分
        public int wincount = 0;    // 玩家胜场数
        public int wincountrank = 0;// 胜场数排名

        public int PKwincount = 0;  // PK胜场数
        public int PKrank = 0;      // 排名

        public int gold = 0;        // 玩家星星数
        public int age = 0;         //年龄
        public int status = 0;      // 1-登录（离线）；2-登录（在线/游戏中）；3-邀请中（在线/游戏中）；4-对战中（在线/游戏中）
        public int skinlist = 0;    //皮肤组
        public int selectskin = 0;  //当前主题

        public int picsharecount = 0;   //每天分享计数
        public int videocount = 0;      //每天视频广告计数

        public float xpos = 0;          //裁切座標X
        public float ypos = 0;          //裁切座標Y

        /// <summary>
        /// Set true at the start of getHeadImage and cleared only at its end, including after a
        /// failed download.
        /// </summary>
        public bool waitHeadRefresh = false; //刷新頭像檢查

        public Sprite headImage;
        public void GetHeadImage(string size = null)
        {
            // The work is handed to GameManager with this player, and size passes through
            // unchanged. A null size keeps the stored URL as it is.
            GameManager.Instance.GetHeadImage(this, size);
        }

        public IEnumerator getHeadImage(string size)
        {
            waitHeadRefresh = true;

            // A null or empty headimg clears headImage without any download.
            if (string.IsNullOrEmpty(headimg))
                this.headImage = null;
            else
            {
                string headurl;
                if (size != null)
                {
                    // size replaces only the last character of the URL: "…/x" with size "64" gives
                    // "…/64".
                    headurl = headimg.Substring(0, headimg.Length - 1) + size;
                }
                else
                {
                    headurl = headimg;
                }

                // The cache is keyed by the full URL including size, so each size is fetched and
                // stored separately.
                this.headImage = GameManager.Get(headurl);

                if (this.headImage == null)
                {
                    WWW www = new WWW(headurl);
                    yield return www;
                    // On a download error headImage stays null and nothing is cached. The request
                    // is disposed in both cases. A successful sprite covers the whole texture with
                    // a centre pivot.
                    if (www.error == null)
                    {
                        headImage = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
                        GameManager.Set(headurl, headImage);
                    }
                    www.Dispose();
                }
            }

            yield return null;

            // One more frame passes before the flag clears.
            waitHeadRefresh = false;

        }

        public void SetData(DataArgs da)
        {
            // Values are converted with ToString, and only targetid is additionally skipped when
            // its value is null.
            if (da.Data.ContainsKey("accountid"))
            {
                this.accountid = da.Data["accountid"].ToString();
            }
            if (da.Data.ContainsKey("userid"))
            {
                this.userid = da.Data["userid"].ToString();

               
            }
            if (da.Data.ContainsKey("nickname"))
            {
                this.nickname = da.Data["nickname"].ToString();
            }

            if (da.Data.ContainsKey("headimg"))
            {
                this.headimg = da.Data["headimg"].ToString();
            }
            if (da.Data.ContainsKey("city"))
            {
                this.city = da.Data["city"].ToString();
            }
            if (da.Data.ContainsKey("targetid") && da.Data["targetid"] != null)
            {
                this.targetid = da.Data["targetid"].ToString();
            }
            if (da.Data.ContainsKey("score"))
            {
                // int.Parse throws on non-numeric text, and any field not yet reached at that
                // point keeps its old value.
                this.score = int.Parse(da.Data["score"].ToString());
            }

            //新增
            if (da.Data.ContainsKey("popstar"))
            {
                this.popstar = int.Parse(da.Data["popstar"].ToString());
            }
            if (da.Data.ContainsKey("scorerank"))
            {
                this.scorerank = int.Parse(da.Data["scorerank"].ToString());
            }

            if (da.Data.ContainsKey("timescore"))
            {
                this.timescore = int.Parse(da.Data["timescore"].ToString());
            }
            if (da.Data.ContainsKey("wincount"))
            {
                this.wincount = int.Parse(da.Data["wincount"].ToString());
            }
            if (da.Data.ContainsKey("wincountrank"))
            {
                this.wincountrank = int.Parse(da.Data["wincountrank"].ToString());
            }
            if (da.Data.ContainsKey("PKscore"))
            {
                this.PKscore = int.Parse(da.Data["PKscore"].ToString());
            }
            if (da.Data.ContainsKey("PKwincount"))
            {
                this.PKwincount = int.Parse(da.Data["PKwincount"].ToString());
            }
            if (da.Data.ContainsKey("PKrank"))
            {
                this.PKrank = int.Parse(da.Data["PKrank"].ToString());
            }

            if (da.Data.ContainsKey("status"))
            {
                this.status = int.Parse(da.Data["status"].ToString());
            }

            if (da.Data.ContainsKey("gender"))
            {
                // The integer is cast to the enum without a range check, so values outside 0 to 2
                // are stored as they are.
                this.gender = (GenderType)int.Parse(da.Data["gender"].ToString());
            }

            if (da.Data.ContainsKey("logintype"))
            {
                this.logintype = (LoginType)int.Parse(da.Data["logintype"].ToString());
            }

            if (da.Data.ContainsKey("age"))
            {
                this.age = int.Parse(da.Data["age"].ToString());
            }

            if (da.Data.ContainsKey("gold"))
            {
                this.gold = int.Parse(da.Data["gold"].ToString());
            }

            if (da.Data.ContainsKey("skinlist"))
            {
                this.skinlist = int.Parse(da.Data["skinlist"].ToString());
            }
            if (da.Data.ContainsKey("selectskin"))
            {
                this.selectskin = int.Parse(da.Data["selectskin"].ToString());
            }
            if (da.Data.ContainsKey("picsharecount"))
            {
                this.picsharecount = int.Parse(da.Data["picsharecount"].ToString());
            }
            if (da.Data.ContainsKey("videocount"))
            {
                this.videocount = int.Parse(da.Data["videocount"].ToString());
            }

            if (da.Data.ContainsKey("xpos"))
            {
                // float.Parse reads the text using the current culture's number format.
                this.xpos = float.Parse(da.Data["xpos"].ToString());
            }

            if (da.Data.ContainsKey("ypos"))
            {
                this.ypos = float.Parse(da.Data["ypos"].ToString());
            }
        }

        public enum GenderType
        {
            无 = 0,
            男 = 1,
            女 = 2
        }

        public enum LoginType //帳號登入類型
        {
            YK = 0,
            WX = 1,
            QQ = 2,
        }
    }
}
