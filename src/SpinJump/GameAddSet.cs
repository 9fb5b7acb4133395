/*
 * Holds the ad state flags as statics and gives a singleton component that is created the first
 * time it is needed and survives scene loads. SetUp picks the ad state from TJCfg.adOpen. The
 * interstitial methods start and stop the ShowInsterIE coroutine by its string name, and that
 * coroutine only waits 3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SpinJump
{
    public class GameAddSet : MonoBehaviour
    {
        // 是否是审核包
        public static AdsState adsState = AdsState.None;
        public static int tjmini = 0;
        /// <summary>
        /// Static and not stored in PlayerPrefs, so it is true again at each launch until
        /// ChooseScene's health notice clears it.
        /// </summary>
        public static bool isFirst = true;

        public static GameAddSet instance;

        public static GameAddSet Instance
        {
            get
            {
                // On first use the Instance getter builds a GameObject, adds this component, and
                // marks it DontDestroyOnLoad, so the same object lives across scene changes.
                if (instance == null)
                {
                    GameObject go = new GameObject("GameAddSet");
                    go.AddComponent<GameAddSet>();
                    instance = go.GetComponent<GameAddSet>();
                    DontDestroyOnLoad(go);
                }
                return instance;
            }
        }

        public void DestroyBallSpinGameAddSet()
        {
            UnityEngine.Object.Destroy(this.gameObject);
            Debug.Log("销毁BallSpinGameAddSetScript");
        }

        public void SetUp()
        {
            // adOpen true gives 不审核_真实 and false gives 审核; SetUp writes adsState again each time
            // it is called.
            adsState = TJCfg.adOpen ? AdsState.不审核_真实 : AdsState.审核;
        }


        private void Awake()
        {

        }

        private void Start()
        {

        }


        public void SetInit()
        {
            //add 展示插页广告
            switch (adsState)
            {
                case AdsState.All:
                    {
                        StartCoroutine("ShowInsterIE");
                    }
                    break;
            }

        }


        public void ShowInster()
        {
            StartCoroutine("ShowInsterIE");
        }

        public void StopShowInster()
        {
            StopCoroutine("ShowInsterIE");
        }

        IEnumerator ShowInsterIE()
        {
            yield return new WaitForSeconds(3f);
        }

        public static bool IsGame()
        {
            // True only when the stored string equals "true" exactly; a missing key does not
            // match, so it returns false.
            return PlayerPrefs.GetString("SpinJumpisgame").Equals("true");
        }

    }
}
