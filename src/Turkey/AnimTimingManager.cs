/*
 * Keeps one shared list of running animations so other code can ask whether any animation, or one
 * of a given type, is still active. Entries are added by StartAnim or AddBoosterAnimation and
 * removed by StopAnim, RemoveBoosterAnimation or resetAnimList. StopAnim's removal runs in a
 * coroutine on SingletonManager.Instance.Main, because this class is not a MonoBehaviour, so an
 * entry stays in the list until its delay ends.
 */
namespace Turkey {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Anim timing manager.
	/// This class holds all animations lists that really happens at the game board.
	/// This class will be called from the specific animation classes both in
	/// start of the animation and end of the animation.
	/// </summary>
	public sealed class AnimTimingManager {
		/// <summary>
		/// Each entry means an animation is still running; several entries of the same type are
		/// allowed.
		/// </summary>
		private List<AnimType> animTypeList;
	
		private AnimTimingManager () {
			animTypeList = new List<AnimType> ();
		}
	
		private static AnimTimingManager _singleInstance = null;
	
		private static readonly object padlock = new object ();
	
		/// <summary>
		/// The lock makes the lazy creation happen at most once, even if the getter is reached from
		/// several threads.
		/// </summary>
		public static AnimTimingManager SingleInstance {
			get {
				lock (padlock) {
					if (_singleInstance == null) {
						_singleInstance = new AnimTimingManager ();
					}
					return _singleInstance;
				}
			}
		}

		public void StartAnim(AnimType animType) {
			animTypeList.Add(animType);
		}
	
		public void StopAnim(AnimType animType) {
			if (animType.EffectIsActive) {
				GameObject ps = null;
				Vector3 newPosition = new Vector3(animType.MiddlePoint.x, animType.MiddlePoint.y, ps.transform.position.z);
				ps.transform.position = newPosition;
				ParticleSystem.MainModule psmain = ps.GetComponent<ParticleSystem>().main;
				psmain.startColor = (ParticleSystem.MinMaxGradient)GameData.SingleInstance.CurrentLevelBrickFeatureList[animType.animId.ToString()].BrickColor;
				SingletonManager.Instance.Main.StartCoroutine(EffectDelayAndContinueStopRoutine(0.5f, animType));
			}
			else {
				if (animType.effectTypeEnum != EffectTypeEnum.CFXM_ElectricGroundBlowing) {
					// The list entry is removed inside the coroutine after the delay, not during
					// this call.
					SingletonManager.Instance.Main.StartCoroutine(EffectDelayAndContinueStopRoutine(0f, animType));

					if (animType.animTypeEnum == AnimTypeEnum.IdleAnim || animType.animTypeEnum == AnimTypeEnum.WinkAnim) {
						GameObject g = GameObject.Find(animType.idleAnimObjectId);
						// Unparenting first keeps the object alive if the wrapper destroyed below
						// is its parent, because destroying a GameObject also destroys its
						// children.
						if (g != null && g.transform.parent != null) {
							g.transform.parent = null;
							GameObject idleWrapper = GameObject.Find(animType.idleAnimObjectId + "_idleWrapper");
							if (idleWrapper != null) {
								GameObject.DestroyImmediate(idleWrapper);
							} else {
								GameObject winkWrapper = GameObject.Find(animType.idleAnimObjectId + "_winkWrapper");
								if (winkWrapper != null) {
									GameObject.DestroyImmediate(winkWrapper);
								}
							}
						}
					}
				}
			}
		}
	
		/// <summary>
		/// Coroutines that have already started still run afterwards; if their id is no longer in
		/// the list they only log.
		/// </summary>
		public void resetAnimList() {
			animTypeList = new List<AnimType> ();
		}
	
		/// <summary>
		/// True only when no entry of that type is in the list.
		/// </summary>
		public bool IsAnimTypeAllowed(AnimTypeEnum animTypeEnum) {
			return animTypeList.FindIndex (m => m.animTypeEnum == animTypeEnum) == -1;
		}

		public bool AnimationInProgress () {
			return animTypeList.Count != 0;
		}
	
		private IEnumerator EffectDelayAndContinueStopRoutine(float delaySeconds, AnimType animType) {
			yield return new WaitForSeconds (delaySeconds);
			if (animType.animTypeEnum == AnimTypeEnum.DestroyRow) {
				UnityEngine.Object.Destroy (GameObject.Find (animType.animId.ToString ()));
				if (GameData.SingleInstance.CurrentLevelBrickFeatureList.ContainsKey (animType.animId.ToString ())) {
					GameData.SingleInstance.CurrentLevelBrickFeatureList.Remove (animType.animId.ToString ());
				}
			}
			// Removes only the first entry with this id. Booster entries all use id 0, so an id-0
			// lookup can match one of them too.
			int a = animTypeList.FindIndex (m => m.animId == animType.animId);
			if (a != -1) {
				animTypeList.RemoveAt (a);
			} else {
				Debug.Log("StopAnim method could not found id: " + animType.animId + " of type " + animType.animTypeEnum);
			}
		}
	
		#region BoosterAnimation
		public void AddBoosterAnimation(AnimTypeEnum animTypeEnum) {
			animTypeList.Add (new AnimType (0, animTypeEnum));
		}

		public void RemoveBoosterAnimation(AnimTypeEnum animType) {
			// HighlightRow entries are removed only after 0.5 seconds, so that type stays blocked
			// for that time; other types are removed at once.
			if (animType == AnimTypeEnum.HighlightRow) {
				SingletonManager.Instance.Main.StartCoroutine(DelayAndRemoveHighlightAnimation(0.5f));
			} else {
				// RemoveAll drops every entry of that type, including ones added through
				// StartAnim.
				animTypeList.RemoveAll (m => m.animTypeEnum == animType);
			}
		}

		public IEnumerator DelayAndRemoveHighlightAnimation(float seconds) {
			yield return new WaitForSeconds (seconds);
			animTypeList.RemoveAll (m => m.animTypeEnum == AnimTypeEnum.HighlightRow);
		}
		#endregion
	}
}
