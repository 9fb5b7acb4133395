/*
 * Sends game-server requests and turns their JSON replies into DataArgs for the caller. Each
 * static Request method adds a fresh HTTPServer component to the object tagged "GameController"
 * and sets its requestCallBack to a lambda that copies route-specific fields when status is "0".
 * It then calls RequestURL, whose coroutine shows the Loading scene, downloads the URL and
 * deserializes the body with MiniJSON. A parallel ten-second timer races the download. Whichever
 * finishes first closes Loading, fires and clears the static LsCallBack, and destroys the
 * component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using SixCornersProject.MiniJSON;
using System;

namespace SixCornersProject
{
    public class HTTPServer : MonoBehaviour
    {
        /// <summary>
        /// Every route URL is this prefix plus a route value; the value goes straight into the
        /// "route" query parameter.
        /// </summary>
        private static string baseURL = "http://game-server.example:8001/hex/?route=";
        /// <summary>
        /// Numeric routes: GetUrl(6) yields the prefix followed by "6", so the query reads route=6.
        /// </summary>
        public static string GetUrl(int route)
        {
            return baseURL + route;
        }

        /// <summary>Named routes; their numbers are not known, so the route carries the name.</summary>
        public enum UrlType { Share }
        /// <summary>
        /// Named routes use the lower-cased enum name, so UrlType.Share produces route=share.
        /// </summary>
        public static string GetUrl(UrlType type)
        {
            return baseURL + type.ToString().ToLower();
        }

        /// <summary>
        /// Set per component by each Request method before RequestURL, and invoked only when the
        /// download has no error.
        /// </summary>
        public System.Action<DataArgs> requestCallBack;
        /// <summary>
        /// Static, so it is shared by all components; it fires once after the first request that
        /// completes or times out, then it is cleared.
        /// </summary>
        public static System.Action LsCallBack;

        public void RequestURL(string url)
        {
            Debug.Log(url);
            StartCoroutine(requestURL(url));
        }

        /// <summary>
        /// The caller's callback runs only inside this coroutine, and only on a response without an
        /// error.
        /// </summary>
        IEnumerator requestURL(string url)
        {
            // Any running timer on this component is stopped before a new one starts, so only one
            // timeout is pending per component.
            StopCoroutine("requestFail");
            // The timer is started by name, which lets the string-based StopCoroutine calls here
            // and below find and cancel it.
            StartCoroutine("requestFail");
            GameManager.Instance.OpenScene(GameManager.SceneName.Loading);
            WWW www = new WWW(url);
            yield return www;
            // On a transport error the callback is skipped entirely, so the caller's dataCallBack
            // never runs; the cleanup below still happens.
            if (www.error == null)
            {
                Debug.Log(www.text);
                // The as-cast yields null when the body is not a JSON object, and Data then holds
                // that null.
                Dictionary<string, object> getData = Json.Deserialize(www.text) as Dictionary<string, object>;
                DataArgs da = new DataArgs();
                da.Data = getData;
                if (requestCallBack != null)
                {
                    requestCallBack(da);
                }
            }
            else
            {
                Debug.Log(www.error);
            }
            www.Dispose();
            // Cancel the timer so it cannot show its tip or fire LsCallBack a second time after
            // this success path.
            StopCoroutine("requestFail");
            GameManager.Instance.CloseScene(GameManager.SceneName.Loading);
            // Clearing LsCallBack right after invoking it keeps it from firing again for a later
            // request.
            if (LsCallBack != null)
            {
                LsCallBack();
                LsCallBack = null;
            }
            // Destroying the component also ends any of its coroutines that are still running in
            // Unity.
            Destroy(this);
        }

        /// <summary>
        /// Timeout path: after ten seconds without a finished download, it shows tip 6, closes
        /// Loading, fires LsCallBack and removes the component.
        /// </summary>
        IEnumerator requestFail()
        {
            yield return new WaitForSeconds(10);
            StopCoroutine("requestURL");
            GameManager.Instance.Tips.SetText(6, 0, 0);
            GameManager.Instance.CloseScene(GameManager.SceneName.Loading);
            if (LsCallBack != null)
            {
                LsCallBack();
                LsCallBack = null;
            }
            Destroy(this);
        }

        /// <summary>
        /// 请求登录游戏
        /// </summary>
        public static void RequestLogin(string accountid, System.Action<DataArgs> dataCallBack)
        {
            // FindGameObjectWithTag returns null when no object has that tag, so a
            // "GameController" object must exist before any request.
            HTTPServer hs = GameObject.FindGameObjectWithTag("GameController").AddComponent<HTTPServer>();
            hs.requestCallBack = (DataArgs da) =>
            {
                // Status "0" gates only the extra field copies; dataCallBack runs for every
                // status, so callers must check Data["status"] themselves.
                if (da.Data["status"].ToString() == "0")
                {
                    da.trialtime = da.Data["trialtime"].ToString();
                    da.skintrial = da.Data["skintrial"].ToString();
                    da.CheckData();
                }

                if (dataCallBack != null)
                {
                    dataCallBack(da);
                }
            };
            // LoginLocal may pass a null accountid; string concatenation turns it into an empty
            // value, giving "&accountid=&version=1.5.5".
            hs.RequestURL(GetUrl(1) + "&accountid=" + accountid + "&version=1.5.5");
        }

        /// <summary>
        /// 请求账户链接
        /// </summary>
        /// <param name="logintype">登陆平台</param>
        /// <param name="userid">三方平台ID</param>
        /// <param name="nickname">昵称（中文需要转码）</param>
        public static void RequestLink(int logintype, string userid, string nickname, string gender, string headimg, System.Action<DataArgs> dataCallBack)
        {
            HTTPServer hs = GameObject.FindGameObjectWithTag("GameController").AddComponent<HTTPServer>();
            hs.requestCallBack = (DataArgs da) =>
            {
                // On success the reply is also expected to carry a firstlink field; that key and
                // the trial keys must be present, or the indexer throws.
                if (da.Data["status"].ToString() == "0")
                {
                    da.trialtime = da.Data["trialtime"].ToString();
                    da.skintrial = da.Data["skintrial"].ToString();
                    da.firstlink = da.Data["firstlink"].ToString();
                    da.CheckData();
                }

                if (dataCallBack != null)
                {
                    dataCallBack(da);
                }
            };

            // accountid is always sent empty here, and the other values are appended exactly as
            // passed in.
            hs.RequestURL(GetUrl(2) + "&accountid="  + "&logintype=" + logintype + "&userid=" + userid + "&nickname=" + nickname + "&gender="+ gender +"&headimg=" + headimg );
        }

        public static void RequestRefreshWinCount(System.Action<DataArgs> dataCallBack)
        {
            HTTPServer hs = GameObject.FindGameObjectWithTag("GameController").AddComponent<HTTPServer>();
            hs.requestCallBack = (DataArgs da) =>
            {
                if (da.Data["status"].ToString() == "0")
                {
                    // No route-specific fields are copied for this route; the caller reads
                    // anything else from Data.
                    da.CheckData();
                }
                if (dataCallBack != null)
                {
                    dataCallBack(da);
                }
            };
            hs.RequestURL(GetUrl(4) + "&accountid=" + GameManager.LocalAccountID);
        }

        /// <summary>
        /// 请求积分排行榜
        /// </summary>
        public static void RequestScoreRank(System.Action<DataArgs> dataCallBack)
        {
            HTTPServer hs = GameObject.FindGameObjectWithTag("GameController").AddComponent<HTTPServer>();
            hs.requestCallBack = (DataArgs da) =>
            {
                if (da.Data["status"].ToString() == "0")
                {
                    da.CheckData();
                    // Each "totalrank" entry becomes a Player; int.Parse throws on a non-integer
                    // value, which stops the loop before dataCallBack runs.
                    foreach (var item in da.Data["totalrank"] as List<object>)
                    {
                        Dictionary<string, object> item_data = item as Dictionary<string, object>;
                        Player player = new Player();
                        player.nickname = item_data["nickname"].ToString();
                        player.headimg = item_data["headimg"].ToString();
                        player.scorerank = int.Parse(item_data["scorerank"].ToString());
                        player.score = int.Parse(item_data["score"].ToString());
                        // Casting a parsed int to the enum does not check the range, so an unknown
                        // code is kept as an unnamed enum value.
                        player.gender = (Player.GenderType)int.Parse(item_data["gender"].ToString());
                        player.logintype = (Player.LoginType)int.Parse(item_data["logintype"].ToString());
                        da.Ranks.Add(player);
                    }
                }
                if (dataCallBack != null)
                {
                    dataCallBack(da);
                }
            };
            hs.RequestURL(GetUrl(6) + "&accountid=" + GameManager.LocalAccountID);
        }

        /// <summary>
        /// 请求胜场排行榜
        /// </summary>
        public static void RequestWinRank(System.Action<DataArgs> dataCallBack)
        {
            HTTPServer hs = GameObject.FindGameObjectWithTag("GameController").AddComponent<HTTPServer>();
            hs.requestCallBack = (DataArgs da) =>
            {
                if (da.Data["status"].ToString() == "0")
                {
                    da.CheckData();
                    // Same "totalrank" key as the score ranking, but each entry fills the
                    // win-count fields instead of the score fields.
                    foreach (var item in da.Data["totalrank"] as List<object>)
                    {
                        Dictionary<string, object> item_data = item as Dictionary<string, object>;
                        Player player = new Player();
                        player.nickname = item_data["nickname"].ToString();
                        player.headimg = item_data["headimg"].ToString();
                        player.wincountrank = int.Parse(item_data["wincountrank"].ToString());
                        player.wincount = int.Parse(item_data["wincount"].ToString());
                        player.gender = (Player.GenderType)int.Parse(item_data["gender"].ToString());
                        player.logintype = (Player.LoginType)int.Parse(item_data["logintype"].ToString());
                        da.Ranks.Add(player);
                    }
                }

                if (dataCallBack != null)
                {
                    dataCallBack(da);
                }
            };
            hs.RequestURL(GetUrl(8) + "&accountid=" + GameManager.LocalAccountID);
        }

        public static void RequestShareGoldInfo(System.Action<DataArgs> dataCallBack)
        {
            HTTPServer hs = GameObject.FindGameObjectWithTag("GameController").AddComponent<HTTPServer>();
            hs.requestCallBack = (DataArgs da) =>
            {
                if (da.Data["status"].ToString() == "0")
                {
                    // Both share values are kept as strings; any parsing is left to the caller.
                    da.sharegold = da.Data["sharegold"].ToString();
                    da.sharetotalgold = da.Data["sharetotalgold"].ToString();
                    da.CheckData();
                }

                if (dataCallBack != null)
                {
                    dataCallBack(da);
                }
            };
            hs.RequestURL(GetUrl(7) + "&accountid=" + GameManager.LocalAccountID);
        }


        /// <summary>
        /// 购买金币
        /// </summary>
        public static void RequestPriceCount(string pricetype, System.Action<DataArgs> dataCallBack)
        {
            HTTPServer hs = GameObject.FindGameObjectWithTag("GameController").AddComponent<HTTPServer>();
            hs.requestCallBack = (DataArgs da) =>
            {
                if (da.Data["status"].ToString() == "0")
                {
                    // Unlike the other routes, only pricecount is copied here, and CheckData is
                    // not called.
                    da.pricecount = da.Data["pricecount"].ToString();
                }
                if (dataCallBack != null)
                {
                    dataCallBack(da);
                }
            };
            hs.RequestURL(GetUrl(15) + "&accountid=" + GameManager.LocalAccountID + "&pricetype=" + pricetype);
        }

        /// <summary>
        /// 请求pk胜场检查
        /// </summary>
        /// <param name="pkscore">[0：失败1：胜利]</param>
        public static void CheckPKInfo(int pkscore, System.Action<DataArgs> dataCallBack)
        {
            HTTPServer hs = GameObject.FindGameObjectWithTag("GameController").AddComponent<HTTPServer>();
            hs.requestCallBack = (DataArgs da) =>
            {
                if (da.Data["status"].ToString() == "0")
                {
                    da.CheckData();
                }
                if (dataCallBack != null)
                {
                    dataCallBack(da);
                }
            };
            // pkscore is sent under the key "PKscore"; per the parameter note, 0 means a loss and
            // 1 a win.
            hs.RequestURL(GetUrl(18) + "&accountid=" + GameManager.LocalAccountID + "&PKscore=" + pkscore);
        }

        /// <summary>
        /// 请求PK胜场排行榜
        /// </summary>
        public static void RequestPKRank(System.Action<DataArgs> dataCallBack)
        {
            HTTPServer hs = GameObject.FindGameObjectWithTag("GameController").AddComponent<HTTPServer>();
            hs.requestCallBack = (DataArgs da) =>
            {
                if (da.Data["status"].ToString() == "0")
                {
                    da.CheckData();
                    // This route's list sits under "PKranklist", and each entry carries PKrank and
                    // PKscore rather than the totalrank fields.
                    foreach (var item in da.Data["PKranklist"] as List<object>)
                    {
                        Dictionary<string, object> item_data = item as Dictionary<string, object>;
                        Player player = new Player();
                        player.nickname = item_data["nickname"].ToString();
                        player.headimg = item_data["headimg"].ToString();
                        player.PKrank = int.Parse(item_data["PKrank"].ToString());
                        player.PKscore = int.Parse(item_data["PKscore"].ToString());
                        player.gender = (Player.GenderType)int.Parse(item_data["gender"].ToString());
                        player.logintype = (Player.LoginType)int.Parse(item_data["logintype"].ToString());
                        da.Ranks.Add(player);
                    }
                }

                if (dataCallBack != null)
                {
                    dataCallBack(da);
                }
            };
            hs.RequestURL(GetUrl(19) + "&accountid=" + GameManager.LocalAccountID);
        }
    }
}
