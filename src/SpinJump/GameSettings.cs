/*
 * A ScriptableObject asset with game settings: FPS display, whether to localize and which language
 * to use, read by LanguageManager, plus a list of per-level data.
 */
using System.Collections.Generic;
using UnityEngine;
//游戏设置
namespace SpinJump
{
    public class GameSettings : ScriptableObject
    {
        //显示帧数
        public bool ShowFPS;
        //是否进行多语言处理
        public bool Localization;
        //语言
        public LanguageManager.LanguageType LanguageType;

        [System.Serializable]
        //关卡数据
        public class LvData
        {
            public int KnifeCount;//道具数量
            public int Difficulty;//难度
            public bool IsBoss;
        }

        public List<LvData> LvDataList;
    }
}
