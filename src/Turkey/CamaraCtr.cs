/*
 * Sets the orthographic size from the screen's width-to-height ratio once, on Awake; for example,
 * 9:16 gives 0.5625 × -18.54 + 19.33, about 8.90.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

namespace Turkey
{
	public class CamaraCtr : MonoBehaviour {

		private Camera camera;

		void Awake () {
			
			camera=this.GetComponent<Camera> ();

			camera.orthographicSize = ((float)Screen.width) / ((float)Screen.height) * -18.54f + 19.33f;
	    }
	}
}
