/*
 * Drives the rank ring. It registers itself on SingletonManager in Awake. InitiateHome sets the
 * rank label and fills a radial image with the share of the current rank's XP that RankUtility
 * reports. With animate set, the ring first shows the starting share and then tweens to the new
 * one. The rank-up methods record which reward kind and rank to show, then hand over to
 * ShowClosedChest.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Turkey
{
    public class XPRankCircle : MonoBehaviour
    {
        public GameObject rankCircleMask;
        public GameObject txtCurrentRank;
        int congratulationType;
        int unlockRank;
        int giftedDiamond;

        void Awake()
        {
            SingletonManager.Instance.XPRankCircle = this;
        }

        void Start()
        {
        }

        public void Initiate(int fromXpValue, int toXPValue, int rank, int xpIncrement, bool animate)
        {
            InitiateHome(fromXpValue, toXPValue, rank, xpIncrement, animate); 
        }

        public void InitiateHome(int fromXpValue, int toXPValue, int rank, int xpIncrement, bool animate)
        {
            float xpPercentage = RankUtility.Instance.CalculateXpPercentInCurrentRank(rank, toXPValue);

            // fillAmount runs from 0 to 1, so the RankUtility share is used directly as the fill.
            rankCircleMask.GetComponent<Image>().fillAmount = 0;
            txtCurrentRank.GetComponent<Text>().text = rank.ToString();

            if (!animate) { rankCircleMask.GetComponent<Image>().fillAmount = xpPercentage; return; }

            float fromXpPercentage = RankUtility.Instance.CalculateXpPercentInCurrentRank(rank, fromXpValue);            
            rankCircleMask.GetComponent<Image>().fillAmount = fromXpPercentage;

            // Waits 2 seconds, then moves the fill over 1.5 seconds, for example from 0.2 to 0.6.
            // onupdate receives the value boxed as object, hence the float cast.
            iTween.ValueTo(rankCircleMask, iTween.Hash("from", fromXpPercentage, "to", xpPercentage,
                "delay", 2f,
                "time", 1.5f,
                "onupdate", (System.Action<object>)((newVal) =>
                {
                    rankCircleMask.GetComponent<Image>().fillAmount = (float)newVal;
                })
            ));
        }

        // Hoomepage deki sagdaki question mark uzerine tiklandiginda calisan method
        public void ShowRankInformation()
        {
            SingletonManager.Instance.SoundTrigger.PlayButtonClick();
            UILoader.Instance.PushDialog(UIPrefabs.panelRankInfo);
        }

        public void ShowRankUpAndBlowing(int unlockedRank)
        {
            // congratulationType codes set by these methods: 1 blowing, 2 collector, 3 smasher, 4
            // shaman, 5 mask, 6 diamond gift.
            congratulationType = 1;
            unlockRank = unlockedRank;
            ShowClosedChest();
        }

        public void ShowRankUpAndCollector(int unlockedRank)
        {
            congratulationType = 2;
            unlockRank = unlockedRank;
            ShowClosedChest();
        }

        public void ShowRankUpAndSmasher(int unlockedRank)
        {
            congratulationType = 3;
            unlockRank = unlockedRank;
            ShowClosedChest();
        }

        public void ShowRankUpAndShaman(int unlockedRank)
        {
            congratulationType = 4;
            unlockRank = unlockedRank;
            ShowClosedChest();
        }

        public void ShowRankUpAndMask(int unlockedRank)
        {
            congratulationType = 5;
            unlockRank = unlockedRank;
            ShowClosedChest();
        }

        public void ShowRankUpAndDiamondGift(int unlockedRank, int giftedDiamond)
        {
            congratulationType = 6;
            unlockRank = unlockedRank;
            this.giftedDiamond = giftedDiamond;
            // Gems are credited here at once, before ShowClosedChest runs.
            FinancialHelper.SingleInstance.AddPlayerGems_NoPurchase(giftedDiamond, GemEarnedSources.RankUpReward);
            ShowClosedChest();
        }

        public void ShowClosedChest()
        {
        }
    }
}
