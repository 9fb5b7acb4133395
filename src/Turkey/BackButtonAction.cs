/*
 * Provides a single back-key handler object that runs an override action if one is set, and
 * otherwise a scene default action.
 */
namespace Turkey {
	using System;
	using UnityEngine;

	/// <summary>
	/// Back button action.
	/// Manages user can interact with phone back button.
	/// </summary>
	public class BackButtonAction : MonoBehaviour {
		private static BackButtonAction _singleInstance = null;

		private static readonly object padlock = new object ();

		public static BackButtonAction SingleInstance {
			get {
				lock (padlock) {
					if (_singleInstance == null) {
						// The instance is created by adding the component to a new GameObject,
						// since Unity components are made through AddComponent rather than the
						// constructor.
						GameObject js = new GameObject ("BackButtonAction");
						_singleInstance = js.AddComponent<BackButtonAction> ();
					}
					return _singleInstance;
				}
			}
		}

		private System.Action SceneDefaultAction;
	
		private System.Action ActionToPerform;
	
		private BackButtonAction () {
		}

		private DateTime lastBackButtonClick = DateTime.MinValue;

		private void Update () {
			if (Input.GetKey (KeyCode.Escape)) {
				// Input.GetKey is true on every frame while Escape is held, so this 500 ms gate
				// limits a held key to one action per half second. The timestamp is updated only
				// when an action actually runs.
				if (DateTime.Now > lastBackButtonClick.AddMilliseconds(500)) {
					if (ActionToPerform != null) {
						ActionToPerform ();
						lastBackButtonClick = DateTime.Now;
					} else if (SceneDefaultAction != null) {
						SceneDefaultAction ();
						lastBackButtonClick = DateTime.Now;
					}
				}
			}
		}
	
		public void SetDefaultAction (System.Action act) {
			SceneDefaultAction = act;
		}
	
		public void SetOverrideAction (System.Action act) {
			Debug.Log ("New override action added");
			ActionToPerform = act;
		}
	
		public void DeleteOverrideAction () {
			Debug.Log ("DeleteOverrideAction");
			ActionToPerform = null;
		}
	}
}
