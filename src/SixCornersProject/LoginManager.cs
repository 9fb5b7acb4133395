/*
 * Runs the third-party OAuth login and picks the account id for game login. GetWXToken swaps an
 * authorization code for an access token and openid. GetWXUserInfo then fetches the profile and
 * Link sends it to HTTPServer.RequestLink. Each request runs on a LoginManager component added to
 * the "GameController" object and removed when its coroutine ends. LoginLocal sends RequestLogin
 * the local account id, or the machine id, or null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SixCornersProject.MiniJSON;
using UnityEngine;

namespace SixCornersProject
{
    public class LoginManager: MonoBehaviour
    {
        /// <summary>
        /// True once a machine account id has been stored, whatever value LocalAccountID holds.
        /// </summary>
        public static bool isLink
        {
            get
            {
                return !String.IsNullOrEmpty(GameManager.MachineAccountID);
            }
        }

        public static string WX_appid = "YOUR_WX_APPID";
        public static string WX_secret = "YOUR_WX_SECRET";

        /// <summary>
        /// Starts as YK, and Link overwrites it with the platform it is called with.
        /// </summary>
        public static Player.LoginType loginType = Player.LoginType.YK;

        public static void GetWXToken(string code)
        {
            string url = "https://api.weixin.qq.com/sns/oauth2/access_token?appid=" + WX_appid
                + "&secret=" + WX_secret + "&code=" + code + "&grant_type=authorization_code";
            // The logged text stops at the app id; the secret and code are not included.
            Debug.Log("GetTokenUrl : https://api.weixin.qq.com/sns/oauth2/access_token?appid=" + WX_appid);
            LoginManager lm = GameObject.FindGameObjectWithTag("GameController").AddComponent<LoginManager>();
            lm.StartCoroutine(lm.getWXToken(url));
        }

        /// <summary>
        /// Static, so they hold the most recent token and openid across all LoginManager
        /// components.
        /// </summary>
        static string access_token = null;
        static string openid = null;
        IEnumerator getWXToken(string url)
        {
            WWW www = new WWW(url);
            yield return www;

            var getData = Json.Deserialize(www.text) as Dictionary<string, object>;
            //token失效
            object errcode = null;
            // A reply that is not a JSON object gives null; the transport error is logged if
            // present, otherwise the raw body.
            if (getData == null)
            {
                Debug.Log(www.error ?? www.text);
            }
            else if (getData.TryGetValue("errcode", out errcode))
            {
                Debug.Log(errcode.ToString());
            }
            else
            {
                access_token = getData["access_token"].ToString();
                openid = getData["openid"].ToString();

                // The profile request runs only after a token reply that carried no error.
                GetWXUserInfo(access_token, openid);
            }

            Destroy(this);
        }

        public static void GetWXUserInfo(string access_token, string openid)
        {
            string url = "https://api.weixin.qq.com/sns/userinfo?access_token=" + access_token + "&openid=" + openid;
            LoginManager lm = GameObject.FindGameObjectWithTag("GameController").AddComponent<LoginManager>();
            lm.StartCoroutine(lm.getWXUserInfo(url));
        }

        IEnumerator getWXUserInfo(string url)
        {
            WWW www = new WWW(url);
            yield return www;
            Debug.Log(www.text);
            var getData = Json.Deserialize(www.text) as Dictionary<string, object>;
            // Missing openid or nickname ends the flow quietly, without calling Link.
            if (getData == null || !getData.ContainsKey("openid") || !getData.ContainsKey("nickname"))
            {
                Destroy(this);
                yield break;
            }

            Dictionary<string, string> userInfo = new Dictionary<string, string>();
            userInfo.Add("userid", getData["openid"].ToString());
            userInfo.Add("nickname", getData["nickname"].ToString());
            userInfo.Add("headimg", getData["headimgurl"].ToString());
            // Gender is always sent as "0" on this path.
            userInfo.Add("gender", "0");
            Link(userInfo, Player.LoginType.WX);

            Destroy(this);
        }

        /// <summary>
        /// 账户链接
        /// </summary>
        /// <param name="userInfo">userid,nickname,headimg,gender</param>
        public static void Link(Dictionary<string, string> userInfo, Player.LoginType type)
        {
            // Set before the request, so loginType names the platform of the latest link attempt.
            loginType = type;
            // The nickname is passed through MyFunction.S2U8 before it goes into the query, and
            // the enum goes out as its int value.
            HTTPServer.RequestLink((int)loginType, userInfo["userid"],
                MyFunction.S2U8(userInfo["nickname"]), userInfo["gender"], userInfo["headimg"],  loginCallBcak);
        }
        private static System.Action<DataArgs> loginCallBcak = null;

        /// <summary>
        /// Precedence example: with LocalAccountID empty and MachineAccountID set, the machine id
        /// is sent; with both empty, null is sent.
        /// </summary>
        public static void LoginLocal(System.Action<DataArgs> cb)
        {
            //判断是否为空
            if (String.IsNullOrEmpty(GameManager.LocalAccountID))
            {
                //判断是否MachineAccountID
                if (String.IsNullOrEmpty(GameManager.MachineAccountID))
                {
                    HTTPServer.RequestLogin(null, cb);
                }
                else
                {
                    HTTPServer.RequestLogin(GameManager.MachineAccountID, cb);
                }
            }
            else
            {
                HTTPServer.RequestLogin(GameManager.LocalAccountID, cb);
            }
        }
    }
}
