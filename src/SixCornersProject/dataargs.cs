/*
 * Holds one parsed server response: the raw key/value Data, several string settings, a Player and
 * a rank list. GameManager.PlayerInit reads Data, dataPlayer and the trial fields from it.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace SixCornersProject
{
    public class DataArgs
    {
        public Dictionary<string, object> Data;

        public string firstlink;
        public string pricecount;
        public string sharegold;
        public string sharetotalgold;
        public string sharereward;
        /// <summary>
        /// Kept as text; PlayerInit converts it with int.Parse, which throws on non-numeric input.
        /// </summary>
        public string trialtime; // 试客时间
        public string skintrial; // 试客皮肤
        public string dailygiftnum;
        public string dailygifttime;
        /// <summary>
        /// 数据绑定
        /// </summary>
        public void CheckData()
        {
            // Hands this whole response to the player object so that it can fill its own fields
            // from it.
            dataPlayer.SetData(this);
        }
        /// <summary>
        /// 玩家
        /// </summary>
        public Player dataPlayer = new Player();
        /// <summary>
        /// 玩家列表
        /// </summary>
        public List<Player> Ranks = new List<Player>();
    }
}
