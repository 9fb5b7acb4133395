/*
 * Drives one shop tile for a ball skin: InitSkin binds a SkinInfo and sets sprite, lock overlay,
 * price and selection mark, UpdateSkin re-reads the unlock flag from PlayerPrefs after it changes
 * elsewhere, and BuySkin either buys a locked skin or selects an owned one. The selection is
 * shared through GameManager.CurrentBall, and the previous mark is found by scanning
 * ChooseScene.instance.skinList.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SpinJump
{
    public class SkinItem : MonoBehaviour
    {
        public Image ballImage;
        public Image lockImage;
        public Image selectImage;
        SkinInfo skinInfo;
        public GameObject priceGO;

        /// <summary>
        /// Only ever hides the price and shows the mark, so a tile relies on its initial state for
        /// the locked, unselected look.
        /// </summary>
        public void InitSkin(SkinInfo si)
        {
            skinInfo = si;
            if (!skinInfo.IsLocked)
            {
                priceGO.SetActive(false);
            }
            ballImage.sprite = Resources.Load<Sprite>("SpinJumpSkins/skin"+skinInfo.Index);
            lockImage.gameObject.SetActive(skinInfo.IsLocked);
            if (skinInfo.Index==GameManager.CurrentBall)
            {
                selectImage.gameObject.SetActive(true);
            }            
        }

        /// <summary>
        /// Called from GiftPackage after a redemption; like InitSkin it can show but never clear
        /// the selection mark.
        /// </summary>
        public void UpdateSkin()
        {
           if(PlayerPrefs.GetInt("SpinJumpskin" + skinInfo.Index) == 1)
            {
                skinInfo.IsLocked = false;
            }
           else
            {
                skinInfo.IsLocked = true;
            }
            if (!skinInfo.IsLocked)
            {
                priceGO.SetActive(false);
            }
            lockImage.gameObject.SetActive(skinInfo.IsLocked);
            if (skinInfo.Index == GameManager.CurrentBall)
            {
                selectImage.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// A locked skin costs a fixed 60 gold; with less, the tap does nothing.
        /// </summary>
        public void BuySkin()
        {
            if (skinInfo.IsLocked)
            {
                if (GameManager.Gold >= 60)
                {
                    skinInfo.IsLocked = false;
                    GameManager.Gold -= 60;
                    PlayerPrefs.SetInt("SpinJumpskin" + skinInfo.Index, 1);
                    lockImage.gameObject.SetActive(skinInfo.IsLocked);
                    priceGO.SetActive(false);
                    // The old mark is cleared before CurrentBall changes because it is found by
                    // matching CurrentBall.
                    for (int i = 0; i < ChooseScene.instance.skinList.Count; i++)
                    {
                        if(ChooseScene.instance.skinList[i].GetComponent<SkinItem>().skinInfo.Index == GameManager.CurrentBall) {
                            ChooseScene.instance.skinList[i].GetComponent<SkinItem>().selectImage.gameObject.SetActive(false);
                        }                        
                    }
                    GameManager.CurrentBall = skinInfo.Index;
                    selectImage.gameObject.SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < ChooseScene.instance.skinList.Count; i++)
                {
                    if (ChooseScene.instance.skinList[i].GetComponent<SkinItem>().skinInfo.Index == GameManager.CurrentBall)
                    {
                        ChooseScene.instance.skinList[i].GetComponent<SkinItem>().selectImage.gameObject.SetActive(false);
                    }
                }
                GameManager.CurrentBall = skinInfo.Index;
                selectImage.gameObject.SetActive(true);
            }
        }
    }
}
