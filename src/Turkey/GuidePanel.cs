/*
 * Tutorial dialog: a pulsing start button plus a looping animation that moves the hand and hong
 * transforms through a fixed sequence, switching the three hint texts and huandi on and off. Start
 * begins the pulse and the Ani coroutine. StartButton saves Tutorial_0 in PlayerPrefs, opens the
 * level start modal, lets the game run again and hides the dialog.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;


namespace Turkey
{
    public class GuidePanel : Dialog
    {
        //人移动
        public Transform startButton;
        public GameObject[] texts;
        public Transform hand;
        public Transform hong;
        public GameObject huandi;//还抵
        // Use this for initialization
        void Start()
        {
            // Scales to 1.2 over 0.8 s and ping-pongs back indefinitely.
            iTween.ScaleTo(startButton.gameObject, iTween.Hash("x", 1.2f, "y", 1.2f,
               "time", 0.8f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInBack));
            StartCoroutine(Ani());
        }


        public void StartButton()
        {
            PlayerPrefs.SetInt("Tutorial_0", 1);
            // Saved at once so the tutorial flag is on disk before the dialog hides.
            PlayerPrefs.Save();
            GUIManager.SingleInstance.ShowLevelStartModal();
            GameData.SingleInstance.GameCanRun = true;
            Hide();
        }

        IEnumerator Ani()
        {
            // Never exits by itself; Unity stops the coroutine when the dialog's object is
            // disabled or destroyed.
            while (true) //开始拖拽。
            {
                yield return new WaitForSeconds(0.1f);
                // Each pass first resets the texts, hides huandi and places hand and hong at their
                // start positions.
                texts[0].SetActive(true);
                texts[1].SetActive(false);
                texts[2].SetActive(false);

                huandi.SetActive(false);
                hand.gameObject.SetActive(true);
                hand.transform.localPosition = new Vector3(175, -211, 0);

                hong.transform.localPosition = new Vector3(215, -145, 0);
                // The following 0.7 s wait outlasts this 0.6 s move. Each later wait is likewise
                // about 0.1 s longer than its tween, so every move finishes before the next
                // begins.
                hand.DOLocalMove(new Vector3(68, -84, 0), 0.6f).SetEase(Ease.Linear);

                //拖拽完成。
                yield return new WaitForSeconds(0.7f);

                hong.DOLocalMoveX(-275, 0.8f).SetEase(Ease.Linear); //向左移动
                yield return new WaitForSeconds(0.9f);

                hong.DOLocalMoveX(275, 0.8f).SetEase(Ease.Linear); //向右移动
                yield return new WaitForSeconds(0.9f);

                hong.DOLocalMoveX(-107.5f, 0.6f).SetEase(Ease.InCubic); //向左移动
                yield return new WaitForSeconds(0.7f);

                //提示点击还抵。
                texts[0].SetActive(false);
                texts[1].SetActive(true);
                yield return new WaitForSeconds(0.5f);

                hand.transform.position = new Vector3(78, -74f, 0);
                yield return new WaitForSeconds(0.3f);//点击

                hand.gameObject.SetActive(false);

                texts[1].SetActive(false);
                texts[2].SetActive(true);
                // Drops hong by one unit with a bounce ease.
                iTween.MoveBy(hong.gameObject, iTween.Hash("y", -1, "time", 0.3f, "easetype", "easeOutBounce"));
                yield return new WaitForSeconds(0.5f);

                // huandi stays visible for 3 seconds, then the next pass hides it again.
                huandi.SetActive(true);
                yield return new WaitForSeconds(3f);
            }
        }

    }
}
