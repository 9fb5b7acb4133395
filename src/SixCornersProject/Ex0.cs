/*
 * Plays a three-part burst, then removes itself. Each part in Ex grows to 1.5 scale over 0.1 s,
 * started 0.04 s apart. All three hold for 0.25 s, then shrink to zero together over 0.15 s, and
 * the object is destroyed about 0.48 s after enabling. Ex needs at least three entries.
 */
using System;
using System.Collections;
using UnityEngine;

namespace SixCornersProject
{
	public class Ex0 : MonoBehaviour
	{
		private void OnEnable()
		{
			base.StartCoroutine(this.Explode());
		}
		private IEnumerator Explode()
		{
			// Same local z offset the other effect scripts apply on enable.
			DateSetting.SetLocalPositionZ(this.transform, -0.15f);
			iTween.ScaleTo(this.Ex[0], iTween.Hash(new object[]
			{
				"scale",
				new Vector3(1.5f, 1.5f, 1.5f),
				"time",
				0.1f,
				"easetype",
				iTween.EaseType.easeOutQuad
			}));
			yield return new WaitForSeconds(0.04f);
			iTween.ScaleTo(this.Ex[1], iTween.Hash(new object[]
			{
				"scale",
				new Vector3(1.5f, 1.5f, 1.5f),
				"time",
				0.1f,
				"easetype",
				iTween.EaseType.easeOutQuad
			}));
			yield return new WaitForSeconds(0.04f);
			iTween.ScaleTo(this.Ex[2], iTween.Hash(new object[]
			{
				"scale",
				new Vector3(1.5f, 1.5f, 1.5f),
				"time",
				0.1f,
				"easetype",
				iTween.EaseType.easeOutQuad
			}));
			yield return new WaitForSeconds(0.25f);
			iTween.ScaleTo(this.Ex[0], iTween.Hash(new object[]
			{
				"scale",
				Vector3.zero,
				"time",
				0.15f,
				"easetype",
				iTween.EaseType.easeOutQuad
			}));
			iTween.ScaleTo(this.Ex[1], iTween.Hash(new object[]
			{
				"scale",
				Vector3.zero,
				"time",
				0.15f,
				"easetype",
				iTween.EaseType.easeOutQuad
			}));
			iTween.ScaleTo(this.Ex[2], iTween.Hash(new object[]
			{
				"scale",
				Vector3.zero,
				"time",
				0.15f,
				"easetype",
				iTween.EaseType.easeOutQuad
			}));
			// Waits for the shrink to finish so the parts are gone before the object is destroyed.
			yield return new WaitForSeconds(0.15f);
			UnityEngine.Object.Destroy(base.gameObject);
			yield break;
		}
		public GameObject[] Ex;
	}
}
