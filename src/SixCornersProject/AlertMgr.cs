/*
 * Shows one confirmation popup at a time from the alerts array and acts on the answer. Pop
 * remembers the alert kind, shows only the matching object and grows it to full size. Yes then
 * quits or loads the login scene. Cancel starts Close, which shrinks the popup and, 0.6 seconds
 * later (after the 0.5-second tween has finished), closes the Exit scene through GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using SixCornersProject;

namespace SixCornersProject
{
    public class AlertMgr : MonoBehaviour
    {
        /// <summary>
        /// Each value's ToString must equal the name of one GameObject in alerts, because Pop
        /// matches on that text.
        /// </summary>
        public enum AlertName
        {
            Exit = 0,
            BackToLogin = 1,
            GetDailyCoin = 2
        }
        private AlertName curAlertName;
        private GameObject curAlert;


        public GameObject[] alerts;

        private static AlertMgr _instance;
        private void Awake()
        {
            _instance = this;
        }

        /// <summary>
        /// Returns whichever instance ran Awake last, and null before any has.
        /// </summary>
        public static AlertMgr instance
        {
            get { return _instance; }
        }

        public void Pop(AlertName name)
        {
            curAlertName = name;
            foreach (var i in alerts)
            {
                // Every other alert is hidden; if none matches, curAlert keeps the previous popup.
                i.SetActive(i.name.Equals(name.ToString()));
                if (i.name.Equals(name.ToString()))
                {
                    curAlert = i;
                }
            }
            iTween.ScaleTo(curAlert, iTween.Hash("scale", Vector3.one, "time", .5f, "easetype", iTween.EaseType.easeOutBack));

           
        }

        /*弹框 YES*/
        private void Yes()
        {
            switch (curAlertName)
            {
                case AlertName.Exit:
                    // Acting only when no iTween runs on the popup ignores presses made during its
                    // opening or closing animation.
                    if (iTween.Count(curAlert) == 0)
                        Application.Quit();
                    break;
                case AlertName.BackToLogin:
                    GameManager.Instance.ChangeTo(GameManager.SceneName.Login);
                    break;
                case AlertName.GetDailyCoin:

                    break;
            }

        }
        /*弹框 NO*/
        private void Cancel()
        {

            switch (curAlertName)
            {
                case AlertName.Exit:
                    if (iTween.Count(curAlert) == 0)
                        StartCoroutine(Close());
                    break;
                case AlertName.BackToLogin:
                    if (iTween.Count(curAlert) == 0)
                        StartCoroutine(Close());
                    break;
            }
        }
        void BtnDown()
        {
            MusicCtrl.Instance.Play((int)MusicCtrl.SoundEnum.Button);
        }
        /*弹框关闭动画*/
        private IEnumerator Close()
        {

            iTween.ScaleTo(curAlert, iTween.Hash("scale", Vector3.zero, "time", .5f, "easetype", iTween.EaseType.easeInBack));

            yield return new WaitForSeconds(.6f);

            GameManager.Instance.CloseScene(GameManager.SceneName.Exit);
        }
    }
}
