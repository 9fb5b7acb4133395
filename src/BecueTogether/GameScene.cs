/*
 * Runs the in-game HUD: level dots, a row of remaining-knife icons on normal stages and a progress
 * bar on boss stages. Awake sets a static instance so other panels can reach its canvas group.
 * CheckKnifeUI reads GameCtrl.KnifeCount and its flags on each call. Before play starts on a boss
 * stage, it records the starting knife count, and later calls divide by it to get boss progress.
 * OpenScene leaves alpha at 0 instead of fading, so the caller fades the panel in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BecueTogether
{
    public class GameScene : SceneCtrl
	{
		public static GameScene instance;
		public Image[] LvPointsArray;
		public Transform UIKnifeGroup;
		public GameObject BossProgress;
		public Image BossProgressImg;
		private List<Image> UIKnifeList = new List<Image>();
		private Image UIKnifeImg;
		private int LSKnifeCount;
		public Transform Coffee;

        public override void OpenScene()
        {
            CG.DOKill();
            CG.alpha = 0;
            this.gameObject.SetActive(true);
        }

        public override void CloseScene()
        {
            this.gameObject.SetActive(false);
        }

        private void Awake()
		{
			instance = this;
			// GetComponentsInChildren puts the group's own Transform at index 0, so index 1 is its
			// first child; that icon is the template cloned for extra knives.
			UIKnifeImg = UIKnifeGroup.GetComponentsInChildren<Transform>()[1].GetComponent<Image>();
			UIKnifeList.Add(UIKnifeImg);
		}

		public void CheckLvPoints()
		{
			// Five dots are coloured: those below GameManager.CurrentLv in orange, the rest in
			// blue; with CurrentLv 2, dots 0 and 1 are orange.
			for(int i = 0; i < 5; i++)
			{
				if (i < GameManager.CurrentLv)
				{
					LvPointsArray[i].color = new Color32(252, 172, 0, 255);
				}
				else
				{
					LvPointsArray[i].color = new Color32(122, 181, 221, 255);
				}
			}
		}

		public void CheckKnifeUI()
		{
			UIKnifeGroup.gameObject.SetActive(!GameCtrl.Bo_Boss);
			BossProgress.SetActive(GameCtrl.Bo_Boss);
			if (GameCtrl.Bo_Boss)
			{
				if (!GameCtrl.Bo_GameStart)
				{
					if (GameManager.CurrentStage == 7 || GameManager.CurrentStage == 8)
					{
						Coffee.localScale = Vector3.one;
						Coffee.gameObject.SetActive(true);
					}
					else
					{
						Coffee.gameObject.SetActive(false);
					}
					BossProgressImg.fillAmount = 0;
					// Stores the boss stage's starting knife count as the divisor for later calls.
					LSKnifeCount = GameCtrl.KnifeCount;
					return;
				}
				else if (GameManager.CurrentStage == 7 || GameManager.CurrentStage == 8)
				{
					if ((float)GameCtrl.KnifeCount/LSKnifeCount != 0)
					{
						// The coffee shrinks with the knives left: with 10 at the start and 5 left
						// the ratio is 0.5, and the scale is Lerp(0.42, 1, 0.5) = 0.71; at zero
						// knives it is hidden by scale 0.
						Coffee.localScale = Vector3.one * Mathf.Lerp(0.42f, 1, (float)GameCtrl.KnifeCount/LSKnifeCount);
					}
					else
					{
						Coffee.localScale = Vector3.zero;
					}
				}
				// The same ratio inverted, so 5 of 10 knives left gives a fill of 0.5.
				BossProgressImg.fillAmount = 1 - (float)GameCtrl.KnifeCount/LSKnifeCount;
			}
			else
			{
				// Icons are only ever added, so the list grows to the largest count seen, and the
				// surplus is hidden below.
				while(UIKnifeList.Count < GameCtrl.KnifeCount)
				{
					Image S = Instantiate(UIKnifeImg, Vector3.zero, Quaternion.identity, UIKnifeGroup);
					UIKnifeList.Add(S);
				}
				if (GameCtrl.Bo_GameStart)
				{
					for(int i = 0; i < UIKnifeList.Count; i++)
					{
						UIKnifeList[i].gameObject.SetActive(i < GameCtrl.KnifeCount);
					}
					return;
				}
				// Before play starts the icons are also reset to white.
				for(int i = 0; i < UIKnifeList.Count; i++)
				{
					UIKnifeList[i].color = Color.white;
					UIKnifeList[i].gameObject.SetActive(i < GameCtrl.KnifeCount);
				}
			}
		}
	}
}
