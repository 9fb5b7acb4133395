/*
 * Title panel: while shown it bobs the knife between heights -3.7 and -3.4 without end, and its
 * buttons either start play or open the Setting or KnifeShop panel.
 */
using System.Collections;
using UnityEngine;
using BecueTogether;
using DG.Tweening;

namespace BecueTogether
{
    public class TitleScene : SceneCtrl
	{
		public Transform KnifeTran;
		private void OnEnable()
		{
			KnifeTran.DOKill();
			KnifeTran.DOMove(new Vector3(0, -3.4f, 0), 1.5f).ChangeStartValue(new Vector3(0, -3.7f, 0)).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
		}

		private IEnumerator Start()
		{
			yield return new WaitForSecondsRealtime(0.1f);
		}

		public void ChangeToGame()
		{
            SceneManager.instance.CloseScene(SceneManager.SceneName.Title);
            // The game canvas is faded in here because GameScene.OpenScene leaves it at alpha 0.
            GameScene.instance.CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
			GameCtrl.instance.Shoot();
		}

		public void OpenSetting()
		{
            SceneManager.instance.OpenScene(SceneManager.SceneName.Setting);
		}

		public void OpenKnifeShop()
		{
            SceneManager.instance.OpenScene(SceneManager.SceneName.KnifeShop);
		}
	}
}
