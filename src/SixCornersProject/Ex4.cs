/*
 * Moves the effect to local z -0.15 and destroys it after half a second.
 */
using System;
using UnityEngine;

namespace SixCornersProject
{
	public class Ex4 : MonoBehaviour
	{
		private void OnEnable()
		{
			DateSetting.SetLocalPositionZ(base.transform, -0.15f);
			UnityEngine.Object.Destroy(base.gameObject, 0.5f);
		}
	}
}
