/*
 * Holds the game's static save and level state. Init builds file paths under the persistent data
 * folder, loads the level table, applies the saved per-level record, builds the two infinite modes
 * from the resulting star totals, restores their record, then opens the first level and loads the
 * tutorial levels. The order matters, since the records index into the lists and the infinite
 * modes' locks are computed from stars that the level record supplies. Player counters, flags and
 * gift dates live in BelviniaBubbleGoPlayerprefsHelp under string keys, while level progress is
 * written to files. Star totals across LevelDatas drive the feature unlocks and the floor-by-floor
 * lock in LockData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using Deserializer = LitJson.JsonMapper;
using LevelJson = LitJson.JsonData;
using Newtonsoft.Json;

namespace BubbleGo
{
    public class GameData : EXMonoBehaviour
    {
        /// <summary>
        /// Full paths of the level and infinity record files; they stay null until Init sets them,
        /// so the record load and save methods need Init to have run first.
        /// </summary>
        private static string LevelRecord = null, InfinityRecord = null;
        /// <summary>
        /// Upper bound on how many entries each level loader keeps; Init raises it to 999999 in the
        /// Unity editor so the whole table loads.
        /// </summary>
        public static int LevelCount = 264;
        /// <summary>
        /// A star total at or above each of these values opens the shop, spin and laser; see
        /// ShopLocked, SpinLocked and LaserLocked.
        /// </summary>
        public const int ShopUnlockStarCount = 9;
        public const int SpinUnlockStarCount = 9;
        public const int LaserUnlockStarCount = 9;
        /// <summary>
        /// Main level list, indexed from 0, while level ids passed to IsLevelLocked start at 1;
        /// each loader replaces the list object rather than refilling it, so references taken
        /// earlier go stale.
        /// </summary>
        public static List<LevelData> LevelDatas = new List<LevelData>();
        /// <summary>
        /// The two infinite modes built in code by LoadInfinity; LoadInfinityRecord writes into it
        /// by saved id.
        /// </summary>
        public static List<LevelData> Infinites = new List<LevelData>();
        public static List<LevelData> TeachLevels = new List<LevelData>();
        public static void Init ()
        {
            // In the editor the level cap is lifted before loading, so every level in the table is
            // read.
            if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor){
                LevelCount = 999999;
            }

            LevelRecord = Application.persistentDataPath + "/LevelRecord";
            InfinityRecord  =Application.persistentDataPath +"/InfinityRecord";
            // Levels must load before the record, because LoadLevelRecord writes into LevelDatas
            // by index.
            LoadLevelData ();
            LoadLevelRecord ();
            // Infinite modes are built after the level record so their lock checks see the saved
            // star counts, and before their own record, which indexes Infinites.
            LoadInfinity ();
            LoadInfinityRecord ();
            // The first level is forced open after the records load, so a saved locked value
            // cannot close it.
            if (LevelDatas.Count > 0) {
                LevelDatas [0].locked = false;
            }
            LoadTeachLevel ();

            NetTime.Sync ();
            // Editor only: every level is given three stars and unlocked in memory, overriding
            // saved progress; the infinite modes were already locked or unlocked above from the
            // saved stars.
            if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor){
                foreach (LevelData item in LevelDatas)
                {
                    item.numStar = 3;
                    item.locked = false;
                }
            }
            
            Debug.Log(LevelRecord);
        }

        #region PlayerInfo
        public static bool NoAds
        {
            // Stored as the text of a bool, the same form the setter writes; the default is False.
            get { return bool.Parse(BelviniaBubbleGoPlayerprefsHelp.GetString("NoAds", false.ToString())); }
            set { BelviniaBubbleGoPlayerprefsHelp.SetString("NoAds", value.ToString()); }
        }

        /// <summary>
        /// Counts every level whose locked flag is false, which includes the first level once Init
        /// has opened it.
        /// </summary>
        public static int PassLevelCount
        {
            get
            {
                int plc = 0 ;
                foreach (LevelData item in LevelDatas)
                {
                    if (!item.locked)
                    {
                        plc++;
                    }
                }
                return plc; 
            }
        }

        public static int LuckDrawCount
        {
            get { return BelviniaBubbleGoPlayerprefsHelp.GetInt("luckDrawCount", 0); }
            set { BelviniaBubbleGoPlayerprefsHelp.SetInt("luckDrawCount", value); }
        }

        public static int GameFailCount
        {
            get { return BelviniaBubbleGoPlayerprefsHelp.GetInt("gameFailCount", 0); }
            set { BelviniaBubbleGoPlayerprefsHelp.SetInt("gameFailCount", value); }
        }

        public static int NewTeachNum
        {
            get { return BelviniaBubbleGoPlayerprefsHelp.GetInt("NewTeachNum", 0); }
            set { BelviniaBubbleGoPlayerprefsHelp.SetInt("NewTeachNum", value); }
        }

        public static int AppOpenCount
        {
            get { return BelviniaBubbleGoPlayerprefsHelp.GetInt("appOpenCount", 0); }
            set { BelviniaBubbleGoPlayerprefsHelp.SetInt("appOpenCount", value); }
        }

        public static float TotalCharge
        {
            get { return BelviniaBubbleGoPlayerprefsHelp.GetFloat("totalcharge", 0f); }
            set { BelviniaBubbleGoPlayerprefsHelp.SetFloat("totalcharge",value); }
        }

        public static bool NewGiftFlag
        {
            get { return bool.Parse(BelviniaBubbleGoPlayerprefsHelp.GetString("NewGiftFlag", "false")); }
            set { BelviniaBubbleGoPlayerprefsHelp.SetString("NewGiftFlag", value.ToString()); }
        }

        public static bool EnterShopFlag
        {
            // True when the stored time falls on today's date or later by NetTime, so calling the
            // setter marks today; with the default date it stays false until the setter runs.
            get { DateTime dt = Convert.ToDateTime(BelviniaBubbleGoPlayerprefsHelp.GetString("firstShopTime", "1970/1/1"));    if (NetTime.Now.Date > dt.Date) { return false; } else { return true; } }
            set { BelviniaBubbleGoPlayerprefsHelp.SetString("firstShopTime", NetTime.Now.ToString()); }
        }

        public static bool NewGoodFlag
        {
            // Same rule as EnterShopFlag under its own key: true only on the calendar day it was
            // last set.
            get { DateTime dt = Convert.ToDateTime(BelviniaBubbleGoPlayerprefsHelp.GetString("newgoodbuytime", "1970/1/1")); if (NetTime.Now.Date > dt.Date) { return false; } else { return true; } }
            set { BelviniaBubbleGoPlayerprefsHelp.SetString("newgoodbuytime", NetTime.Now.ToString()); }
        }

        public static int LevelEnterCount
        {
            get { return BelviniaBubbleGoPlayerprefsHelp.GetInt("LevelEnterCount"); }
            set { BelviniaBubbleGoPlayerprefsHelp.SetInt("LevelEnterCount", value); }
        }

        public static int LaserLeadCount
        {
            get { return BelviniaBubbleGoPlayerprefsHelp.GetInt("LaserLeadCount"); }
            set { BelviniaBubbleGoPlayerprefsHelp.SetInt("LaserLeadCount", value); }
        }
        public static int SpinCount
        {
            get { return BelviniaBubbleGoPlayerprefsHelp.GetInt("SpinCount"); }
            set { BelviniaBubbleGoPlayerprefsHelp.SetInt("SpinCount", value); }
        }
        public static int LaserCount
        {
            get { return BelviniaBubbleGoPlayerprefsHelp.GetInt("LaserCount"); }
            set { BelviniaBubbleGoPlayerprefsHelp.SetInt("LaserCount", value); }
        }
        #endregion

        /// <summary>
        /// 签到时间
        /// </summary>
        public static DateTime DailyGiftDate
        {
            // Written as the DateTime's default text and read back with Convert.ToDateTime, so
            // both sides depend on the same culture date format.
            get { return Convert.ToDateTime(BelviniaBubbleGoPlayerprefsHelp.GetString("DailyGiftDate", "001/1/1 00:00:00")); }
            set { BelviniaBubbleGoPlayerprefsHelp.SetString("DailyGiftDate",value+""); }
        }

        /// <summary>
        /// 失败次数
        /// </summary>
        public static int FailCount
        {
            get { return BelviniaBubbleGoPlayerprefsHelp.GetInt("FailCount"); }
            set { BelviniaBubbleGoPlayerprefsHelp.SetInt("FailCount", value); }
        }

        /// <summary>
        /// 广告签到时间
        /// </summary>
        public static DateTime ADDailyGiftTimeStamp
        {
            get { return Convert.ToDateTime(BelviniaBubbleGoPlayerprefsHelp.GetString("ADDailyGiftTimeStamp", "1970/1/1")); }
            set { BelviniaBubbleGoPlayerprefsHelp.SetString("ADDailyGiftTimeStamp", value + ""); }
        }

        /// <summary>
        /// 广告签到次数
        /// </summary>
        public static int ADDailyGiftCount
        {
            get { return BelviniaBubbleGoPlayerprefsHelp.GetInt("ADDailyGiftCount"); }
            set { BelviniaBubbleGoPlayerprefsHelp.SetInt("ADDailyGiftCount", value); }
        }

        /// <summary>
        /// 是否可以广告签到
        /// </summary>
        public static bool HasADDailyGift
        {
            get
            {
                // Limits come from the Ngame_start config: SweepstakesTimes caps the number of
                // claims, and SweepstakesCD is the cooldown in seconds since the last stamp.
                GameParamAbt w = HolaAbtConfig<GameParamAbt>.Get("Ngame_start");
                Debug.Log("ADDailyGiftCount = " + ADDailyGiftCount + "  SweepstakesTimes = " + w.SweepstakesTimes);
                // Example with 4 times and a 1 second cooldown: after four claims this stays false
                // until HasDailyGift resets the count; otherwise a claim 0.5 s after the last
                // stamp is refused and one 2 s later is allowed.
                if (ADDailyGiftCount >= w.SweepstakesTimes) return false;
                return (NetTime.Now - ADDailyGiftTimeStamp).TotalSeconds > w.SweepstakesCD;
            }
        }

        /// <summary>
        /// 领取广告签到
        /// </summary>
        /// <returns></returns>
        public static bool GetADDailyGift()
        {
            // Claiming stamps the time and raises the count, and these two values together gate
            // the next HasADDailyGift check.
            if (HasADDailyGift)
            {
                ADDailyGiftTimeStamp = NetTime.Now;
                ADDailyGiftCount++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 领取签到
        /// </summary>
        /// <returns></returns>
        public static bool GetDailyGift()
        {
            if (HasDailyGift)
            {
                // The ad gift stamp is set here too, so the ad cooldown restarts from the daily
                // claim.
                DailyGiftDate = NetTime.Now;

                ADDailyGiftTimeStamp = NetTime.Now;

                return true;
            }
            return false;
        }
        
        /// <summary>
        /// 是否可以签到
        /// </summary>
        public static bool HasDailyGift
        {
            get 
            { 
                // Available once the last claim was on an earlier calendar day than today by
                // NetTime.
                if (DailyGiftDate.Date < NetTime.Now.Date)
                {
                    // Reading this property has a side effect: when the last claim was exactly one
                    // calendar day ago, ADDailyGiftCount is reset to 0.
                    if ((NetTime.Now.Date - DailyGiftDate.Date).Days == 1)
                    {
                        ADDailyGiftCount = 0;
                    }
                    return true;
                }
                else
                {
                    return false;
                }   
            }
        }

        public static int DailyGiftHour
        {
            get 
            {  
                // Time until midnight after the last claim's date, truncated to whole hours; for a
                // claim made today with the time now 18:30 it gives 5. The value goes negative
                // once that midnight has passed.
                TimeSpan ts =  DailyGiftDate.Date.AddDays(1) -NetTime.Now;
                return (int)ts.TotalHours;
            }
        }
        public static string DailyGiftTime
        {
            get 
            {
                TimeSpan now = DailyGiftDate.Date.AddDays(1) - NetTime.Now;

                // Only the hour, minute and second parts are shown, so whole days are dropped; 5 h
                // 30 min left shows as 05:30:00.
                return now.Hours.ToString("00") + ":" + now.Minutes.ToString("00") + ":" + now.Seconds.ToString("00");
            }
        }
        public static int DailyGiftLeftSecond
        {
            get
            {
                TimeSpan ts = DailyGiftDate.Date.AddDays(1) - NetTime.Now;
                return  ts.Seconds;
            }
        }

        public static bool IsLevelLocked(int id)
        {
            // Converts the 1-based level id to a list index; ids past the end of the list count as
            // locked.
            id--;
            if (LevelDatas.Count > id && !LevelDatas[id].locked)
                return false;
            else
                return true;
        }
        //已经解锁的星星数量
        public static int StarCount
        {
            get
            {
                int count = 0;
                // Sums numStar over all levels, so the editor override in Init counts three stars
                // for each level.
                foreach (LevelData item in LevelDatas)
                {
                    count += item.numStar;
                }
                return count;
            }
        }

        #region 功能解锁

        public static bool ShopLocked
        {
            // With a threshold of 9 the shop opens as soon as the total reaches 9 stars, for
            // example three levels at three stars each.
            get { return StarCount<ShopUnlockStarCount; }
        }

        public static bool SpinLocked
        {
            get { return StarCount < SpinUnlockStarCount; }
        }

        public static bool LaserLocked
        {
            get { return StarCount < LaserUnlockStarCount; }
        }


        #endregion
        public static void LoadInfinity()
        {
            // Rebuilt from scratch on each call; the order in which the two modes are added fixes
            // their ids 0 and 1 in the infinity record.
            Infinites.Clear();
            LevelData LD = new LevelData();
            Infinites.Add(LD);
            LD.numColours = 6;
            LD.numLayers = 5;
            LD.nTimes = 1;
            LD.punishmentUpperLimit = 6;
            LD.numPunishmentBubbles = 10;
            LD.startlevel = 1;
            LD.endlevel = 33;
            LD.limit = 99;
            int star = 0;
            // Sums stars over levels startlevel to endlevel, clipped to the loaded count; the
            // first mode needs 99, which means every one of the 33 levels at three stars.
            for (int i = LD.startlevel; i <= Mathf.Min(LevelDatas.Count, LD.endlevel); i++)
            {
                star += LevelDatas[i - 1].numStar;
            }
            if (star < LD.limit)
            {
                LD.locked = true;
            }
            else
            {
                LD.locked = false;
            }

            LD = new LevelData();
            Infinites.Add(LD);
            LD.numColours = 6;
            LD.numLayers = 5;
            LD.nTimes = 1;
            LD.punishmentUpperLimit = 6;
            LD.numPunishmentBubbles = 10;
            // The second mode adds ice, rock and skull bubbles and spans 66 levels with a limit of
            // 198, again three stars on each level.
            LD.iceProbability = 0.3f;
            LD.rockProbability = 0.1f;
            LD.skullProbability = 0.1f;
            LD.startlevel = 1;
            LD.endlevel = 66;
            LD.limit = 198;
            star = 0;
            for (int i = LD.startlevel; i <= Mathf.Min(LevelDatas.Count, LD.endlevel); i++)
            {
                star += LevelDatas[i - 1].numStar;
            }
            if (star < LD.limit)
            {
                LD.locked = true;
            }
            else
            {
                LD.locked = false;
            }
        }

        /// <summary>
        /// Builds a LevelData from one JSON level entry; float and bool fields go through ToString
        /// and Parse so JSON integers and doubles both parse, and bubbles and layout cells are
        /// added into the collections already on the new object.
        /// </summary>
        private static LevelData JD2LD(LevelJson jd)
        {
            LevelData ld = new LevelData();
            ld.nTimes = (int)jd["nTimes"];
            ld.numLayers = (int)jd["numLayers"];
            ld.numColours = (int)jd["numColours"];
            ld.numPunishmentBubbles = (int)jd["numPunishmentBubbles"];
            ld.punishmentUpperLimit = (int)jd["punishmentUpperLimit"];
            ld.iceProbability = float.Parse(jd["iceProbability"].ToString());
            ld.rockProbability = float.Parse(jd["rockProbability"].ToString());
            ld.skullProbability = float.Parse(jd["skullProbability"].ToString());
            ld.zombieProbability = float.Parse(jd["zombieProbability"].ToString());
            ld.spreadingIceProbability = float.Parse(jd["spreadingIceProbability"].ToString());
            ld.bombProbability = float.Parse(jd["bombProbability"].ToString());
            ld.blackHoleProbability = float.Parse(jd["blackHoleProbability"].ToString());
            ld.snowballProbability = float.Parse(jd["snowballProbability"].ToString());
            ld.gearProbability = float.Parse(jd["gearProbability"].ToString());
            ld.meteorProbability = float.Parse(jd["meteorProbability"].ToString());
            ld.lowFriction = bool.Parse(jd["lowFriction"].ToString());
            ld.gameLogic = jd["gameLogic"].ToString();
            // Each starting bubble is stored as an int parsed from its text.
            foreach (var item in jd["startingNewBubbles"] as LitJson.JsonData)
            {
                ld.startingNewBubbles.Add(int.Parse(item.ToString()));
            }
            // Layout entries are copied key by key, with the keys kept as strings and the values
            // parsed as ints.
            foreach (DictionaryEntry item in  jd["layout"] as IDictionary)
            {
                ld.layout[item.Key.ToString()] = int.Parse(item.Value.ToString());
            }
            return ld;
        }

        public static void LoadLevelData()
        {
            // The bundled levels resource is always parsed; on Android the levels.txt under
            // streaming assets is then read and replaces it.
            LevelJson json = Deserializer.ToObject(Resources.Load<TextAsset>("levels").text);
            if (Application.platform== RuntimePlatform.Android)
            {
                StreamReader sr = File.OpenText(Application.streamingAssetsPath + "/levels.txt");
                string str = sr.ReadToEnd();
                sr.Close();
                json = Deserializer.ToObject(str);
            }

            List<LevelData> lds = new List<LevelData>();
            int nCount = 0;
            foreach (LevelJson jd in json as LevelJson)
            {
                lds.Add(JD2LD(jd));
                // Stops after LevelCount entries: with 264, only the first 264 levels are kept.
                if (++nCount >= LevelCount)
                {
                    break;
                }
            }
            // Assigned only after the loop, so LevelDatas is swapped in as a whole.
            LevelDatas = lds;
        }

        public static void LoadTeachLevel()
        {
            // Tutorial levels use the same JSON format and are capped by LevelCount as well.
            LevelJson json = Deserializer.ToObject(Resources.Load<TextAsset>("新手引导关卡表").text);
            List<LevelData> lds = new List<LevelData>();
            int nCount = 0;
            foreach (LevelJson jd in json as LevelJson)
            {
                lds.Add(JD2LD(jd));
                if (++nCount >= LevelCount)
                {
                    break;
                }
            }
            TeachLevels = lds;
        }
        /// <summary>
        /// Loads levels from a .txt file on disk instead of the bundled table; a null, missing or
        /// other-extension path returns with LevelDatas unchanged. The extension check is
        /// case-sensitive.
        /// </summary>
        public static void LoadLevelData(string filePath)
        {
            if (filePath == null)
            {
                return;
            }
            if (!File.Exists(filePath))
            {
                return;
            }
            FileInfo f = new FileInfo(filePath);
            string fileExt = Path.GetExtension(f.FullName);
            if (!fileExt.Equals(".txt"))
            {
                return;
            }
            int nCount = 0;
            StreamReader sr = new StreamReader(filePath, System.Text.Encoding.Default);
            string str = sr.ReadToEnd();
            sr.Close();
            LevelJson json = Deserializer.ToObject(str);
            List<LevelData> lds = new List<LevelData>();
            foreach (LevelJson jd in json as LevelJson)
            {
                LevelData x = JD2LD(jd);
                // Every level read from such a file opens unlocked with three stars.
                x.locked = false;
                x.numStar = 3;
                lds.Add(x);
                if (++nCount >= LevelCount)
                {
                    break;
                }
            }
            LevelDatas = lds;
        }

        public static void LoadLevelRecord()
        {
            if (File.Exists(LevelRecord))
            {
                StreamReader sr = File.OpenText(LevelRecord);
                string str = sr.ReadToEnd();
                // Text without a brace is taken to be encoded, the form SaveLevelRecord writes,
                // and is decoded first; plain JSON is read as it is.
                if (!str.Contains("{"))
                {
                    str = DesUtil.DecodeString(str);
                }
                sr.Close();
                foreach (LevelJson item in Deserializer.ToObject(str) as LevelJson)
                {
                    // The saved id is used directly as a 0-based index into LevelDatas.
                    int index = int.Parse(item["id"].ToString());
                    // The first id beyond the loaded levels ends the whole load, so any later
                    // entries are ignored.
                    if (index >= LevelDatas.Count)
                    {
                        return;
                    }
                    LevelDatas[index].numStar = int.Parse(item["numStar"].ToString());
                    LevelDatas[index].highScore = int.Parse(item["highScore"].ToString());
                    // An empty locked value leaves the level's current lock state as it was.
                    if (!string.IsNullOrEmpty(item["locked"].ToString()))
                    {
                        LevelDatas[index].locked = bool.Parse(item["locked"].ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Writes the id, stars, high score and lock of every level as JSON, encoded with DesUtil,
        /// overwriting the record file.
        /// </summary>
        public static void SaveLevelRecord()
        {
            List<Dictionary<string, object>> levelDatas = new List<Dictionary<string, object>>();
            foreach (LevelData item in LevelDatas)
            {
                Dictionary<string, object> level = new Dictionary<string, object>();
                levelDatas.Add(level);
                level["id"] = item.id;
                level["numStar"] = item.numStar;
                level["highScore"] = item.highScore;
                level["locked"] = item.locked;
            }
            StreamWriter sw = File.CreateText(LevelRecord);
            sw.Write(DesUtil.EncodeString(Deserializer.ToJson(levelDatas)));
            sw.Close();
        }

        /// <summary>
        /// Unlike the level record this file is plain JSON, and its ids are the list positions 0
        /// and 1.
        /// </summary>
        public static void SaveInfinityRecord()
        {
            List<Dictionary<string, object>> levelDatas = new List<Dictionary<string, object>>();
            for (var i = 0; i < Infinites.Count; i++)
            {
                Dictionary<string, object> level = new Dictionary<string, object>();
                levelDatas.Add(level);
                level["id"] =i;
                level["numStar"] = Infinites[i].numStar;
                level["highScore"] = Infinites[i].highScore;
                level["locked"] = Infinites[i].locked;

            }
            StreamWriter sw = File.CreateText(InfinityRecord);
            sw.Write(Deserializer.ToJson(levelDatas));
            sw.Close();

        }

        public static void LoadInfinityRecord() {

            if (File.Exists(InfinityRecord))
            {
                StreamReader sr = File.OpenText(InfinityRecord);
                string str = sr.ReadToEnd();
                sr.Close();
                foreach (LevelJson item in Deserializer.ToObject(str) as LevelJson)
                {
                    int index = int.Parse(item["id"].ToString());
                    // Ids index Infinites directly, so LoadInfinity must have built the list
                    // first.
                    Infinites[index].numStar = int.Parse(item["numStar"].ToString());
                    Infinites[index].highScore = int.Parse(item["highScore"].ToString());
                    if (!string.IsNullOrEmpty(item["locked"].ToString()))
                    {
                        Infinites[index].locked = bool.Parse(item["locked"].ToString());
                    }
                }
            }
        }
        
        /// <summary>
        /// Level map positions for one floor; the array length, 11, is the floor size used by
        /// UnlockStar, LockData and CanUnlockLevel.
        /// </summary>
        public static Vector2[] LevelPos = { new Vector2(298, 410), new Vector2(-63, 499), new Vector2(-376, 729), new Vector2(-233, 1073), new Vector2(96, 1246), new Vector2(315, 1578), new Vector2(199, 1930), new Vector2(-88, 2126), new Vector2(-376, 2394), new Vector2(-55, 2702), new Vector2(293, 2886)};


        //已经解锁的关卡对应的星星数量
        public static int UnlockStar(int grade)
        {
            // Running total of stars needed to pass a floor, using integer division: grade 0 gives
            // (1*11/10)*10*3-13 = 17, grade 1 gives (2*11/10)*30-13 = 47, and grade 9 gives
            // 11*30-13 = 317.
            return ((grade + 1) * LevelPos.Length / 10) * 10 * 3 - 13;
        }
        //下一个关卡的解锁条件
        public static Vector2 LockData
        {
            get
            {
                int stars = 0;
                // Walks whole floors only; with 264 levels that is 24 floors of 11, and levels
                // past the last full floor are not checked.
                for (int j = 0; j < LevelDatas.Count / LevelPos.Length; j++)
                {
                    int tmp = 0;
                    for (int i = 0; i < LevelPos.Length; i++)
                    {
                        tmp += LevelDatas[j * LevelPos.Length + i].numStar;
                    }
                    stars += tmp;
                    // Returns the first floor whose running total falls short: 15 stars on floor 0
                    // gives (1, 2), since 17 are needed; (0, 0) means no floor falls short.
                    if (stars < UnlockStar(j))
                        return new Vector2(j + 1, UnlockStar(j) - stars);
                }
                return new Vector2(0, 0);
            }
        }
        public static bool CanUnlockLevel(int id)
        {
            // LockData.x is the locked floor, from 1 (0 = none locked): a level below it may open.
            int lockFloor = Mathf.RoundToInt(LockData.x);
            // Example: with floor 1 locked, level id 10 gives 10/11 = 0 and may open, while id 11
            // gives 1 and may not.
            return lockFloor == 0 || (id / LevelPos.Length) < lockFloor;
        }
    }
}
