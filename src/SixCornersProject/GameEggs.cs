/*
 * Plays one hidden effect, chosen by ID, when GameEventManager.Eggs fires with that ID, and
 * listens only while enabled. ID 0 spins the object two turns with a bounce and clears
 * UIEvents.bo_Set for the spin; IDs 1 to 3 play the attached ParticleSystem.
 */
using System;
using UnityEngine;

namespace SixCornersProject
{
	public class GameEggs : MonoBehaviour
	{
		private void OnEnable()
		{
			GameEventManager.Eggs += new Action<int>(this.Eggs);
		}
		private void OnDisable()
		{
			// A new delegate for the same method and target compares equal, so this removes the
			// one added in OnEnable.
			GameEventManager.Eggs -= new Action<int>(this.Eggs);
			int id = this.ID;
			if (id == 0)
			{
				// Stops a spin cut short by disabling, and restores the angle and bo_Set that
				// RatationComplete would have restored.
				iTween.Stop(base.gameObject);
				DateSetting.SetEulerAnglesZ(base.transform, 0f);
				UIEvents.bo_Set = true;
			}
		}
		private void Eggs(int id)
		{
			if (id != this.ID)
			{
				return;
			}
			switch (this.ID)
			{
			case 0:
				// Ignores the trigger while a tween is running, so repeated triggers don't stack
				// spins.
				if (iTween.Count(base.gameObject) == 0)
				{
					UIEvents.bo_Set = false;
					iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
					{
						"from",
						0,
						"to",
						-720,
						"time",
						2.5f,
						"onupdate",
						"RatationSelf",
						"oncomplete",
						"RatationComplete",
						"easetype",
						iTween.EaseType.easeOutBounce
					}));
				}
				break;
			case 1:
				base.GetComponent<ParticleSystem>().Play();
				break;
			case 2:
			{
				ParticleSystem component = base.GetComponent<ParticleSystem>();
				// Unlike IDs 1 and 3, an effect that is already playing is not restarted.
				if (!component.isPlaying)
				{
					component.Play();
				}
				break;
			}
			case 3:
				base.GetComponent<ParticleSystem>().Play();
				break;
			}
		}
		/// <summary>
		/// Called by iTween by name on each update with the current angle, from 0 to -720.
		/// </summary>
		private void RatationSelf(float value)
		{
			DateSetting.SetEulerAnglesZ(base.transform, value);
		}
		private void RatationComplete()
		{
			DateSetting.SetEulerAnglesZ(base.transform, 0f);
			UIEvents.bo_Set = true;
		}
		public int ID;
	}
}
