/*
 * Holds plain per-level settings and progress: layer and colour counts, hazard probabilities,
 * layout, unlock state, stars and high score.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace BubbleGo
{
    public class LevelData
    {
        public int nTimes;//连续关卡的球数
        public List<int> startingNewBubbles = new List<int>();// 初始化的球的行数（第一次掉落的球的行数） 12行
        public int numLayers;//vertical layer 垂直行数 最大12行
        public int numColours;//颜色种类数

        public int numPunishmentBubbles;
        public int punishmentUpperLimit;
        public float iceProbability;
        public float rockProbability;
        public float skullProbability;
        public float zombieProbability;
        public float spreadingIceProbability;
        public float bombProbability;
        public float blackHoleProbability; //黑洞
        public float snowballProbability;
        public float gearProbability;
        public float meteorProbability;

        public bool lowFriction;
        public string gameLogic;
        /// <summary>
        /// New instances start locked.
        /// </summary>
        public bool locked = true; //未解锁的关卡
        /// <summary>
        /// Found by IndexOf on GameData.LevelDatas, so it is 0-based, takes a linear search, and is
        /// -1 for an instance not in that list.
        /// </summary>
        public int id
        {
            get { return GameData.LevelDatas.IndexOf(this); }
        } //枚举关卡ID

        public Dictionary<string, int> layout = new Dictionary<string, int>();
        public List<BeadType> typeList=new List<BeadType>();//每个关卡高于1的状态类型

        public int startlevel;
        public int endlevel;
        public int limit;
        public int numStar;//关卡记录的星

        public int highScore;//历史高分
    }
}
