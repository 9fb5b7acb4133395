using UnityEngine;

namespace Turkey {
	/// <summary>
	/// Anim timing manager proxy.
	/// This class unlike the AnimTimingManager can extend Unity Monobehavior.
	/// This provides several unity methods to customize object attributes like clone or destroy.
	/// Extends Monobehavior defeats the singleton pattern usage.
	/// For that reason it uses/calls methods of animTimingManager.
	/// AnimTimingManager hold list of game items those are animated.
	/// </summary>
	public class AnimTimingManagerProxy : MonoBehaviour {
		/// <summary>
		/// Set in Start, so StartAnim or StopAnim called before this component's Start runs would
		/// find it null.
		/// </summary>
		private AnimTimingManager animTimingManager;

		private void Start () {
			animTimingManager = AnimTimingManager.SingleInstance;
		}
	
		private void Update () {
		}
	
		public void StartAnim(AnimType animType) {
			animTimingManager.StartAnim (animType);
		}
	
		public void StopAnim(AnimType animType) {
			animTimingManager.StopAnim (animType);
		}
	
		/// <summary>
		/// GameObject.Find returns one active object with this name, and a missing one is ignored.
		/// Destroy takes effect at the end of the frame.
		/// </summary>
		public void DestroyGameObjectByName(string name) {
			Debug.Log ("DestroyGameObjectByName Destroying.. : " + name);
			GameObject go = GameObject.Find (name);
			if (go != null) {
				Destroy (go);
			}
		}
	
		public void DestroyGameObject(GameObject go) {
			if (go != null) {
				Destroy (go);
			}
		}
	}
}
