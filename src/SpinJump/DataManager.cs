/*
 * Holds shared game data. Init loads the GameSettings asset called name from a Resources folder;
 * mGameSettings stays null until Init runs, or if no such asset of that type exists.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SpinJump
{
    //游戏表格
    public class DataManager
    {

        public static List<string[]> List_GameData = new List<string[]>();

        //路径
        public static string Path = "Assets/Resources";
        public static string name = "GameSettings";

        public static GameSettings mGameSettings;



        //数据统一初始化
        public static void Init()
        {
    
            mGameSettings = Resources.Load(name, typeof(GameSettings)) as GameSettings;

        }



    }


}
