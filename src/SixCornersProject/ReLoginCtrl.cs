/*
 * Pops the tip board in on enable; Cancel shrinks it and then closes the ReLogin scene.
 */
using System.Collections;
using UnityEngine;

namespace SixCornersProject
{
    public class ReLoginCtrl : MonoBehaviour
    {
        public GameObject tipboard;

        void OnEnable()
        {
            iTween.ScaleTo(tipboard, iTween.Hash("scale", Vector3.one, "time", .5f, "easetype", iTween.EaseType.easeOutBack));
        }

        void BtnDown()
        {
            MusicCtrl.Instance.Play((int)MusicCtrl.SoundEnum.Button, false);
        }

        void Exit()
        {
        }

        void Cancel()
        {
            // A count of 0 means no tween is running on the board, so taps during the pop-in or
            // the close are ignored.
            if (iTween.Count(tipboard) == 0)
                StartCoroutine(Close());
        }

        IEnumerator Close()
        {
            iTween.ScaleTo(tipboard, iTween.Hash("scale", Vector3.zero, "time", .5f, "easetype", iTween.EaseType.easeInBack));

            // The 0.6 s wait outlasts the 0.5 s shrink, so the scene closes after the board has
            // disappeared.
            yield return new WaitForSeconds(.6f);

            GameManager.Instance.CloseScene(GameManager.SceneName.ReLogin);
        }
    }
}
