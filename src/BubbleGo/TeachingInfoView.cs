/*
 * Runs a short tutorial overlay driven by a step counter. Awake calls Next once, which dims the
 * background and slides the first tip in from the left. The next call to Next slides that tip out
 * to the right, fades the background away, removes the current view and then invokes endToDo.
 * Calls after the second do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace BubbleGo
{
    public class TeachingInfoView : View<TeachingInfoView>
    {
        public Image bgImage;
        public GameObject tipGO0;
        public GameObject tipGO1;
        public GameObject tipGO2;
        public System.Action endToDo;
        public Sprite[] yds;
        public Image ydImg;

        public override void EXAwake()
        {
            base.EXAwake();
            this.Next();
        }

        public void ShowYDIndex(int index)
        {
            // index must lie within the bounds of yds.
            ydImg.sprite = yds[index];
        }

        /// <summary>
        /// Starts at 0 and is incremented before the test, so the first call to Next sees 1.
        /// </summary>
        int step;
        public void Next()
        {
            step = step + 1;
            if (step == 1)
            {
                StartCoroutine(Step0());
            }
            else if (step == 2)
            {
                StartCoroutine(StepEnd(tipGO0));
            }
        }

        IEnumerator Step0()
        {
            // Moving the tip one game width to the left before the tween makes it slide in from
            // off-screen to x = 0.
            tipGO0.transform.localPosition += Vector3.left * ViewRoot.GameResolution.x;
            bgImage.color = Color.clear;
            bgImage.DOColor(new Color(0, 0, 0, 0.5f), 0.9f);
            // Waits for the 0.9 s background fade to finish before the tip enters.
            yield return new WaitForSeconds(0.9f);
            tipGO0.transform.DOLocalMoveX(0, 0.3f, false);
        }

        IEnumerator Step1()
        {
            tipGO1.transform.localPosition += Vector3.left * ViewRoot.GameResolution.x;
            tipGO2.transform.localPosition += Vector3.left * ViewRoot.GameResolution.x;
            bgImage.color = Color.clear;
            bgImage.DOColor(new Color(0, 0, 0, 0.5f), 0.9f);
            yield return new WaitForSeconds(0.9f);
            tipGO1.transform.DOLocalMoveX(0, 0.3f, false);
        }

        IEnumerator Step2()
        {
            tipGO1.transform.DOLocalMoveX(ViewRoot.GameResolution.x, 0.3f, false);
            yield return new WaitForSeconds(0.3f);
            tipGO2.transform.DOLocalMoveX(0, 0.3f, false);
        }

        IEnumerator Step3()
        {
            tipGO2.transform.DOLocalMoveX(ViewRoot.GameResolution.x, 0.3f, false);
            yield return 1;
            bgImage.DOColor(Color.clear, 0.9f).OnComplete(() =>
                {
                    ViewRoot.Main.RemoveCurrentView();
                    if (endToDo != null)
                    {
                        endToDo();
                    }
                });
        }

        IEnumerator StepEnd(GameObject last)
        {
            last.transform.DOLocalMoveX(ViewRoot.GameResolution.x, 0.3f, false);
            // Yielding a plain value waits one frame before the fade starts.
            yield return 1;
            // The view is removed and endToDo runs only after the 0.9 s fade completes; endToDo
            // may be null.
            bgImage.DOColor(Color.clear, 0.9f).OnComplete(() =>
            {
                ViewRoot.Main.RemoveCurrentView();
                if (endToDo != null)
                {
                    endToDo();
                }
            });
        }

    }
}
