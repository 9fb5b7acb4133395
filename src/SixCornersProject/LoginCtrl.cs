/*
 * Login screen controller that publishes itself through the static Instance and, on Start, goes
 * straight to the Title scene; StartGame, EnterGame and LocalEnterTipEnterMain all make that same
 * ChangeTo call.
 */
using UnityEngine;

namespace SixCornersProject
{
    public class LoginCtrl : MonoBehaviour
    {
        public static LoginCtrl Instance;

        public GameObject GuestTip;

        void Awake()
        {
            Instance = this;
        
        }

        void OnDisable()
        {
            // Collapsing the tip to scale zero means OpenGuestTip's scale-up tween starts from
            // nothing the next time.
            GuestTip.transform.localScale = Vector3.zero;
        }

        void Start()
        {
            EnterGame();
        }

        public void StartGame()
        {
            GameManager.Instance.ChangeTo(GameManager.SceneName.Title);
        }

        void EnterGame()
        {
            GameManager.Instance.ChangeTo(GameManager.SceneName.Title);
        }

        void LocalEnterTipEnterMain()
        {
            GameManager.Instance.ChangeTo(GameManager.SceneName.Title);
        }

        void OpenGuestTip()
        {
            // Stores GuestTip = 1 before the pop-in animation starts.
            BelviniaSixCornersHelp.SetInt("GuestTip", 1);
            iTween.ScaleTo(GuestTip, iTween.Hash("scale", Vector3.one, "time", .5f, "easetype", iTween.EaseType.easeOutBack));
        }

        public void OpenLogin1()
        {
        }

        public void OpenLogin2()
        {
        }

        void BtnDown()
        {
            MusicCtrl.Instance.Play((int)MusicCtrl.SoundEnum.Button,false);
        }

        void Update()
        {
        }
    }
}
