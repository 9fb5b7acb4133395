/*
 * Holds references to an icon image, its button and a close button. The lifecycle methods have
 * empty bodies, and the two coroutines only wait, 3 s in scaled time and 2.5 s in real time, then
 * end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

namespace SpinJump
{
    public class TjminiCtr : MonoBehaviour
    {
        public Image tjminiIcon;
        public Button tjminiButton;
        public Button closeIcon;
        void Awake()
        {
        }
        void OnDestroy()
        {

        }
        void OnDisable()
        {
        }
        void OnEnable()
        {
        }
        public IEnumerator ChanckStateIcon()
        {
            yield return new WaitForSeconds(3f);
        }

        IEnumerator AnimationWeixin()
        {
            yield return new WaitForSecondsRealtime(2.5f);
        }
    }
}
