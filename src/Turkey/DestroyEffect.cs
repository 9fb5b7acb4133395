/*
 * Adds up frame time and destroys its own object once destroyTime seconds have passed.
 */
using UnityEngine;

namespace Turkey {
	public class DestroyEffect : MonoBehaviour {
		public float destroyTime = 1f;
		private float countTime;

		void Start() {
		}

		void Update() {
			countTime += Time.deltaTime;
			if (countTime >= destroyTime) {
				Destroy(gameObject);
			}
		}
	}
}
