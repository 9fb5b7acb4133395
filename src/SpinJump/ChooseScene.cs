/*
 * Starts the game from a chooser scene and runs the shop, rating and rewarded-ad panels that sit
 * on it. Awake registers the static instance, sets up GameAddSet and GameManager, and marks skin 0
 * as owned. Start loads the skin config and at once calls Game1, which loads the game scene and
 * then queues the interstitial check. ShowShop fades the shop in, hides the watch-ads button from
 * the ad state and the ad count, and builds the skin items on its first call only. WatchAds plays
 * a rewarded ad whose callbacks either add gold and save the count in PlayerPrefs or show a short
 * notice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace SpinJump
{
    public class ChooseScene : MonoBehaviour
    {

        public CanvasGroup HealthCG;
        public CanvasGroup ShopCG;
        public CanvasGroup RateCG;
        public CanvasGroup noAdCG;
        /// <summary>
        /// Holds the shop items built by ShowShop; it is cleared and refilled only on the first
        /// build, so later calls reuse the same objects.
        /// </summary>
        public List<GameObject> skinList = new List<GameObject>();
        public Transform skinParentTrans;

        public GameObject watchAdsGO;//看广告增加金币

        /// <summary>
        /// Set once the skin items exist, so reopening the shop does not instantiate a second copy
        /// of each skin.
        /// </summary>
        private bool isCreate;//是否生产过

        /// <summary>
        /// Assigned in Awake, so when more than one instance wakes, the last one wins.
        /// </summary>
        public static ChooseScene instance;
        void Awake()
        {
            instance = this;
            GameAddSet.Instance.SetUp();
            //load偏好函数
            GameManager.Instance.SetUp();
            // A stored value of 1 under "SpinJumpskin" plus the index means owned, the same key
            // pattern ShowShop reads, so skin 0 is owned from the first run.
            if (!PlayerPrefs.HasKey("SpinJumpskin0"))
            {
                PlayerPrefs.SetInt("SpinJumpskin0", 1);
            }
        }

        void Start()
        {
            SkinConfig.Instance.SetUp();
            // SkinConfig must be set up before Game1 runs, since the shop reads
            // SkinConfig.Instance.Infos.
            Game1();
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Debug.Log("退出游戏");
            }
        }


        /// <summary>
        /// Acts only while the static GameAddSet.isFirst is true: the notice shows for 1 s, fades
        /// out over 0.5 s, is disabled, and the flag is cleared so it does not show again in this
        /// run.
        /// </summary>
        IEnumerator ShowHealthNotice()
        {
            if (GameAddSet.isFirst)
            {
                HealthCG.gameObject.SetActive(true);
                HealthCG.gameObject.transform.SetAsLastSibling();
                yield return new WaitForSeconds(1);
                HealthCG.DOFade(0f, 0.5f).SetEase(Ease.Linear);
                yield return new WaitForSeconds(0.5f);
                HealthCG.gameObject.SetActive(false);
                GameAddSet.isFirst = false;
            }

        }
        public void Game1()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(UIMain.GameScreenNameEnum.SpinJumGameScene.ToString());
            StartCoroutine(ShowBanner());
        }

        public void Game2()
        {
        }

        /// <summary>
        /// Waits 0.5 s in scaled time; only in the All state does it start GameAddSet's
        /// ShowInsterIE by name, which GameAddSet.StopShowInster can stop by the same string.
        /// </summary>
        IEnumerator ShowBanner()
        {
            yield return new WaitForSeconds(0.5f);
            //展示banner广告1 仅当广告状态为全部广告时展示
            switch (GameAddSet.adsState)
            {
                case AdsState.All:
                    {
                        GameAddSet.Instance.StartCoroutine("ShowInsterIE");
                    }
                    break;
            }
        }

        public void ShowShop()
        {
            // Killing any running fade and resetting alpha to 0 makes a quick reopen restart the
            // fade; SetUpdate(true) runs the tween on unscaled time, so it still plays while
            // Time.timeScale is 0.
            ShopCG.DOKill();
            ShopCG.alpha = 0;
            ShopCG.gameObject.SetActive(true);
            ShopCG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
            // Under All or ShowTj the button hides only once ADTimes is above 10; under None it
            // always hides. Any other state leaves it as it is, and nothing here shows it again.
            switch (GameAddSet.adsState)
            {
                case AdsState.All:
                case AdsState.ShowTj:
                    if (GameManager.ADTimes > 10)
                    {
                        watchAdsGO.SetActive(false);
                    }
                    break;
                case AdsState.None:
                    {
                        watchAdsGO.SetActive(false);
                    }
                    break;
            }
            if (isCreate)
            {
                return;
            }
            skinList.Clear();
            for (int i = 0; i < SkinConfig.Instance.Infos.Count; i++)
            {
                int index = SkinConfig.Instance.Infos[i].Index;
                int Price = SkinConfig.Instance.Infos[i].Price;
                // isPay is true for any stored value other than 1, including a missing key, which
                // GetInt reads as 0; skin 0, seeded to 1 in Awake, gets isPay false.
                bool isPay = (PlayerPrefs.GetInt("SpinJumpskin" + index) != 1);//0表示未购买
                SkinInfo info = new SkinInfo(index, Price, isPay);
                // Loads the same prefab from Resources on each pass and parents the copy under
                // skinParentTrans, so the order of the children follows Infos.
                GameObject skinItem = Instantiate(Resources.Load("SpinJumpSkins/skin"), skinParentTrans) as GameObject;
                skinItem.GetComponent<SkinItem>().InitSkin(info);
                skinList.Add(skinItem);
            }
            isCreate = true;

        }
        public void CloseShop()
        {
            ShopCG.gameObject.SetActive(false);
        }
        public void ShowRatePanel()
        {
            RateCG.DOKill();
            RateCG.alpha = 0;
            RateCG.gameObject.SetActive(true);
            RateCG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        }
        public void WatchAds()
        {
            // Checked against the count before the ad plays, with the same limit as the reward
            // callback.
            if (GameManager.ADTimes >= 10)
            {
                return;
            }
            // The callbacks are keyed by event type. On reward the count goes up, 10 gold is
            // added, and the count is saved under "SpinJumpADTimes"; for example, ADTimes 9
            // becomes 10, the button hides, and later calls return early.
            TJAds.Param param = new TJAds.Param();
            param.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
            {
                GameManager.ADTimes++;
                GameManager.Gold += 10;
                if (GameManager.ADTimes >= 10)
                {
                    watchAdsGO.SetActive(false);
                }
                PlayerPrefs.SetInt("SpinJumpADTimes", GameManager.ADTimes);
            });
            // A declined reward and a missing ad both show the same no-ad notice.
            param.cbi.Add(TJ.DevKit.EventType.不发奖励, () =>
            {
                StartCoroutine(ShowNoAd());
            });
            param.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
            {
                StartCoroutine(ShowNoAd());
            });
            TJAds.ShowReward(param);
        }

        /// <summary>
        /// Brings the notice to the front, fades it in over 0.2 s, and hides it after 1.5 s of real
        /// time, so a paused timeScale does not hold it open; DOKill lets a repeat call restart it.
        /// </summary>
        IEnumerator ShowNoAd()
        {
            noAdCG.DOKill();
            noAdCG.alpha = 0;
            noAdCG.gameObject.SetActive(true);
            noAdCG.gameObject.transform.SetAsLastSibling();
            noAdCG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
            yield return new WaitForSecondsRealtime(1.5f);
            noAdCG.gameObject.SetActive(false);
        }
    }

}
