/*
 * Target that bursts or falls. Explode plays sound 3, adds one gold, detaches the splash so it can
 * fade and be destroyed after 1 s, flings the two halves up and apart, then hides the tomato. Drop
 * instead detaches the tomato, throws it with a new Rigidbody2D and destroys it after 1.5 s.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace BecueTogether
{
    public class Tomato : MonoBehaviour
	{
		public SpriteRenderer SRExplode;
		public Rigidbody2D RbPieces1;
		public Rigidbody2D RbPieces2;

		public void Explode()
		{
			AudioManager.PlaySound(3);
			GameManager.Gold += 1;
			// Detached first so the splash is not hidden along with the tomato below.
			SRExplode.transform.parent = null;
			SRExplode.gameObject.SetActive(true);
			SRExplode.DOFade(0, 0.1f);
			// The halves fly left and right with opposite spins, each 10 to 15 units per second
			// upward.
			RbPieces1.velocity = new Vector2(UnityEngine.Random.Range(-3f, -1f), UnityEngine.Random.Range(10f, 15f));
			RbPieces1.angularVelocity = 720;
			RbPieces2.velocity = new Vector2(UnityEngine.Random.Range(1f, 3f), UnityEngine.Random.Range(10f, 15f));
			RbPieces2.angularVelocity = -720;
			GameManager.GMDestory(SRExplode.gameObject, 1);
			this.gameObject.SetActive(false);
		}

		public void Drop()
		{
			// Unparented so it stops following its former parent while it falls.
			transform.parent = null;
			Rigidbody2D R = gameObject.AddComponent<Rigidbody2D>();
			R.gravityScale = 5;
			R.velocity = new Vector2(UnityEngine.Random.Range(-4f, 4f), UnityEngine.Random.Range(10f, 15f));
			R.angularVelocity = 720;
			Destroy(gameObject, 1.5f);
		}
	}
}
