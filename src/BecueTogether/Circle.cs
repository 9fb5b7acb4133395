/*
 * Drives the spinning target: it picks the stage or boss art, plays a bounce and a shader pulse on
 * each hit, and answers placement questions. To do that it compares each stuck knife's or tomato's
 * local z angle with the circle's negated rotation. KnifeList and TomatoList are the shared state
 * that every check and the level-end burst walk through.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace BecueTogether
{
	public class Circle : MonoBehaviour
	{
		/// <summary>
		/// Boss stages alternate animation variants by the parity of CurrentStage - 1, so stage 1
		/// plays "Blink" and "Eat" while stage 2 plays "Blink2" and "Eat2". Eat starts at
		/// normalized time 0.18.
		/// </summary>
		public  void SetSprite()
		{
			if (GameCtrl.Bo_Boss)
			{
				this.EyesObj.SetActive(true);
				this.EyesObj.GetComponent<Animator>().Play(((GameManager.CurrentStage - 1) % 2 == 0) ? "Blink" : "Blink2");

				Animator component = this.CircleImg.GetComponent<Animator>();
				component.enabled = true;
				component.Play(((GameManager.CurrentStage - 1) % 2 == 0) ? "Eat" : "Eat2", 0, 0.18f);

				return;
			}
			// The stage index is capped at MaxStage; for stage 3, level 2 this loads
			// "Stage/2-1.png" and "Stage/2-1-0.png".
			int num = Mathf.Min(GameCtrl.MaxStage, GameManager.CurrentStage - 1);
			int num2 = GameManager.CurrentLv - 1;

			this.CircleImg.sprite = SpriteManager.Load(string.Format("Stage/{0}-{1}.png", num, num2));
			this.CircleImg2.sprite = SpriteManager.Load(string.Format("Stage/{0}-{1}-0.png", num, num2));
		}

        public void BeHit()
        {
            if (GameCtrl.Bo_Boss)
                CircleImg.GetComponent<Animator>().Play(((GameManager.CurrentStage - 1) % 2 == 0) ? "Eat" : "Eat2", 0, 0);

            // Snaps 0.12 above the rest height, then slides back linearly over 0.1 seconds.
            DateSetting.SetLocalPositionY(transform, GameCtrl._CircleHeight + 0.12f);
			transform.DOLocalMoveY(GameCtrl._CircleHeight, 0.1f).SetEase(Ease.Linear);

			float value = 0.3f;

			// Tweens the captured local from 0.3 to 0 over 0.2 seconds, writing each step into the
			// material's "_Range".
			DOTween.To(() => value, delegate (float x) { value = x; }, 0f, 0.2f).OnUpdate(delegate
			{
				this.CircleImg.material.SetFloat("_Range", value);
			});
		}

		/// <summary>
		/// Explodes each active tomato whose folded angular distance is strictly below _limt;
		/// inactive ones are ignored.
		/// </summary>
		public void CheckHitTomato(int _limt)
		{
			foreach (Tomato tomato in this.TomatoList)
			{
				if (tomato.gameObject.activeSelf)
				{
					int num8 = (int)tomato.transform.localEulerAngles.z;
					int num9 = (int)(-(int)base.transform.localEulerAngles.z);

					if (num8 < 0)
						num8 += 360;

					if (num9 < 0)
						num9 += 360;

					int num10 = Mathf.Abs(num9 - num8);

					if (num10 > 180)
						num10 = 360 - num10;

					if (num10 < _limt)
						tomato.Explode();
				}
			}
		}

		/// <summary>
		/// Returns false at the first knife closer than _limit degrees; an empty list returns true.
		/// </summary>
		public bool CheckHitPos(int _limit = 8)
		{
			foreach (Knife knife in this.KnifeList)
			{
				int num = (int)knife.transform.localEulerAngles.z;
				int num2 = (int)(-(int)base.transform.localEulerAngles.z);

				if (num < 0)
					num += 360;

				if (num2 < 0)
					num2 += 360;

				// Folding into 0..180 makes wraparound count as near: for a knife at 350 and a
				// circle at 20, num2 is 340 and the distance is 10.
				int num3 = Mathf.Abs(num2 - num);

				if (num3 > 180)
					num3 = 360 - num3;

				if (num3 < _limit)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Needs 17 degrees of clearance from knives and 20 from tomatoes.
		/// </summary>
		public bool CheckTomatoPos()
		{
			if (!CheckHitPos(17))
				return false;

            foreach (Tomato tomato in TomatoList)
			{
				int num = (int)tomato.transform.localEulerAngles.z;
				int num2 = (int)(-(int)base.transform.localEulerAngles.z);

				if (num < 0)
					num += 360;

				if (num2 < 0)
					num2 += 360;

				int num3 = Mathf.Abs(num2 - num);

				if (num3 > 180)
					num3 = 360 - num3;

				if (num3 < 20)
					return false;
			}

			return true;
		}

		public bool CheckBossHit()
		{
            // True only while the rotation is strictly between 155 and 205, within 25 degrees of
            // 180.
            return base.transform.localEulerAngles.z < 205f && base.transform.localEulerAngles.z > 155f;
        }

        public void LvSuccess()
        {
            EyesObj.SetActive(false);
            CircleImg.enabled = false;
            CircleImg2.enabled = false;

            AudioManager.PlaySound(GameCtrl.Bo_Boss ? 2 : 1, false);

            // Every knife is told, but only active tomatoes drop.
            foreach (Knife knife in KnifeList)
                knife.LvSuccess();

            foreach (Tomato tomato in TomatoList)
                if (tomato.gameObject.activeSelf)
                    tomato.Drop();
        }

        public List<Knife> KnifeList = new List<Knife>();

        public List<Tomato> TomatoList = new List<Tomato>();

        public SpriteRenderer CircleImg;

        public SpriteRenderer CircleImg2;

        public GameObject EyesObj;
    }
}
