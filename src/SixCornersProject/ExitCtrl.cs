/*
 * Shows the quit confirmation board by scaling it up on enable. Exit quits the app, while Cancel
 * scales the board down and closes the Exit scene 0.6 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SixCornersProject
{
    public class ExitCtrl : MonoBehaviour
    {
        public GameObject tipboard;

        void OnEnable()
        {
            iTween.ScaleTo(tipboard, iTween.Hash("scale", Vector3.one,
                                            "time", 0.5f,
                                           "easetype", iTween.EaseType.easeOutBack));
        }

        private void BtnDown()
        {
            MusicCtrl.Instance.Play((int)MusicCtrl.SoundEnum.Button, false);
        }

        void Exit()
        {
            // Both buttons are ignored while any iTween runs on the board, so they act only after
            // the open or close animation ends.
            if (iTween.Count(tipboard) == 0)
            {

                Application.Quit();
            }
        }

        private void Cancel()
        {
            if (iTween.Count(tipboard) == 0)
            {
                StartCoroutine("Close");
            }
        }

        IEnumerator Close()
        {
            iTween.ScaleTo(tipboard, iTween.Hash("scale", Vector3.zero,
                                                      "time", 0.5f,
                                                     "easetype", iTween.EaseType.easeInBack));
            yield return new WaitForSeconds(0.6f);
            GameManager.Instance.CloseScene(GameManager.SceneName.Exit);
        }
    }
}
