/*
 * Moves the effect to local z -0.15 and destroys it after one second.
 */
using System;
using UnityEngine;

namespace SixCornersProject
{
	public class Ex3 : MonoBehaviour
	{
		private void OnEnable()
		{
			DateSetting.SetLocalPositionZ(base.transform, -0.15f);
			UnityEngine.Object.Destroy(base.gameObject, 1f);
		}
	}
}
