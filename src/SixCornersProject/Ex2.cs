/*
 * Sets local z to -0.15, turns the effect -90 degrees about x, and destroys it after 0.8 s.
 */
using System;
using UnityEngine;

namespace SixCornersProject
{
	public class Ex2 : MonoBehaviour
	{
		private void OnEnable()
		{
			DateSetting.SetLocalPositionZ(base.transform, -0.15f);
			base.transform.localRotation = new Quaternion(-0.707f, 0f, 0f, 0.707f);
			UnityEngine.Object.Destroy(base.gameObject, 0.8f);
		}
	}
}
