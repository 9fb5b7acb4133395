/*
 * Holds the game's shared state and screen flow in one scene singleton. Most static properties
 * wrap a key in BelviniaSixCornersHelp storage, and their setters pass a DataID to
 * GameEventManager.TriggerCheckData so listeners can refresh. Several setters also check which
 * scenes are in SceneList: Classic scores are persisted, while Battle scores reduce the players'
 * HP. PlayerInit copies a server login response into these properties, and CreatMap instantiates
 * the hexagonal board of Map cells. OpenScene, CloseScene and ChangeTo treat SceneList as a stack
 * of screens from the Scenes array, and Start runs Init before it opens the Login scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SixCornersProject.SixMap;
using Newtonsoft.Json.Linq;
using System;

namespace SixCornersProject
{
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so static members that go through Instance (Buy, for example) need
        /// this component to have awoken first.
        /// </summary>
        public static GameManager Instance;

        public const string ChannelId = "Tencent";
        public const string ad_place = "null";

        //游戏版本
        public const string Version = "1.5.5";

        // 分享图标
        public Sprite Icon;

        public static int maxnum;
        public static int currentstarnum;
        public static int currentscore;
        public static int opponentscore;
        public static int buyrubbishnum;
        public static int rubbishnum;
        /// <summary>
        /// Compares the screen's aspect ratio with a 540x852 reference and never goes below 1. A
        /// 1080x1920 portrait screen gives 0.5625 / 0.634 ≈ 0.89, which is clamped to 1. A
        /// 1920x1080 landscape screen gives about 2.8.
        /// </summary>
        public static float ScreenFit = Mathf.Max(((float)Screen.width / Screen.height) / (540f / 852f), 1f);
        private static int adTimes = 0;
        /// <summary>
        /// Jagged board of Length*2-1 rows filled by CreatMap. With Length 4 the row sizes are
        /// 4,5,6,7,6,5,4, which is 37 cells.
        /// </summary>
        public static Map[][] MapArray;
        public static Map[][] AIMapArray;
        public static int Length = 4;
        /// <summary>
        /// Horizontal distance between neighbouring cell centres in CreatMap; rows are spaced
        /// Clearance/2*1.71 apart vertically.
        /// </summary>
        public static float Clearance = .85f;
        public Map MapPrefab;

        public static int SkinID;
        public tk2dSpriteCollection[] Skin;
        /// <summary>
        /// Returns the collection at the static SkinID index. MySelectSkin and SkinTrialID keep
        /// SkinID between 0 and 4, so Skin needs at least five entries.
        /// </summary>
        public tk2dSpriteCollectionData GetSkin()
        {
            return Skin[SkinID].spriteCollection;
        }

        public static Sprite hi;

        private Vector3 target;

        private Vector3 target2;

        public Camera UICamera;
        public GameObject[] Scenes;
        public GameObject NoClick;
        public TipsCtrl Tips;

        public static SceneName NextScene;

        public static List<SceneName> SceneList = new List<SceneName>();

        private float _escapeCount;

        public static Dictionary<string, Sprite> HeadSprites = new Dictionary<string, Sprite>();
        /// <summary>
        /// 是否是新玩家
        /// </summary>
        public static bool isNew
        {
            get
            {
                // The key is per account. Any stored value counts as "not new", including the 2
                // that MaxNum writes after the star event.
                if (BelviniaSixCornersHelp.HasKey("NewPlayer" + LocalAccountID))
                {
                    return false;
                }
                return true;
            }
            set
            {
                if (value == false)
                {
                    BelviniaSixCornersHelp.SetInt("NewPlayer" + LocalAccountID, 1);
                }
                else
                {
                    BelviniaSixCornersHelp.DeleteKey("NewPlayer" + LocalAccountID);
                }
            }
        }
        /// <summary>
        /// 玩家唯一id
        /// </summary>
        public static string LocalAccountID
        {
            set { BelviniaSixCornersHelp.SetString("LocalAccountID", value); }
            // Falls back to "000", so a device that has never logged in reads and writes the
            // per-account keys under that id.
            get { return BelviniaSixCornersHelp.GetString("LocalAccountID", "000"); }
        }
        /// <summary>
        /// 游客唯一id
        /// </summary>
        public static string LocalGuestAccountID
        {
            set { BelviniaSixCornersHelp.SetString("LocalGuestAccountID", value); }
            get { return BelviniaSixCornersHelp.GetString("LocalGuestAccountID"); }
        }
        /// <summary>
        /// 机器账号id
        /// </summary>
        public static string MachineAccountID
        {
            set { BelviniaSixCornersHelp.SetString("MachineAccountID", value); }
            get { return BelviniaSixCornersHelp.GetString("MachineAccountID"); }
        }
        /// <summary>
        /// 用户id
        /// </summary>
        public static string UserID
        {
            set { BelviniaSixCornersHelp.SetString("UserID", value); }
            get { return BelviniaSixCornersHelp.GetString("UserID"); }
        }
        /// <summary>
        /// 图片分享次数
        /// </summary>
        public static int PicShareCount
        {
            get { return BelviniaSixCornersHelp.GetInt("PicShareCount", 0); }
            set { BelviniaSixCornersHelp.SetInt("PicShareCount", value); }
        }
        /// <summary>
        /// 视频播放次数
        /// </summary>
        public static int VidShowCount
        {
            get { return BelviniaSixCornersHelp.GetInt("VidShowCount", 0); }
            set { BelviniaSixCornersHelp.SetInt("VidShowCount", value); }
        }
        /// <summary>
        /// 图片分享奖励
        /// </summary>
        public static int ShareReward
        {
            get
            {
                // Gives 30, 20 and then 10 for share counts of 0, 1 and 2 or more.
                return 30 - Mathf.Min(PicShareCount, 2) * 10;
            }
        }

        public static int MaxNum
        {
            set
            {
                // The value is neither cached nor stored unless the Classic scene is in the stack.
                if (SceneList.Contains(SceneName.Classic))
                {
                    if (value == 7)
                    {
                        // The one-time star event needs the account's "NewPlayer" key to be 1
                        // (tutorial done) and then moves it to 2, so it fires once.
                        if (BelviniaSixCornersHelp.GetInt("NewPlayer" + LocalAccountID) == 1)
                        {
                            ClassicCtrl.Instance.OpenStarE();
                            BelviniaSixCornersHelp.SetInt("NewPlayer" + LocalAccountID, 2);
                        }
                    }

                    maxnum = value;
                    BelviniaSixCornersHelp.SetInt("ClassicMaxNum", value);
                }
            }
            get
            {
                return maxnum;
            }
        }
        public static int CurrentStarNum
        {
            set
            {
                currentstarnum = value;
                BelviniaSixCornersHelp.SetInt("CurrentStarNum", value);
                GameEventManager.TriggerCheckData((int)DataID.CurrentStarNum);
            }
            get
            {
                return currentstarnum;
            }
        }

        public static int AdTimes
        {
            get
            {
                // The getter reloads from storage on every read, so the cached field only mirrors
                // the last read or write.
                adTimes = BelviniaSixCornersHelp.GetInt("adtimes", 0);
                return adTimes;
            }
            set
            {
                adTimes = value;
                BelviniaSixCornersHelp.SetInt("adtimes", value);
            }
        }

        public static int CurrentScore
        {
            set
            {
                // Classic mode persists the score and may show an interstitial ad; any other mode
                // treats the gain as damage to player two.
                if (SceneList.Contains(SceneName.Classic))
                {
                    BelviniaSixCornersHelp.SetInt("ClassicScore", value);
                    // Ads are checked only on a step smaller than 100, which also covers drops. A
                    // jump from 900 to 1050 crosses 1000 and shows no ad.
                    if (value - currentscore < 100)
                    {
                        // 500分增加插屏广告
                        if (value >= 500 && currentscore < 500)
                        {
                            TJSDKOLD.PlayInterstitial(false);
                        }
                        else if (value >= 1000 && currentscore < 1000)
                        {
                            TJSDKOLD.PlayInterstitial(false);
                        }
                        else if (value >= 2000 && currentscore < 2000)
                        {
                            TJSDKOLD.PlayInterstitial(false);
                        }
                        else if (value >= 4000 && currentscore < 4000)
                        {
                            TJSDKOLD.PlayInterstitial(false);
                        }
                        else if (value >= 8000 && currentscore < 8000)
                        {
                            TJSDKOLD.PlayInterstitial(false);
                        }
                        else if (value >= 16000 && currentscore < 16000)
                        {
                            TJSDKOLD.PlayInterstitial(false);
                        }
                        else if (value >= 32000 && currentscore < 32000)
                        {
                            TJSDKOLD.PlayInterstitial(false);
                        }
                    }

                }
                else
                {
                    // Uses the old currentscore, so this must run before the field is updated
                    // below. A gain from 40 to 55 removes 15 HP.
                    BattleCtrl.Instance.P2Hp -= value - currentscore;
                }
                // The event fires only on a real change, but the HP deduction above has already
                // run for any difference.
                if (currentscore != value)
                {
                    currentscore = value;
                    GameEventManager.TriggerCheckData((int)DataID.CurrentScore);
                }
            }
            get
            {
                return currentscore;
            }
        }

        public static int OpponentScore
        {
            set
            {
                // Takes the opponent's gain from player one's HP before overwriting the field. The
                // event fires on every set, even when the value is unchanged.
                BattleCtrl.Instance.P1Hp -= value - opponentscore;
                opponentscore = value;
                GameEventManager.TriggerCheckData((int)DataID.OpponentScore);
            }
            get
            {
                return opponentscore;
            }
        }

        public static int BuyRubbishNum
        {
            set
            {
                buyrubbishnum = value;
                // The value is written to storage only while Classic is open; in other scenes it
                // lives only in the static field.
                if (SceneList.Contains(SceneName.Classic))
                {
                    BelviniaSixCornersHelp.SetInt("ClassicBuyRubbishNum", value);
                }
            }
            get
            {
                return buyrubbishnum;
            }
        }

        public static int RubbishNum
        {
            set
            {
                rubbishnum = value;
                // 经典版
                if (SceneList.Contains(SceneName.Classic) || SceneList.Contains(SceneName.Exchange))
                {
                    BelviniaSixCornersHelp.SetInt("ClassicRubbishNum", value);
                }

                GameEventManager.TriggerCheckData((int)DataID.RubbishNum);
            }
            get
            {
                // Every read reloads the stored value, with 3 as the default. A value set while
                // neither Classic nor Exchange is open is therefore replaced by the stored one on
                // the next read.
                rubbishnum = BelviniaSixCornersHelp.GetInt("ClassicRubbishNum", 3);
                return rubbishnum;
            }
        }

        public static int ClassicRecord
        {
            set
            {
                BelviniaSixCornersHelp.SetInt("ClassicRecord", value);
                // Runs after the value is stored, so the ClassicRecord check inside CheckCRank
                // sees the new record.
                CheckCRank(value);
                GameEventManager.TriggerCheckData((int)DataID.ClassicRecord);
            }
            get { return BelviniaSixCornersHelp.GetInt("ClassicRecord", 0); }
        }

        public static void CheckCRank(int score)
        {
            // Records below this threshold leave ClassicRank unchanged.
            if (ClassicRecord < 144814)
            {
                return;
            }
            // Reads exactly 500 entries of DataManager.CPList, so the list must hold at least that
            // many. The first entry whose score is below the given score sets the rank. If entries
            // 0 to 2 are higher and entry 3 is lower, the rank becomes 4; if none is lower, the
            // rank is left as it was.
            for (int i = 0; i < 500; i++)
            {
                if (score > DataManager.CPList[i].score)
                {
                    ClassicRank = i + 1;

                    return;
                }
            }
        }
        public static int ClassisStarNum
        {
            set
            {
                BelviniaSixCornersHelp.SetInt("ClassisStarNum", value);
                GameEventManager.TriggerCheckData((int)DataID.ClassisStarNum);
            }
            get { return BelviniaSixCornersHelp.GetInt("ClassisStarNum", 0); }
        }
        public static int RemoteClassicRecord
        {
            set
            {
                BelviniaSixCornersHelp.SetInt("RemoteClassicRecord", value);
                // Fires the same DataID as ClassicRecord, so listeners for the local record also
                // refresh for the remote one.
                GameEventManager.TriggerCheckData((int)DataID.ClassicRecord);
            }
            get { return BelviniaSixCornersHelp.GetInt("RemoteClassicRecord", 0); }
        }
        public static int RemoteStarNum
        {
            set
            {
                BelviniaSixCornersHelp.SetInt("RemoteStarNum", value);
                GameEventManager.TriggerCheckData((int)DataID.ClassisStarNum);
            }
            get { return BelviniaSixCornersHelp.GetInt("RemoteStarNum", 0); }
        }

        public static int ClassicRank
        {
            set
            {
                BelviniaSixCornersHelp.SetInt("ClassicRank", value);
                GameEventManager.TriggerCheckData((int)DataID.ClassicRank);
            }
            get { return BelviniaSixCornersHelp.GetInt("ClassicRank", 1000); }
        }
        public static int BattleRecord
        {
            set
            {
                BelviniaSixCornersHelp.SetInt("BattleRecord", value);
                GameEventManager.TriggerCheckData((int)DataID.BattleRecord);
            }
            get { return BelviniaSixCornersHelp.GetInt("BattleRecord", 0); }
        }
        public static int BattleWin
        {
            set
            {
                BelviniaSixCornersHelp.SetInt("BattleWin", value);
                GameEventManager.TriggerCheckData((int)DataID.BattleWin);
            }
            get { return BelviniaSixCornersHelp.GetInt("BattleWin", 0); }
        }
        public static int BattleRank
        {
            set
            {
                BelviniaSixCornersHelp.SetInt("BattleRank", value);
                GameEventManager.TriggerCheckData((int)DataID.BattleRank);
            }
            get { return BelviniaSixCornersHelp.GetInt("BattleRank", 0); }
        }

        public static int PKScore
        {
            set
            {
                // Negative scores are clamped to 0 before they are stored and ranked. For example,
                // setting -12 stores 0.
                BelviniaSixCornersHelp.SetInt("PKScore", Mathf.Max(0, value));
                CheckPKRank(Mathf.Max(0, value));
                GameEventManager.TriggerCheckData((int)DataID.PKScore);
            }
            // A player with no stored score starts at 1000.
            get { return BelviniaSixCornersHelp.GetInt("PKScore", 1000); }
        }

        public static void CheckPKRank(int score)
        {
            // Works the same way as CheckCRank, with its own threshold and DataManager.BPList, and
            // also needs at least 500 entries.
            if (PKScore < 756)
            {
                return;
            }
            for (int i = 0; i < 500; i++)
            {
                if (score > DataManager.BPList[i].PKscore)
                {
                    PKRank = i + 1;

                    return;
                }
            }
        }
        public static int PKWinCount
        {
            set
            {
                BelviniaSixCornersHelp.SetInt("PKWinCount", value);
                GameEventManager.TriggerCheckData((int)DataID.PKWinCount);
            }
            get { return BelviniaSixCornersHelp.GetInt("PKWinCount", 0); }
        }
        public static int PKRank
        {
            set
            {
                BelviniaSixCornersHelp.SetInt("PKRank", value);
                GameEventManager.TriggerCheckData((int)DataID.PKRank);
            }
            get { return BelviniaSixCornersHelp.GetInt("PKRank", 488); }
        }

        //总钱币
        public static int CoinNum
        {
            get { return BelviniaSixCornersHelp.GetInt("CoinNum", 0); }
            set
            {
                BelviniaSixCornersHelp.SetInt("CoinNum", value);
                GameEventManager.TriggerCheckData((int)DataID.CoinNum);
            }
        }

        public static int MyAge
        {
            set { BelviniaSixCornersHelp.SetInt("MyAge", value); }
            get { return BelviniaSixCornersHelp.GetInt("MyAge", 0); }
        }
        public static string MyName
        {
            set
            {
                // Stores the name as space-separated decimal character codes, so "ab" becomes "97
                // 98". Null or empty values are stored unchanged.
                if (value != null && value.Length > 0)
                {
                    string str = null;
                    foreach (char c in value)
                    {
                        str += ((int)c).ToString() + " ";
                    }
                    BelviniaSixCornersHelp.SetString("MyName", str.Trim());
                }
                else
                {
                    BelviniaSixCornersHelp.SetString("MyName", value);
                }
                GameEventManager.TriggerCheckData((int)DataID.MyName);
            }
            get
            {
                string str = null;
                // Reverses the setter's encoding by parsing each space-separated number back into
                // a character. A stored string that is not numeric makes int.Parse throw.
                if (BelviniaSixCornersHelp.GetString("MyName").Length > 0)
                {
                    foreach (string s in BelviniaSixCornersHelp.GetString("MyName").Split(' '))
                    {
                        str += ((char)int.Parse(s)).ToString();
                    }
                    return str;
                }
                // Reached only when the stored string is empty, and returns the built-in default
                // name in that case.
                return BelviniaSixCornersHelp.GetString("MyName", "拼拼酱");
            }
        }
        public static string MyCity
        {
            // Assignments are discarded, and the getter always returns the same fixed text.
            set { }
            get { return "未知"; }
        }

        public static int MyGender
        {
            set
            {
                BelviniaSixCornersHelp.SetInt("MyGender", value);
                GameEventManager.TriggerCheckData((int)DataID.MyGender);
            }
            get { return BelviniaSixCornersHelp.GetInt("MyGender", 0); }
        }

        public static string LeapPayData
        {
            set
            {
                // Keyed by account id, so each account keeps its own payment data; "NULL" is
                // returned when nothing is stored.
                BelviniaSixCornersHelp.SetString("LeapPayData#" + LocalAccountID, value);
            }
            get { return BelviniaSixCornersHelp.GetString("LeapPayData#" + LocalAccountID, "NULL"); }
        }

        public static int skintrialid = 0;

        public static int TrialTime = 0;

        public static int DailyGiftNum = 1;

        public static int DailyGiftTime = 0;

        public static int SkinTrialID
        {
            set
            {
                skintrialid = value;
                // Zero means no trial skin. If the player does not own the skin currently in use,
                // the skin falls back to index 0.
                if (skintrialid == 0)
                {
                    if (!SkinCtrl.HaveSkin((SkinCtrl.SkinType)SkinID))
                    {
                        SkinID = 0;
                    }
                }
            }
            get { return skintrialid; }
        }

        public static int MySelectSkin
        {
            set
            {
                // Treats the value as a power of two and uses its bit position as SkinID. For
                // example, 8 gives 3; 32 would give 5, which is out of range and resets to 0. The
                // raw value is what gets stored.
                SkinID = (int)Mathf.Log(value, 2);
                if (SkinID >= 5)
                {
                    SkinID = 0;
                }
                BelviniaSixCornersHelp.SetInt("MySelectSkin", value);
            }
            // The default of 1 corresponds to SkinID 0.
            get { return BelviniaSixCornersHelp.GetInt("MySelectSkin", 1); }
        }

        public static int MySkinList
        {
            set { BelviniaSixCornersHelp.SetInt("MySkinList", value); }
            get { return BelviniaSixCornersHelp.GetInt("MySkinList", 1); }
        }

        public static Sprite HeadImage
        {
            set
            {
                hi = value;
                GameEventManager.TriggerCheckData((int)DataID.HeadImage);
            }
            get { return hi; }
        }
        void Awake()
        {
            Application.targetFrameRate = 60;
            Instance = this;
            if (!BelviniaSixCornersHelp.HasKey("isgame"))
            {
                // Written only if the key is missing, so IsGame keeps whatever value is already
                // stored.
                BelviniaSixCornersHelp.SetString("isgame", "true");
            }
        }

        void Start()
        {
            // Init has to come before the Login scene opens, because it loads data and restores
            // SkinID, which skin sprites depend on.
            Init();

            OpenScene(SceneName.Login);
            LoginCtrl.Instance.OpenLogin1();
        }

        void Init()
        {
            // 数据初始化
            DataManager.Init();
            DailyInit();
            FontInit();
            // Self-assignment re-runs the setter, which derives the static SkinID from the stored
            // selection at startup.
            MySelectSkin = MySelectSkin;

            // A pending PKPunish key costs 30 PK points at launch and is then removed. The PKScore
            // setter clamps the result at 0.
            if (BelviniaSixCornersHelp.HasKey("PKPunish"))
            {
                PKScore -= 30;
                BelviniaSixCornersHelp.DeleteKey("PKPunish");
            }
        }

        void VersionInit()
        {

        }

        public static bool IsGame()
        {
            // This channel always reports false, whatever flag is stored.
            if (TJApp.channel == "4399")
            {
                return false;
            }
            return BelviniaSixCornersHelp.GetString("isgame").Equals("true");
        }

        public void LoginLocal()
        {
        }

        public void ReLogin()
        {
            OpenScene(SceneName.ReLogin);
        }

        void BtnDown()
        {
            MusicCtrl.Instance.Play((int)MusicCtrl.Music.Click);
        }

        public void PlayerInit(DataArgs da)
        {
            // When the same account logs in again and a penalty is still pending, the score plus
            // the stored penalty value is sent to the server. The key is cleared only after a
            // response with status "0", whose PK values then replace the local ones.
            if (GameManager.LocalAccountID == da.Data["accountid"].ToString())
            {
                if (BelviniaSixCornersHelp.HasKey("PKPunish"))
                {
                    HTTPServer.CheckPKInfo(GameManager.PKScore + BelviniaSixCornersHelp.GetInt("PKPunish"), (PKda) =>
                    {
                        if (PKda.Data["status"].ToString() == "0")
                        {
                            GameManager.PKScore = PKda.dataPlayer.PKscore;
                            GameManager.PKWinCount = PKda.dataPlayer.PKwincount;
                            GameManager.PKRank = PKda.dataPlayer.PKrank;
                            BelviniaSixCornersHelp.DeleteKey("PKPunish");
                        }
                    });
                }
            }
            else
            {
                // A different account drops the pending penalty keys of the previous one.
                BelviniaSixCornersHelp.DeleteKey("PKPunish");
                BelviniaSixCornersHelp.DeleteKey("ClassicPunish");
                BelviniaSixCornersHelp.DeleteKey("ClassicStarPunish");
            }
            // 游客登陆或者用户登陆
            GameManager.LocalAccountID = da.Data["accountid"].ToString();
            GameManager.LocalGuestAccountID = da.Data["accountid"].ToString();
            GameManager.UserID = da.dataPlayer.userid;
            // An empty userid marks a machine account, whose id is remembered. If this account was
            // remembered earlier as a machine account and now has a userid, the memory is cleared.
            if (String.IsNullOrEmpty(da.Data["userid"].ToString()))
            {
                GameManager.MachineAccountID = da.Data["accountid"].ToString();
            }
            else if (GameManager.MachineAccountID == da.Data["accountid"].ToString())
            {
                GameManager.MachineAccountID = null;
            }
            // Starts the avatar load; SetHeadIm waits for it to finish before publishing the
            // image.
            da.dataPlayer.GetHeadImage();
            StartCoroutine(SetHeadIm(da));

            GameManager.MyName = da.dataPlayer.nickname;
            GameManager.MyCity = da.dataPlayer.city;
            GameManager.MyGender = (int)da.dataPlayer.gender;
            GameManager.MySkinList = da.dataPlayer.skinlist;
            // Runs before SkinTrialID below, so the ownership check there applies to the server's
            // selected skin.
            GameManager.MySelectSkin = da.dataPlayer.selectskin;
            GameManager.MyAge = da.dataPlayer.age;
            GameManager.ClassicRank = da.dataPlayer.scorerank;
            GameManager.BattleRank = da.dataPlayer.wincountrank;
            GameManager.CoinNum = da.dataPlayer.gold;
            GameManager.BattleRecord = da.dataPlayer.timescore;
            GameManager.BattleWin = da.dataPlayer.wincount;
            GameManager.PKScore = da.dataPlayer.PKscore;
            GameManager.PKWinCount = da.dataPlayer.PKwincount;
            GameManager.PKRank = da.dataPlayer.PKrank;
            // Keeps whichever is higher, the local value or the server's, so an offline best score
            // is not lost. ClassicRecord also triggers a rank check.
            GameManager.ClassicRecord = (GameManager.ClassicRecord > da.dataPlayer.score) ? GameManager.ClassicRecord : da.dataPlayer.score;
            GameManager.ClassisStarNum = (GameManager.ClassisStarNum > da.dataPlayer.popstar) ? GameManager.ClassisStarNum : da.dataPlayer.popstar;
            GameManager.PicShareCount = da.dataPlayer.picsharecount;
            GameManager.VidShowCount = da.dataPlayer.videocount;
            // int.Parse throws if the server sends a string that is not numeric for the trial
            // fields.
            GameManager.SkinTrialID = int.Parse(da.skintrial);
            GameManager.TrialTime = int.Parse(da.trialtime);
            // Fires only after every field has been copied, so listeners see a complete profile.
            GameEventManager.TriggerNewPlayer();
        }

        IEnumerator SetHeadIm(DataArgs da)
        {
            // Accounts without a userid get no avatar, and the coroutine stops there.
            if (string.IsNullOrEmpty(da.dataPlayer.userid))
            {
                GameManager.HeadImage = null;
                yield break;
            }
            // Polls once per frame with no timeout until the image has loaded.
            while (da.dataPlayer.headImage == null)
            {
                yield return 1;
            }
            // The image is published only if a UserID is still stored when the load finishes.
            if (!string.IsNullOrEmpty(GameManager.UserID))
            {
                GameManager.HeadImage = da.dataPlayer.headImage;
            }
        }
        /// <summary>
        /// Fills either AIMapArray or MapArray, depending on AIMap, and replaces the previous
        /// array; the cells of the old board are not destroyed here. The tiles are parented under
        /// MapCollection.
        /// </summary>
        public void CreatMap(Vector3 center, RandomHex rh, Transform MapCollection = null, bool AIMap = false)
        {
            if (AIMap)
            {
                AIMapArray = new Map[Length * 2 - 1][];
            }
            else
            {
                MapArray = new Map[Length * 2 - 1][];
            }
            // Position of the top-left cell. With Length 4 and Clearance 0.85, it is centre +
            // (-1.275, 2.18, 0).
            Vector3 startPos = center + new Vector3((-(Length - 1) / 2f) * Clearance, Clearance / 2f * 1.71f * (Length - 1), 0);

            for (int j = 0; j < (Length * 2 - 1); j++)
            {
                // The upper half, including the middle row, grows by one cell per row: Length+j
                // cells. Each row starts half a Clearance further left and one row step lower.
                if (j < Length)
                {
                    if (AIMap)
                    {
                        AIMapArray[j] = new Map[Length + j];
                    }
                    else
                    {
                        MapArray[j] = new Map[Length + j];
                    }
                    for (int i = 0; i < Length + j; i++)
                    {
                        target = new Vector3(startPos.x - Clearance / 2f * j + Clearance * i, startPos.y - j * Clearance / 2f * 1.71f, startPos.z);
                        if (AIMap)
                        {
                            AIMapArray[j][i] = Instantiate(MapPrefab, target, Quaternion.identity);
                            AIMapArray[j][i].transform.parent = MapCollection;

                            AIMapArray[j][i].Vertical = j;
                            AIMapArray[j][i].Horizontal = i;
                            AIMapArray[j][i].MapArray = AIMapArray;
                            AIMapArray[j][i].rh = rh;
                            // Called as soon as each cell is placed, while later entries of the
                            // array are still null.
                            AIMapArray[j][i].SetArround();

                        }
                        else
                        {
                            MapArray[j][i] = Instantiate(MapPrefab, target, Quaternion.identity);
                            MapArray[j][i].transform.parent = MapCollection;

                            MapArray[j][i].Vertical = j;
                            MapArray[j][i].Horizontal = i;
                            MapArray[j][i].MapArray = MapArray;
                            MapArray[j][i].rh = rh;
                            MapArray[j][i].SetArround();

                        }
                        // Saves the first cell of the middle row; the lower half is positioned
                        // relative to it. The loop order guarantees it is set before j reaches
                        // Length.
                        if (j == Length - 1 && i == 0)
                        {
                            target2 = target;
                        }
                    }
                }
                else
                {
                    if (AIMap)
                    {
                        // The lower half shrinks by one cell per row: 3*Length-2-j cells, so
                        // Length 4 gives 6, 5 and 4. Each row starts half a Clearance further
                        // right than the row above.
                        AIMapArray[j] = new Map[3 * Length - 2 - j];
                    }
                    else
                    {
                        MapArray[j] = new Map[3 * Length - 2 - j];
                    }
                    for (int i = 0; i < 3 * Length - 2 - j; i++)
                    {
                        target = new Vector3(target2.x + Clearance / 2f * (j + 1 - Length) + Clearance * i, target2.y - (j + 1 - Length) * Clearance / 2f * 1.71f, startPos.z);
                        if (AIMap)
                        {
                            AIMapArray[j][i] = Instantiate(MapPrefab, target, Quaternion.identity);
                            AIMapArray[j][i].transform.parent = MapCollection;


                            AIMapArray[j][i].Vertical = j;
                            AIMapArray[j][i].Horizontal = i;
                            AIMapArray[j][i].MapArray = AIMapArray;
                            AIMapArray[j][i].rh = rh;
                            AIMapArray[j][i].SetArround();
                        }
                        else
                        {
                            MapArray[j][i] = Instantiate(MapPrefab, target, Quaternion.identity);
                            MapArray[j][i].transform.parent = MapCollection;

                            MapArray[j][i].Vertical = j;
                            MapArray[j][i].Horizontal = i;
                            MapArray[j][i].MapArray = MapArray;
                            MapArray[j][i].rh = rh;
                            MapArray[j][i].SetArround();
                        }

                    }
                }
            }
        }

        // 场景管理
        public static SceneName CurrentScene
        {
            get
            {
                // The top of the scene stack. It throws if no scene is open.
                return SceneList[SceneList.Count - 1];
            }
        }
        public static SceneName LastScene
        {
            get
            {
                // The scene below the top. It needs at least two entries in SceneList.
                return SceneList[SceneList.Count - 2];
            }
        }

        public void ChangeTo(SceneName scenename)
        {
            NextScene = scenename;
            StartCoroutine(ChangeScene());
        }

        /// <summary>
        /// Clears event listeners and closes every scene before opening the next, leaving it as the
        /// only entry in SceneList. The 0.25 s wait comes after that, so it delays nothing.
        /// </summary>
        IEnumerator ChangeScene()
        {
            GameEventManager.TriggerClearAll();
            CloseAll();
            OpenScene(NextScene);
            yield return new WaitForSeconds(.25f);
        }

        public void OpenScene(SceneName scenename)
        {
            // The scene is pushed before its depth is computed. The first scene gets z 0 and each
            // later one 2 units lower, so the third gets -4. Scenes is indexed by the enum value,
            // so its order must match SceneName.
            SceneList.Add(scenename);
            DateSetting.SetPositionZ(Scenes[(int)scenename].transform, -SceneList.Count * 2 + 2);
            // Blocks input for half a second while the screen appears.
            StartCoroutine(CantClick(.5f));
            Scenes[(int)scenename].SetActive(true);
        }

        IEnumerator CantClick(float t)
        {
            // If calls overlap, the first one to finish hides the blocker even while a later one
            // is still waiting.
            NoClick.SetActive(true);
            yield return new WaitForSeconds(t);

            NoClick.SetActive(false);

        }

        public void CloseScene(SceneName scenename)
        {
            // List.Remove drops only the first matching entry, so a scene opened twice stays in
            // the stack once.
            SceneList.Remove(scenename);
            if (Scenes[(int)scenename] != null)
                Scenes[(int)scenename].SetActive(false);
        }
        public void CloseAll()
        {
            SceneList.Clear();
            foreach (GameObject go in Scenes)
            {
                if (go != null)
                    go.SetActive(false);
            }
        }
        public void GetHeadImage(Player p, string size)
        {
            StartCoroutine(p.getHeadImage(size));
        }

        public static Sprite Get(string p)
        {
            Sprite sp = null;
            // Returns null when no sprite is cached for this key.
            HeadSprites.TryGetValue(p, out sp);
            return sp;
        }

        public static void Set(string p, Sprite sp)
        {
            Sprite s = null;
            // The first sprite stored for a key wins; later calls with the same key are ignored.
            if (!HeadSprites.TryGetValue(p, out s))
            {
                HeadSprites[p] = sp;
            }
        }
        void Update()
        {
            // Counts down by frame time and is clamped to 0 so that it never goes negative.
            if (_escapeCount > 0)
            {
                _escapeCount -= Time.deltaTime;
            }
            else
            {
                _escapeCount = 0f;
            }

            // Resets the flag on every frame while Login is anywhere in the stack.
            if (SceneList.Contains(SceneName.Login))
            {
                changeLoginOver = false;
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                UIMain.QuitGameOrEnterMainGameScreen();
            }
        }

        private bool changeLoginOver = false;
        public GameObject DailyGift;

        static public DateTime PauseTime;
        static public DateTime DisconnectTime;
        static public TimeSpan SpendTime;
        void OnApplicationPause(bool isPause)
        {
            if (isPause)
            {
                PauseTime = DateTime.Now;
            }
            else
            {
                // Only a battle is affected by time spent in the background. The first 15 seconds
                // are free, and the rest comes out of LeftConnectTime.
                if (SceneList.Contains(SceneName.Battle))
                {
                    SpendTime = DateTime.Now - PauseTime;
                    // Days, hours and minutes are checked separately because Seconds holds only 0
                    // to 59. For example, with LeftConnectTime 10, a 20-second pause leaves 5 and
                    // a 30-second pause ends the game as a loss.
                    if (SpendTime.Days > 0 || SpendTime.Hours > 0 || SpendTime.Minutes > 0 || Mathf.Max(0, SpendTime.Seconds - 15) >= BattleCtrl.LeftConnectTime)
                    {
                        BattleCtrl.Instance.GameOver(false);
                    }
                    else
                    {
                        BattleCtrl.LeftConnectTime -= Mathf.Max(0, SpendTime.Seconds - 15);
                    }
                }
            }
        }

        void DailyInit()
        {
            if (!BelviniaSixCornersHelp.HasKey("Day"))
            {
                BelviniaSixCornersHelp.SetInt("Day", DateTime.Now.Day);
            }
            // Compares only the day of the month. When it differs, the DoubleScore key is removed
            // so that the bonus resets.
            if (DateTime.Now.Day != BelviniaSixCornersHelp.GetInt("Day", DateTime.Now.Day))
            {
                BelviniaSixCornersHelp.SetInt("Day", DateTime.Now.Day);

                BelviniaSixCornersHelp.DeleteKey("DoubleScore");
            }
        }

        public Font mFont;

        void FontInit()
        {
            TextAsset txtAsset = (TextAsset)Resources.Load(BelviniaSixCornersHelp.ResourcesName + "chinese");
            // Loads a text asset and adds all of its characters to the dynamic font's texture
            // ahead of time. The asset must exist under Resources, or ToString fails on null.
            mFont.RequestCharactersInTexture(txtAsset.ToString());
        }

        public static string RandomMyName()
        {
            // Random.Range with integers excludes the upper bound, so the suffix runs from 10000
            // to 99998.
            return "guest" + UnityEngine.Random.Range(10000, 99999);
        }

        public static void Buy(int coin, Action doAction)
        {
            // Exact funds are enough. With too few coins only tip 4 is shown and the action does
            // not run.
            if (CoinNum < coin)
            {
                Instance.Tips.SetText(4);
            }
            else
            {
                // The coins are deducted, which fires the CoinNum event, before the action is
                // invoked.
                GameManager.CoinNum -= coin;
                if (doAction != null)
                {
                    doAction();
                }
            }
        }
        private void CloseDetailGiftPop()
        {
            Instance.CloseScene(SceneName.GiftDetail);
        }

        private static bool isNoAd = false;

        public static bool IsNoAd
        {
            get
            {
                // A stored value other than 0 or 1 leaves the previous cached result in place.
                if (BelviniaSixCornersHelp.GetInt("noad", 0) == 0)
                {
                    isNoAd = false;
                }
                else if (BelviniaSixCornersHelp.GetInt("noad", 0) == 1)
                {
                    isNoAd = true;
                }
                return isNoAd;
            }
            set
            {
                isNoAd = value;
                if (isNoAd)
                {
                    BelviniaSixCornersHelp.SetInt("noad", 1);
                }
                else
                {
                    BelviniaSixCornersHelp.SetInt("noad", 0);
                }
            }
        }

        /// <summary>
        /// The values double as indexes into Scenes, so adding a member needs a matching array
        /// entry.
        /// </summary>
        public enum SceneName
        {
            Title = 0,
            Classic = 1,
            Battle = 2,
            Finish = 3,
            Rank = 4,
            DataScene = 5,
            Skin = 6,
            Loading = 7,
            ShareUrl = 8,
            VersionInfo = 9,
            Shop = 10,
            Login = 11,
            Exit = 12,
            GiftDetail = 13,
            ReLogin = 14,
            Exchange = 15,
        }
        /// <summary>
        /// Passed as ints to GameEventManager.TriggerCheckData so listeners can tell which value
        /// changed.
        /// </summary>
        public enum DataID
        {
            CurrentScore = 0,
            RubbishNum = 1,
            ClassicRecord = 2,
            OpponentScore = 3,
            ClassisStarNum = 4,
            CurrentStarNum = 5,
            HeadImage = 6,
            CoinNum = 7,
            MyName = 8,
            BattleRecord = 9,
            BattleWin = 10,
            MyCity = 11,
            MyGender = 12,
            ClassicRank = 13,
            BattleRank = 14,
            PKScore = 15,
            PKWinCount = 16,
            PKRank = 17,
            MyAge = 18,
        }
    }
}
