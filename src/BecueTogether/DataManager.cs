/*
 * Loads the level data once with GameLvData.ReadAssetByResourcesLoad and records how many knife
 * layouts each difficulty has, which GameCtrl uses to weight its difficulty roll.
 */
using System.Collections.Generic;

namespace BecueTogether
{
    public class DataManager
    {
        public static GameLvData _GameLvData;
        public static List<int> LvKnifeDataCount = new List<int>();

        public static void Init()
        {
            _GameLvData = GameLvData.ReadAssetByResourcesLoad();
            for (int i = 0; i < _GameLvData.DifficultyManager.Count; i++)
            {
                LvKnifeDataCount.Add(_GameLvData.DifficultyManager[i].KnifeList.Count);
            }
        }
    }
}
