/*
 * Holds tuning values read from a config through HolaAbtConfig, such as the ad gift cooldown and
 * daily limit that GameData.HasADDailyGift reads under the Ngame_start id. GetConfig runs the base
 * step, then takes each value from configs by name as text and passes it to MyTool.TryParse with a
 * literal of the field's type.
 */
using UnityEngine;
using LitJson;

namespace BubbleGo
{
    public class GameParamAbt : HolaAbtConfig<GameParamAbt>
    {
        public int SweepstakesCD;//广告签到的CD配置
        public int SweepstakesTimes;//每日广告签到次数
        public float WinerGift;//赢了送幸运币数量
        public float Laser_p;//激光废物处理机显示的概率
        public float BubbleBomb_p;//冲击炸弹显示的概率
        public float Refresh_p;//苹果显示的概率
        public float BubbleRepellent_p;//磁铁显示的概率
        public float SuperRotation_p;
        public GameParamAbt(string id)
            : base(id)
        {
        }
        protected override void GetConfig()
        {
            base.GetConfig();
            // SweepstakesCD is compared in GameData with the seconds passed since the last ad gift
            // stamp.
            SweepstakesCD = MyTool.TryParse(1, configs["SweepstakesCD"] + "");
            SweepstakesTimes = MyTool.TryParse(4, configs["SweepstakesTimes"] + "");
            WinerGift = MyTool.TryParse(50f, configs["WinerGift"] + "");
            Laser_p = MyTool.TryParse(0.2f, configs["Laser_p"]+ "");
            BubbleBomb_p = MyTool.TryParse(0.35f, configs["BubbleBomb_p"]+ "");
            Refresh_p = MyTool.TryParse(0.35f, configs["Refresh_p"] + "");
            BubbleRepellent_p = MyTool.TryParse(0.1f, configs["BubbleRepellent_p"]+ "");
            SuperRotation_p = MyTool.TryParse(0.0f, configs["SuperRotation_p"] + "");
        }
    }
}
