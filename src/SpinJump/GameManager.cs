/*
 * Keeps persistent player data and app-wide settings. Score lives in a static field, while the
 * record, gold and selected ball go straight to PlayerPrefs; setting Score, ScoreRecord or Gold
 * raises CheckDataEvent with the matching DataType so listeners can refresh. Awake sets touch and
 * frame rate, initialises the data and language managers and resets the daily ad counter when the
 * day changes; Start then runs GetTime to decide whether the once-a-day setup is due. Instance
 * creates a persistent holder object on first access if none exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SpinJump
{
    public class GameManager : MonoBehaviour
    {

        private static GameManager instance;

        public GameObject GUI_FPS;

        public enum DataType
        {
            Score       = 0,
            ScoreRecord = 1,
            Gold        = 2,
        }


        public static System.Action<DataType> CheckDataEvent;
        /// <summary>
        /// The null check lets the event be raised when nobody listens.
        /// </summary>
        public static void TriggerCheckDataE(DataType dt)
        {
            if (CheckDataEvent != null)
            {
                CheckDataEvent(dt);
            }
        }
        /// <summary>
        /// Public, so writing this field directly skips the CheckDataEvent that the Score setter
        /// raises.
        /// </summary>
        public static int _score;
        public static int Score
        {
            get { return _score; }
            set
            {
                _score = value;
                TriggerCheckDataE(DataType.Score);
            }
        }
        public static int ScoreRecord
        {
            get { return PlayerPrefs.GetInt("SpinJumpScoreRecord", 0); }
            set
            {
                PlayerPrefs.SetInt("SpinJumpScoreRecord", value);
                TriggerCheckDataE(DataType.ScoreRecord);
            }
        }
        public static int CurrentBall
        {
            get
            {
                return PlayerPrefs.GetInt("SpinJumpBall", 0);
            }
            set
            {
                PlayerPrefs.SetInt("SpinJumpBall", value);
            }
        }
        private static int gold;
        public static int Gold
        {
            get { return PlayerPrefs.GetInt("SpinJumpGold", 0); }
            set
            {
                PlayerPrefs.SetInt("SpinJumpGold", value);
                TriggerCheckDataE(DataType.Gold);
            }
        }
        private static int _currentBall;

        public static GameManager Instance
        {
            get
            {
                if (instance == null)
                {
                    // Lazy creation: the object survives scene loads, and AddComponent runs Awake,
                    // with its startup work, before instance is assigned.
                    GameObject manager = new GameObject("DontGameManager");
                    manager.AddComponent<GameManager>();
                    instance = manager.GetComponent<GameManager>();
                    DontDestroyOnLoad(manager);
                }
                return instance;
            }
        }

        public void DestroySpinBallGameManager()
        {
            Destroy(gameObject);
            UnityEngine.Debug.Log("销毁SpinBallGameManagerScript");
        }

        public void SetUp()
        {

        }

        void Awake()
        {

            Input.multiTouchEnabled = false;
            Application.targetFrameRate = 60;

            DataManager.Init();
            LanguageManager.Init();

            //初始化
            if (Application.loadedLevelName == "GameScence")
            {
                GUI_FPS = transform.Find("GameManager/GUI-FPS").gameObject;
            }

            if (!PlayerPrefs.HasKey("SpinJumpisgame"))
            {
                PlayerPrefs.SetString("SpinJumpisgame", "true");
            }
            if (!PlayerPrefs.HasKey("SpinJumpDay"))
            {
                PlayerPrefs.SetString("SpinJumpDay", DateTime.Now.Day.ToString());
            }
            // Compares only the day-of-month number stored as text; when it differs, the ad count
            // goes back to 0 and the new day is stored.
            if (!DateTime.Now.Day.ToString().Equals(PlayerPrefs.GetString("SpinJumpDay", "0")))
            {
                PlayerPrefs.SetInt("SpinJumpADTimes", 0);
                PlayerPrefs.SetString("SpinJumpDay", DateTime.Now.Day.ToString());
            }

            ADTimes = PlayerPrefs.GetInt("SpinJumpADTimes");
        }

        void Start()
        {
            CheckCommonEvents();
        }

        public static int ADTimes;
        public static void SetGiftPackage(string str, string str2)
        {
            PlayerPrefs.SetString("SpinJumpGiftPackage" + str, str2);
        }
        public static bool IsGiftPackage(string str)
        {
            // True only when the stored string is exactly "true"; a missing key gives false.
            return PlayerPrefs.GetString("SpinJumpGiftPackage" + str).Equals("true");
        }

        private void CheckCommonEvents()
        {
            if (!PlayerPrefs.HasKey("SpinJumpFirstGame"))
            {
                FirstGame();
            }

            CheckDailyInit();
        }

        void CheckDailyInit(bool local = true)
        {
            StartCoroutine(GetTime(local));
        }

        string timeURL = "http://cgi.im.qq.com/cgi-bin/cgi_svrtime";

        /// <summary>
        /// With local true, the only call shown, the device clock is used; otherwise the time comes
        /// from the web request at timeURL, with the local clock as fallback on error.
        /// </summary>
        IEnumerator GetTime(bool local)
        {
            if (!local)
            {
                WWW www = new WWW(timeURL);
                // Yields each frame until the request finishes.
                while (!(www.isDone))
                    yield return www;
                if (www.error == null)
                    SplitTime(www.text);
                else
                    SplitTime(System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
            }
            else
                SplitTime(System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));

            // Midnight of the parsed date is turned into an integer by MyFunction; DailyInit runs
            // only when that is later than the stored value, so at most once per calendar day.
            int _time = MyFunction.ConvertDateTimeInt(new System.DateTime(year, month, day, 0, 0, 0));
            if (_time > PlayerPrefs.GetInt("SpinJumpDailyInit", 0))
            {
                DailyInit();
                PlayerPrefs.SetInt("SpinJumpDailyInit", _time);
            }
        }
        int year, month, day, hour, min, sec;

        void SplitTime(string dateTime)
        {
            // Maps every '-', ' ' and ':' to '|' so a "yyyy-MM-dd hh:mm:ss" string splits into six
            // numeric fields; fewer parts or non-numeric text throws.
            dateTime = dateTime.Replace("-", "|");
            dateTime = dateTime.Replace(" ", "|");
            dateTime = dateTime.Replace(":", "|");
            string[] Arrtmp = dateTime.Split('|');

            year = int.Parse(Arrtmp[0]);
            month = int.Parse(Arrtmp[1]);
            day = int.Parse(Arrtmp[2]);
            hour = int.Parse(Arrtmp[3]);
            min = int.Parse(Arrtmp[4]);
            sec = int.Parse(Arrtmp[5]);
        }

        void FirstGame()
        {
            PlayerPrefs.SetInt("SpinJumpFirstGame", 1);
        }
        void DailyInit()
        {
        }

    }
}
