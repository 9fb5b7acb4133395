/*
 * Static table for the prop types: display ids, stored counts, icon paths and unlock checks. Spin
 * and Laser counts live in GameData fields; every other type is stored in
 * BelviniaBubbleGoPlayerprefsHelp under "Prop.Count." plus the enum name. ChangeCount is the only
 * method here that writes a count: it stores the new value, passes any spending to LORMEMEX.Use,
 * and refreshes every PropButton.
 */
using BubbleGo;
using UnityEngine;

namespace BubbleGo
{
    public class Prop
    {
        /// <summary>
        /// Types without a case, such as ADLaser, map to an empty string.
        /// </summary>
        public static string PropID(PropType pt)
        {
            switch (pt)
            {
                case PropType.Spin:
                    return "Super Rotation";

                case PropType.Laser:
                    return "Laser";

                case PropType.刷新顺序:
                    return "Refresh";

                case PropType.炸弹消除:
                    return "Bubble Bomb";

                case PropType.震荡消除:
                    return "Bubble Repellent";

                default:
                    return string.Empty;
            }
        }

        public static void ChangeCount(PropType type, int delta)
        {
            // A read-modify-write with no clamping, so a delta of -3 on a count of 2 stores -1.
            SetCount(type, GetCount(type) + delta);

            // Only negative deltas are passed on, with the amount spent as a positive number;
            // delta -1 calls LORMEMEX.Use with the key, 1 and 1. Gains are stored without this
            // call.
            switch (type)
            {
                case PropType.Spin:
                    if (delta < 0)
                    {
                        LORMEMEX.Use("DJ_CJXF", 1, -delta);
                    }
                    break;

                case PropType.Laser:
                    if (delta < 0)
                    {
                        LORMEMEX.Use("DJ_YDX", 1, -delta);
                    }
                    break;

                case PropType.刷新顺序:
                    if (delta < 0)
                    {
                        LORMEMEX.Use("DJ_GHDJ", 1, -delta);
                    }
                    break;

                case PropType.炸弹消除:
                    if (delta < 0)
                    {
                        LORMEMEX.Use("DJ_XCZD", 1, -delta);
                    }
                    break;

                case PropType.震荡消除:
                    if (delta < 0)
                    {
                        LORMEMEX.Use("DJ_ZDXC", 1, -delta);
                    }
                    break;
            }

            // Refreshing all buttons here keeps every on-screen counter in step, whichever code
            // changed the count.
            PropButton.RefreshAll();
        }

        public static int GetCount(PropType type)
        {
            switch (type)
            {
                case PropType.Spin:
                    return GameData.SpinCount;

                case PropType.Laser:
                    return GameData.LaserCount;

                default:
                    // The key is "Prop.Count." followed by the enum member's name.
                    return BelviniaBubbleGoPlayerprefsHelp.GetInt("Prop.Count." + type);
            }
        }

        private static void SetCount(PropType type, int value)
        {
            switch (type)
            {
                case PropType.Spin:
                    GameData.SpinCount = value;
                    break;

                case PropType.Laser:
                    GameData.LaserCount = value;
                    break;

                default:
                    BelviniaBubbleGoPlayerprefsHelp.SetInt("Prop.Count." + type, value);
                    break;
            }
        }

        public static string NormalIconPath(PropType type)
        {
            switch (type)
            {
                case PropType.Spin:
                    return "游戏界面/超级旋风.png";

                case PropType.Laser:
                    return "游戏界面/引导线.png";

                case PropType.刷新顺序:
                    return "游戏界面/弹夹刷新.png";

                case PropType.震荡消除:
                    return "游戏界面/震荡消除.png";

                case PropType.炸弹消除:
                    return "游戏界面/消除炸弹.png";

                case PropType.暂无:
                    return "游戏界面/暂无.png";

                // ADLaser has no normal icon of its own and reuses the AD icon for Laser.
                case PropType.ADLaser:
                    return ADIconPath(PropType.Laser);

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// There is no case for ADLaser, so it gets an empty path.
        /// </summary>
        public static string GrayIconPath(PropType type)
        {
            switch (type)
            {
                case PropType.Spin:
                    return "游戏界面/超级旋风2.png";

                case PropType.Laser:
                    return "游戏界面/引导线2.png";

                case PropType.刷新顺序:
                    return "游戏界面/弹夹刷新2.png";

                case PropType.震荡消除:
                    return "游戏界面/震荡消除2.png";

                case PropType.炸弹消除:
                    return "游戏界面/炸弹消除2.png";

                case PropType.暂无:
                    return "游戏界面/暂无2.png";

                default:
                    return string.Empty;
            }
        }

        public static string ADIconPath(PropType type)
        {
            switch (type)
            {
                case PropType.Spin:
                    return "游戏界面/激励超级旋风.png";

                case PropType.Laser:
                    return "游戏界面/激励引导线.png";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Spin is never locked. Laser, 炸弹消除, 刷新顺序 and 震荡消除 each defer to GameData.IsLevelLocked
        /// with a fixed argument, and unlisted types count as unlocked.
        /// </summary>
        public static bool IsLocked(PropType type)
        {
            switch (type)
            {
                case PropType.Spin:
                    return false;

                case PropType.Laser:
                    return GameData.IsLevelLocked(9);

                case PropType.炸弹消除:
                    return GameData.IsLevelLocked(12);

                case PropType.刷新顺序:
                    return GameData.IsLevelLocked(7);

                case PropType.震荡消除:
                    return GameData.IsLevelLocked(15);

                default:
                    return false;
            }
        }
    }
}
