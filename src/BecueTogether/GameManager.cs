/*
 * Boots the game and keeps its progress counters. Awake loads language text and data and caps the
 * frame rate; Start runs the first-launch and once-per-day checks, then opens the Game scene
 * followed by the Title scene. Level, stage and score live in static fields, while record stage,
 * record score, gold and knife ID are read and written through BelviniaBecueTogetherHelp under
 * fixed keys. Every setter raises CheckDataEvent with the matching DataType so listeners such as
 * ShowGameData can refresh. Setting the level can cascade into the stage and record setters, and
 * each of those fires its own event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BecueTogether
{
    public class GameManager : MonoBehaviour
    {
        public static bool Bo_ResurrectChance;
        public static int _currentLv = 0;
        public static int _currentStage = 0;
        public static int _score = 0;

        /// <summary>
        /// Filled by SplitTime from a date string; GetTime uses only year, month and day, to build
        /// a midnight timestamp.
        /// </summary>
        private int year = 0;
        private int month = 0;
        private int day = 0;
        private int hour = 0;
        private int min = 0;
        private int sec = 0;

        public static int CurrentLv
        {
            get { return _currentLv; }
            // Level 6 wraps around: the level resets to 1 and the stage advances, so assigning 6
            // during stage 2 yields level 1 of stage 3.
            set
            {
                if (value==6)
                {
                    _currentLv = 1;
                    CurrentStage++;
                }
                else
                {
                    _currentLv = value;
                }
                // Runs after either branch, so the level display refreshes even when the stage
                // also changed; GameScene.instance must already be set.
                GameScene.instance.CheckLvPoints();
            }
        }

        public static int CurrentStage
        {
            get { return _currentStage; }
            set
            {
                _currentStage = value;
                // The record only moves up; assigning a lower stage leaves RecordStage unchanged.
                if (value > RecordStage) RecordStage = value;
                // Fires after the record update, so when a new record is set, listeners receive
                // the RecordStage event before the Stage event.
                CheckData(DataType.Stage);
            }
        }

        public static int Score
        {
            get { return _score; }
            set
            {
                _score = value;
                if (value > RecordScore) RecordScore = value;
                CheckData(DataType.Score);
            }
        }

        public static int RecordStage
        {
            get
            {
                // Defaults to 0 when the key has never been written.
                return BelviniaBecueTogetherHelp.GetInt("RecordStage", 0);
            }
            set
            {
                BelviniaBecueTogetherHelp.SetInt("RecordStage", value);
                CheckData(DataType.RecordStage);
            }
        }

        public static int RecordScore
        {
            get
            {
                return BelviniaBecueTogetherHelp.GetInt("RecordScore", 0);
            }
            set
            {
                BelviniaBecueTogetherHelp.SetInt("RecordScore", value);
                CheckData(DataType.RecordScore);
            }
        }

        public static int Gold
        {
            get
            {
                return BelviniaBecueTogetherHelp.GetInt("Gold", 0);
            }
            set
            {
                BelviniaBecueTogetherHelp.SetInt("Gold", value);
                CheckData(DataType.Gold);
            }
        }

        public static int KnifeID
        {
            get
            {
                return BelviniaBecueTogetherHelp.GetInt("KnifeID", 0);
            }
            set
            {
                BelviniaBecueTogetherHelp.SetInt("KnifeID", value);
                CheckData(DataType.KnifeImg);
            }
        }

        public enum DataType
        {
            Stage
            , Score
            , Gold
            , KnifeImg
            , RecordStage
            , RecordScore
        }

        private string timeURL = "http://cgi.im.qq.com/cgi-bin/cgi_svrtime";

        /// <summary>
        /// A single multicast delegate shared by all listeners; subscribers must remove themselves,
        /// as ShowGameData does in OnDisable, or they keep being called.
        /// </summary>
        public static Action<DataType> CheckDataEvent;

        public static void CheckData(DataType _dt)
        {
            // The null check avoids an exception when nothing has subscribed yet.
            if (CheckDataEvent != null)
                CheckDataEvent(_dt);
        }

        private void Awake()
        {
            // Language text must be loaded before Start opens any scene, because LanguageCtrl
            // instances read LanguageManager.Array when they are enabled.
            LanguageManager.Init();
            Application.targetFrameRate = 60;
            DataManager.Init();
        }

        private void Start()
        {
            CheckCommonEvents();
            // Game opens first and Title second, so Title is last in SceneManager.SceneList and
            // becomes CurrentScene, with z -2 against Game's 0.
            SceneManager.instance.OpenScene(SceneManager.SceneName.Game);
            SceneManager.instance.OpenScene(SceneManager.SceneName.Title);
        }

        /// <summary>
        /// Delegates to Object.Destroy with an optional delay t in seconds; with 0, destruction
        /// happens at the end of the current frame.
        /// </summary>
        public static void GMDestory(GameObject o, float t = 0)
        {
            Destroy(o, t);
        }

        void CheckCommonEvents()
        {
            // A missing FirstGame key marks a first launch; FirstGame then sets the key so this
            // branch runs only once.
            if (!BelviniaBecueTogetherHelp.HasKey("FirstGame"))
            {
                FirstGame();
            }

            CheckDailyInit();
        }

        void CheckDailyInit(bool local = true)
        {
            StartCoroutine(GetTime(local));
        }

        /// <summary>
        /// When local is false, reads the time text from timeURL and falls back to the device clock
        /// on error; otherwise it uses the device clock directly. Either string must split into at
        /// least six numeric parts, or SplitTime throws.
        /// </summary>
        IEnumerator GetTime(bool local)
        {
            if (!local)
            {
                WWW www = new WWW(timeURL);

                while (!www.isDone)
                {
                    // Yielding the WWW object suspends the coroutine until the request completes.
                    yield return www;
                }

                if (www.error == null)
                {
                    SplitTime(www.text);
                }
                else
                {
                    SplitTime(System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
                }
            }
            else
            {
                SplitTime(System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
            }

            // Midnight of the parsed date in seconds since the epoch, so any moment in the same
            // day gives the same value.
            int time = MyFunction.ConvertDateTimeInt(new System.DateTime(year, month, day, 0, 0, 0));

            // DailyInit runs only when today's midnight is later than the stored one, at most once
            // per calendar day; a date earlier than the stored one never triggers it.
            if (time > BelviniaBecueTogetherHelp.GetInt("DailyInit", 0))
            {
                DailyInit();
                BelviniaBecueTogetherHelp.SetInt("DailyInit", time);
            }
        }

        void SplitTime(string dateTime)
        {
            // Turns text in the yyyy-MM-dd hh:mm:ss form into six fields by mapping -, space and :
            // to a single separator.
            dateTime = dateTime.Replace("-", "|");
            dateTime = dateTime.Replace(" ", "|");
            dateTime = dateTime.Replace(":", "|");
            string[] array = dateTime.Split('|');

            year = int.Parse(array[0]);
            month = int.Parse(array[1]);
            day = int.Parse(array[2]);
            hour = int.Parse(array[3]);
            min = int.Parse(array[4]);
            sec = int.Parse(array[5]);
        }

        void FirstGame()
        {
            BelviniaBecueTogetherHelp.SetInt("FirstGame", 1);
            BelviniaBecueTogetherHelp.SetInt("Knife0", 0);
        }

        void DailyInit()
        {
        }
    }
}
