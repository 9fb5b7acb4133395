/*
 * Keeps the top-bar counters in step with game data. Every bar joins a shared static list on awake
 * and leaves it on destroy, so RefreshAll reaches only bars that still exist. Refresh writes the
 * star, Laser or Spin count, and hides the laser and spin bars while that prop is locked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BubbleGo
{
    /// <summary>
    /// 顶部文本
    /// </summary>
    public class InfoBar : EXMonoBehaviour
    {
        public enum BarType
        {
            star, laser, spin
        }

        public BarType barType;

        public Text numText;

        static List<InfoBar> Bars = new List<InfoBar>();

        public override void EXOnDestroy()
        {
            base.EXOnDestroy();
            Bars.Remove(this);
        }

        public override void EXAwake()
        {
            base.EXAwake();
            Bars.Add(this);
        }

        public override void EXStart()
        {
            base.EXStart();
            Refresh();
        }
        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            switch (barType)
            {
                case BarType.star:
                    numText.text = "" + GameData.StarCount;
                    break;
                case BarType.laser:
                    numText.text = "" + Prop.GetCount(PropType.Laser);
                    // Once hidden here, Refresh never reactivates the bar, though RefreshAll still
                    // updates its text.
                    if (GameData.LaserLocked)
                    {
                        gameObject.SetActive(false);
                    }
                    break;
                case BarType.spin:
                    numText.text = "" + Prop.GetCount(PropType.Spin);
                    if (GameData.SpinLocked)
                    {
                        gameObject.SetActive(false);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 点击
        /// </summary>
        public void OnClick()
        {
            switch (barType)
            {
                case BarType.star:

                    break;
                case BarType.laser:

                    break;
                case BarType.spin:

                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 刷新全部
        /// </summary>
        public static void RefreshAll()
        {
            foreach (var item in Bars)
                item.Refresh();
        }
    }
}
