/*
 * Lazily builds one SkinConfig whose private constructor reads the bundled SkinInfo XML from
 * Resources and fills Infos with a SkinInfo per skin entry. Each entry is locked unless
 * PlayerPrefs holds 1 under "SpinJumpskin" plus its index, and the list is built once, on first
 * access to Instance.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace SpinJump
{
    /// <summary>
    /// 皮肤信息
    /// </summary>
    public class SkinConfig
    {
        private static SkinConfig instance;
        public List<SkinInfo> Infos;
        public static SkinConfig Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SkinConfig();
                }

                return instance;
            }
        }

        private SkinConfig()
        {
            Infos = new List<SkinInfo>();
            LoadSkinInfo();
        }

        /// <summary>
        /// Has no body; calling it through Instance only forces the first load.
        /// </summary>
        public void SetUp()
        {
        }


        public void LoadSkinInfo()
        {
            Debug.Log("加载信息");
            //读取旋转皮肤的配置文件

            XmlDocument xmlInfo = new XmlDocument();
            //加载配置文件到XmlDocument对象中
            TextAsset textasset1 = (TextAsset)Resources.Load("SpinJumpSkins/SkinInfo");
            xmlInfo.LoadXml(textasset1.text);
            //获取节点对应的集合对象
            XmlNodeList eleList= xmlInfo.DocumentElement.SelectNodes("/SkinInfo/Skins");
            // Only the first Skins node is read; the break ends the loop after it.
            foreach (XmlElement item in eleList)
            {
                
                foreach (XmlElement ele in item.ChildNodes)
                {
                    // A missing attribute gives an empty string, which makes Parse throw.
                    int index = int.Parse(ele.GetAttribute("Index"));
                    int price = int.Parse(ele.GetAttribute("Price"));
                    bool isLocked ;
                    // Keys never set read as 0, so skins start locked.
                    if (PlayerPrefs.GetInt("SpinJumpskin" + index) == 1)
                    {
                        isLocked = false;
                    }
                    else
                    {
                        isLocked = true;
                    }
                    SkinInfo skillinfo = new SkinInfo(index, price, isLocked);
                    Infos.Add(skillinfo);
                }
                break;
            }
        }
    }
}
