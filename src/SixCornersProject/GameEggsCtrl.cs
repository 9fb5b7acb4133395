/*
 * Counts player actions per skin and calls GameEventManager.TriggerEggs when a threshold is
 * reached; each counter works only under one GameManager.SkinID. Counts live in statics reached
 * through the static instance. A ClearAll event empties SevenList and RubbishNum but leaves
 * RotationNum to its own timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SixCornersProject
{
	public class GameEggsCtrl : MonoBehaviour
	{
		private void Awake()
		{
			GameEggsCtrl.instance = this;
		}
		private void OnEnable()
		{
			GameEventManager.ClearAll += new GameEventManager.GameEvent(this.ClearAll);
		}
		private void OnDisable()
		{
			GameEventManager.ClearAll -= new GameEventManager.GameEvent(this.ClearAll);
		}
		private void ClearAll()
		{
			GameEggsCtrl.SevenList.Clear();
			GameEggsCtrl.RubbishNum = 0;
		}
		/// <summary>
		/// Five calls, each within 0.5 s of the last, fire egg 0. Each call stops the pending reset
		/// and starts a new one, so a gap of more than 0.5 s sets the count back to 0. In battle
		/// with 3 s or less left, the count resets without firing.
		/// </summary>
		public void AddRotationNum()
		{
			if (GameManager.SkinID == 1)
			{
				// Started and stopped by name, because StopCoroutine with a string stops only
				// coroutines started with a string.
				base.StopCoroutine("ReduceRotationNum");
				GameEggsCtrl.RotationNum++;
				if (GameEggsCtrl.RotationNum < 5)
				{
					base.StartCoroutine("ReduceRotationNum");
				}
				else if (GameManager.SceneList.Contains(GameManager.SceneName.Battle) && BattleCtrl.Instance.LeftTime <= 3f)
				{
					GameEggsCtrl.RotationNum = 0;
				}
				else
				{
					GameEggsCtrl.RotationNum = 0;
					GameEventManager.TriggerEggs(0);
				}
			}
		}
		private IEnumerator ReduceRotationNum()
		{
			yield return new WaitForSeconds(0.5f);
			GameEggsCtrl.RotationNum = 0;
			yield break;
		}
		public void AddRubbishNum()
		{
			if (GameManager.SkinID == 2)
			{
				GameEggsCtrl.RubbishNum++;
				if (GameManager.SceneList.Contains(GameManager.SceneName.Classic))
				{
					// Exact equality makes it fire once per count until ClearAll resets it: on the
					// fifth call in Classic, the tenth in Battle.
					if (GameEggsCtrl.RubbishNum == 5)
					{
						GameEventManager.TriggerEggs(3);
					}
				}
				else if (GameManager.SceneList.Contains(GameManager.SceneName.Battle) && GameEggsCtrl.RubbishNum == 10)
				{
					GameEventManager.TriggerEggs(3);
				}
			}
		}
		public void Compose(int Num, int count)
		{
			if (GameManager.SkinID == 4 && Num == 7 && count >= 5)
			{
				GameEventManager.TriggerEggs(1);
			}
		}
		public void AddSevenList(SixMap.Map m)
		{
			if (GameManager.SkinID == 3)
			{
				GameEggsCtrl.SevenList.Add(m);
				// Add does not check for duplicates, and every add while the count is 10 or more
				// fires egg 2 again.
				if (GameEggsCtrl.SevenList.Count >= 10)
				{
					GameEventManager.TriggerEggs(2);
				}
			}
		}
		public void RemoveSevenList(SixMap.Map m)
		{
			if (GameManager.SkinID == 3 && GameEggsCtrl.SevenList.Contains(m))
			{
				GameEggsCtrl.SevenList.Remove(m);
			}
		}
		public static GameEggsCtrl instance;
		public static List<SixMap.Map> SevenList = new List<SixMap.Map>();
		public static int RotationNum = 0;
		public static int RubbishNum = 0;
	}
}
