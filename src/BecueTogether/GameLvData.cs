/*
 * Level design data stored as a ScriptableObject asset. It holds a knife count, difficulty and
 * boss flag per level, plus lists of knife and tween data (angle, time and a DOTween Ease) grouped
 * per difficulty and per boss. The nested classes are Serializable so Unity can store and edit
 * them inside the asset.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace BecueTogether
{
    public class GameLvData : ScriptableObject
    {
        private static string Path = "Assets/Resources/ScriptableObjectData";

        private static string name = "DesignerData";

        public List<LvData> LvDataList;

        public List<DifficultyCtrl> DifficultyManager;

        public List<BossData> BossManager;

        /// <summary>
        /// Loads the asset named DesignerData from a Resources folder; the as-cast yields null when
        /// no GameLvData is found at that path.
        /// </summary>
        public static GameLvData ReadAssetByResourcesLoad()
        {
            return Resources.Load("ScriptableObjectData/DesignerData", typeof(GameLvData)) as GameLvData;
        }

        [System.Serializable]
        public class LvData
        {
            public int KnifeCount;
            public int Difficulty;
            public bool IsBoss;
        }

        [System.Serializable]
        public class AnimData
        {
            [System.Serializable]
            public class Anim
            {
                public int angle;
                public float angletime;
                public Ease animease;
            }

            public List<Anim> animlist;
        }

        [System.Serializable]
        public class KnifeData
        {
            public int[] data;
        }

        [System.Serializable]
        public class DifficultyCtrl
        {
            public List<KnifeData> KnifeList;
            public List<AnimData> AnimList;
        }

        [System.Serializable]
        public class BossData
        {
            [System.Serializable]
            public class Boss
            {
                public int KnifeCount;
                public int[] Tomato;
                public KnifeData Knife;
                public AnimData Anim;
            }

            public List<Boss> BossList;
        }
    }
}
