/*
 * Picks a display level and an effect level from the device's memory, using an ordered table of
 * requirements. Initialize walks HRGroup from index 0 and takes the first entry the device meets;
 * that index becomes both levels. If no entry is met, only the effect level drops to VeryLow and
 * the best level keeps its prior value.
 */
using System;
using BubbleGo;
using UnityEngine;

namespace BubbleGo
{
    /// <summary>
    /// 管理终端的图像和其他显示相关属性
    /// Android根据设备硬件设定属性
    /// </summary>
    public class GFXQualitySelector_Android : GFXQualitySelector
    {
        [Serializable]
        public class HardwareRequirement
        {
            public string[] DeviceModels;
            public int CPUFreq = -1; // MH
            public int MemSize = -1; // MB

            public bool CanFulFill
            {
                get
                {
                    Debug.Log($"mem is:{SystemInfo.systemMemorySize} + {SystemInfo.graphicsMemorySize}, cpu is{SystemInfo.processorFrequency}");
                    // An entry with either limit left at -1 is switched off. CPUFreq acts only as
                    // this switch and is never compared with the processor's frequency.
                    if (MemSize < 0 || CPUFreq < 0) return false;
                    // System and graphics memory are added together; for example 3072 plus 1024
                    // exactly meets a MemSize of 4096.
                    if (SystemInfo.systemMemorySize+ SystemInfo.graphicsMemorySize < MemSize) return false;
                    return true;
                }
            }

            public bool MatchModels
            {
                get
                {
                    int length = DeviceModels.Length;
                    for (int i = 0; i < length; i++)
                    {
                        // The match is a case-insensitive substring test, so any part of the model
                        // name is enough.
                        if (SystemInfo.deviceModel.ToLower().Contains(DeviceModels[i].ToLower()))
                            return true;
                    }

                    return false;
                }
            }
        }

        //////////////////////////////////////////////////////////////////////////
        private GFXQuality.EQualityLevel BestQL = GFXQuality.EQualityLevel.QL_Middle;
        private GFXQuality.EQualityLevel CorrectQL = GFXQuality.EQualityLevel.QL_Middle;
        public HardwareRequirement[] HRGroup = new HardwareRequirement[4];

        #region ***** 重写 *****

        public override void Initialize()
        {
            bool bFit = false;
            int length = HRGroup.Length;

            string deviceModel = SystemInfo.deviceModel.ToLower();

            // 比较设备信息
            if (!bFit)
            {
                // Entry order sets priority: the index is cast straight to the level, so
                // HRGroup[0] is the Ultra requirement. With four entries, Low is the worst level a
                // match can give.
                for (int i = 0; i < length; i++)
                {
                    if (HRGroup[i].CanFulFill)
                    {
                        BestQL = (GFXQuality.EQualityLevel)i;
                        CorrectQL = (GFXQuality.EQualityLevel)i;
                        bFit = true;
                        break;
                    }
                }
            }

            // 没设备达到最高要求，给最低质量
            if (!bFit)
                CorrectQL = GFXQuality.EQualityLevel.QL_VeryLow;
        }

        // 当前特效等级
        public override GFXQuality.EQualityLevel InitCorrentQuality
        {
            get { return CorrectQL; }
        }

        // 当前最佳质量
        public override GFXQuality.EQualityLevel InitQuality
        {
            get { return BestQL; }
        }

        #endregion
    }
}
