/*
 * Drives the end-of-run panel, which has two faces: a resurrect offer and the final finish screen.
 * On enable, GameManager.Bo_ResurrectChance picks which canvas group is shown. The resurrect face
 * runs a six-second countdown that falls through to the finish face unless Resurrect or
 * NoResurrect stops it first. Opening the finish face slides the top and bottom bars in and then
 * closes the Game panel. Restart and Home both switch back to Game and, after a 0.4 s Invoke,
 * either fade the game canvas in or open the Title panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

namespace BecueTogether
{
    public class FinishScene : SceneCtrl
	{
		public CanvasGroup ResurrectCG;
		public CanvasGroup FinishCG;
		public Transform ContinueTran;
		public Transform ScoreTran;
		public Transform BtnNoResurrect;
		public Transform BtnContinue;
		public Transform LightTran1;
		public Transform LightTran2;
		public GameObject LvPoints;
		/// <summary>
		/// Destroyed in OnDisable whenever it holds an object.
		/// </summary>
		private GameObject LsLvPoints;
		public Image TimeCircle;
		/// <summary>点击聚合游戏后退到聚合主界面按键 </summary>
		[Header("返回到聚合游戏的主界面按键")]
		public Button Btn_BackGameMain;

		public Transform TopTran;
		public Transform Bottom;
		public Transform BtnRestart;

        private void Start()
		{
			Btn_BackGameMain.onClick.AddListener(() =>
			{
				// Fully qualified so the call goes to Unity's scene loader and not to the panel
				// SceneManager used elsewhere in this class; it replaces the whole Unity scene.
				UnityEngine.SceneManagement.SceneManager.LoadScene (UIMain.GameScreenNameEnum.MainScene.ToString ());
			});
		}

		private void OnEnable()
		{
			// Both groups are hidden and made transparent first, so a panel that is enabled again
			// never shows the face left over from the previous run.
			ResurrectCG.gameObject.SetActive(false);
			FinishCG.gameObject.SetActive(false);
			ResurrectCG.alpha = 0;
			FinishCG.alpha = 0;
			if (GameManager.Bo_ResurrectChance)
			{
				ResurrectCG.gameObject.SetActive(true);
				ResurrectCG.alpha = 1;
				ResurrectAnim();
			}
			else
			{
				FinishCG.gameObject.SetActive(true);
				FinishCG.alpha = 1;
				StartCoroutine(IE_OpenFinish());
			}
		}

		private void OnDisable()
		{
			if (LsLvPoints != null)
			{
				Destroy(LsLvPoints);
			}
		}

		private void Update()
		{
			// Opposite spins at 60 degrees per second, scaled by frame time so the speed does not
			// depend on frame rate.
			LightTran1.Rotate(new Vector3(0, 0, -60 * Time.deltaTime));
			LightTran2.Rotate(new Vector3(0, 0, 60 * Time.deltaTime));
		}

		private void ChangeToFinish()
		{
			FinishCG.gameObject.SetActive(true);
			// Cross-fade over 0.2 s; the resurrect group is deactivated only when its fade ends,
			// while FinishCG is already active, which is what NoResurrect checks to ignore repeat
			// taps.
			ResurrectCG.DOFade(0, 0.2f).OnComplete(() =>
			{
				ResurrectCG.gameObject.SetActive(false);
			});
			FinishCG.DOFade(1, 0.2f);
			StartCoroutine(IE_OpenFinish());
		}

		private void ResurrectAnim()
		{
			BtnNoResurrect.localScale = Vector3.zero;
			ContinueTran.localScale = Vector3.zero;
			BtnContinue.localScale = Vector3.zero;
			ScoreTran.localScale = Vector3.zero;
			TimeCircle.fillAmount = 1;
			TimeCircle.transform.localScale = Vector3.zero;
			// ScoreTran and ContinueTran grow only to scale 0.01; the delays of 0, 0.1, 0.3 and 2
			// s bring the items in one after another and keep the decline button hidden for the
			// first two seconds.
			ScoreTran.transform.DOScale(Vector3.one * 0.01f, 0.3f).SetEase(Ease.OutBack);
			TimeCircle.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
			ContinueTran.DOScale(Vector3.one * 0.01f, 0.3f).SetDelay(0.1f).SetEase(Ease.OutBack);
			BtnContinue.DOScale(Vector3.one, 0.3f).SetDelay(0.3f).SetEase(Ease.OutBack);
			BtnNoResurrect.DOScale(Vector3.one, 0.3f).SetDelay(2).SetEase(Ease.OutBack);
			// The countdown and the fill tween both last 6 s, so the circle is empty just as
			// IE_ReadTime hands over to the finish face.
			StartCoroutine(IE_ReadTime(6));
            TimeCircle.DOFillAmount(0, 6).SetEase(Ease.Linear);
        }

        private IEnumerator IE_ReadTime(int _s)
		{
			// With _s = 6 the loop waits one second six times and pulses the continue button after
			// each wait (to 1.1 and back, 1 s in total), then switches to finish.
			while(_s > 0)
			{
				_s -= 1;
				yield return new WaitForSeconds(1);
				BtnContinue.DOScale(Vector3.one * 1.1f, 0.5f).SetEase(Ease.InCubic).SetLoops(2, LoopType.Yoyo);
			}
			ChangeToFinish();
		}

		private IEnumerator IE_OpenFinish()
		{
			// The bars start 6.4 units above and below their rest position and spring back to 0 in
			// 0.4 s; the restart button grows only after the bottom bar arrives.
			DateSetting.SetLocalPositionY(TopTran, 6.4f);
			DateSetting.SetLocalPositionY(Bottom, -6.4f);
			BtnRestart.localScale = Vector3.zero;
			TopTran.DOLocalMoveY(0, 0.4f).SetEase(Ease.OutBack);
			Bottom.DOLocalMoveY(0, 0.4f).SetEase(Ease.OutBack).OnComplete(() =>
			{
				BtnRestart.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
			});

			// The Game panel closes 0.2 s into the slide, while the bars are already moving in
			// over it.
			yield return new WaitForSeconds(0.2f);

			SceneManager.instance.CloseScene(SceneManager.SceneName.Game);
		}

		public void Restart()
		{
            SceneManager.instance.ChangeTo(SceneManager.SceneName.Game, null);
            // Invoke finds the method by its name string, so A must keep that name.
            Invoke("A", 0.4f);
		}

        private void A()
        {
            // SetUpdate(true) runs the fade on unscaled time, so it completes even while
            // Time.timeScale is zero.
            GameScene.instance.CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        }

		public void Resurrect()
		{
			// Stops the countdown so it cannot switch to the finish face after the player chose to
			// resurrect.
			StopAllCoroutines();
			SceneManager.instance.CloseScene(SceneManager.SceneName.Finish);
			GameCtrl.instance.Resurrect();
		}

		public void NoResurrect()
		{
			// Ignored once the finish face is active, which is also the state after the countdown
			// has run out.
			if(FinishCG.gameObject.activeSelf)
			{
				return;
			}
			StopAllCoroutines();
			ChangeToFinish();
		}

		public void Home()
		{
            SceneManager.instance.ChangeTo(SceneManager.SceneName.Game, null);
            // B is called by name after 0.4 s and opens the Title panel.
            Invoke("B", 0.4f);
		}

        private void B()
        {
            SceneManager.instance.OpenScene(SceneManager.SceneName.Title);
        }
	}
}
