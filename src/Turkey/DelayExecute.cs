/*
 * Runs a callback after a delay. It schedules the destruction of a new empty object whose
 * component calls the callback from OnDestroy.
 */
using System;
using UnityEngine;

// Usage: 
// DelayExecute.ExecuteAfter(() => Debug.Log("invokes after 5 seconds"), 5f);

namespace Turkey {
internal class DelayExecute {
	public static void ExecuteAfter(Action callback, float seconds) {
		GameObject go    = new GameObject();
		DelayHack  hack  = go.AddComponent<DelayHack>();
		hack.callback    = callback;
		UnityEngine.Object.Destroy(go, seconds);
	}

	private class DelayHack : MonoBehaviour {
		public Action callback;
		private void OnDestroy() {
			callback();
		}
	}
}
}
