/*
 * Refreshes the three in-game booster buttons from GameData's booster list. For each booster it
 * sets the halo fill, the plus-button sprite and the count label, and forwards the count to the
 * game center object. The work is done only on frames where checkInGameBoosterRefreshTime reports
 * triggered. The blowing booster is unlocked here when found locked; the other two show a locked
 * look instead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Turkey {
	/// <summary>
	/// Blowing time counter.
	/// </summary>
	public class BlowingTimeCounter : MonoBehaviour {
		public Image imgBlowingHalo;
		public Image imgCollectorHalo;
		public Image imgSmasherHalo;

		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start () {
			// Start replaces the shared timer and marks it triggered so the first Update refreshes
			// at once.
			GameData.SingleInstance.checkInGameBoosterRefreshTime = new Every(2.0f);
			GameData.SingleInstance.checkInGameBoosterRefreshTime.IsTriggered = true;
		}
	
		/// <summary>
		/// Update this instance.
		/// Check and update counters.
		/// </summary>
		private void Update () {
			if (GameData.SingleInstance.checkInGameBoosterRefreshTime.IsTriggered) {
				// Boosters with any other name are skipped; if a name is absent from the list, its
				// button is left unchanged.
				foreach (Booster b in GameData.SingleInstance.CurrentGameBoosters.BoosterList) {
					if (b.BoosterName == BoosterName.BlowingBrick) {
						if (!b.Unlocked) {
							// After this call the same pass continues with b's count below.
							BoosterManager.SingleInstance.UnlockBooster (BoosterName.BlowingBrick);
						}

						if (b.Count > 0) {
							// fillAmount is 0 while charges remain, and 1 when the booster is
							// empty or locked.
							imgBlowingHalo.GetComponent<Image> ().fillAmount = 0;
							SingletonManager.Instance.CanvasManager.btnBlowingPlus.GetComponent<Image> ().sprite = SingletonManager.Instance.CanvasManager.spriteBoosterFull;
							
							// The press effect and cling sound fire only when the label goes from
							// hidden to shown. That is the first refresh with charges after being
							// empty, not every refresh.
							if (! SingletonManager.Instance.Main.txtBlowingBoosterCount.activeSelf) {
								SingletonManager.Instance.Main.txtBlowingBoosterCount.SetActive(true);
								
								// Passing false places the effect in the label's local space; the
								// other two branches use the overload that keeps world position,
								// but all three then zero localPosition.
								Transform Effect_Press_02 = GameObject.Instantiate(SingletonManager.Instance.Main.prefabEffectUI_Press_02.transform, SingletonManager.Instance.Main.txtBlowingBoosterCount.transform, false) as Transform;
								Effect_Press_02.localPosition = new Vector3(0, 0, 0);
								SingletonManager.Instance.SoundTrigger.PlayRefillBoosterClingEffect();
							}
							// SendMessage calls the named method on the game center object's
							// components with the count; it runs on every refresh with charges,
							// not just on the transition.
							SingletonManager.Instance.GuiEventListener.ScriptGameObjectGameCenter.SendMessage("SetBlowingBoosterCount", b.Count);
						}
						else {
							imgBlowingHalo.GetComponent<Image> ().fillAmount = 1;
							SingletonManager.Instance.CanvasManager.btnBlowingPlus.GetComponent<Image> ().sprite = SingletonManager.Instance.CanvasManager.spriteBoosterPlus;
				
							// Hiding the label here is what lets the next refill replay the effect
							// and sound.
							SingletonManager.Instance.Main.txtBlowingBoosterCount.SetActive(false);
						}
					}
					else if (b.BoosterName == BoosterName.CleanColor) {
						if (!b.Unlocked) {
							// A locked booster shows the skin's disabled icon, the locked plus
							// sprite, a full halo and no count, whatever its Count is.
							SingletonManager.Instance.Main.imgCleanColorIcon.GetComponent<Image> ().sprite = SingletonManager.Instance.SkinManager.GetCurrentSkin().GetBoosterIcon(BoosterName.CleanColor,SkinBoosterIconType.DISABLED);
							SingletonManager.Instance.CanvasManager.btnCleanColorPlus.GetComponent<Image> ().sprite = SingletonManager.Instance.CanvasManager.spriteBoosterLocked;
							imgCollectorHalo.GetComponent<Image> ().fillAmount = 1;
							SingletonManager.Instance.Main.txtCleanColorsBoosterCount.SetActive(false);
						}
						else if (b.Count > 0) {
							imgCollectorHalo.GetComponent<Image> ().fillAmount = 0;
							SingletonManager.Instance.CanvasManager.btnCleanColorPlus.GetComponent<Image> ().sprite = SingletonManager.Instance.CanvasManager.spriteBoosterFull;
							if (! SingletonManager.Instance.Main.txtCleanColorsBoosterCount.activeSelf) {
								SingletonManager.Instance.Main.txtCleanColorsBoosterCount.SetActive(true);
								Transform Effect_Press_02 = GameObject.Instantiate(SingletonManager.Instance.Main.prefabEffectUI_Press_02.transform, SingletonManager.Instance.Main.txtCleanColorsBoosterCount.transform) as Transform;
								Effect_Press_02.localPosition = new Vector3(0, 0, 0);
								SingletonManager.Instance.SoundTrigger.PlayRefillBoosterClingEffect();
							}
							SingletonManager.Instance.GuiEventListener.ScriptGameObjectGameCenter.SendMessage("SetCleanColorBoosterCount", b.Count);
						}
						else {
							imgCollectorHalo.GetComponent<Image> ().fillAmount = 1;
							SingletonManager.Instance.CanvasManager.btnCleanColorPlus.GetComponent<Image> ().sprite = SingletonManager.Instance.CanvasManager.spriteBoosterPlus;
							SingletonManager.Instance.Main.txtCleanColorsBoosterCount.SetActive(false);
						}
					}
					else if (b.BoosterName == BoosterName.CleanBoard) {
						if (!b.Unlocked) {
							SingletonManager.Instance.Main.imgSmashBlocksIcon.GetComponent<Image> ().sprite = SingletonManager.Instance.SkinManager.GetCurrentSkin().GetBoosterIcon(BoosterName.CleanBoard,SkinBoosterIconType.DISABLED);
							SingletonManager.Instance.CanvasManager.btnCleanBoardPlus.GetComponent<Image> ().sprite = SingletonManager.Instance.CanvasManager.spriteBoosterLocked;
							imgSmasherHalo.GetComponent<Image> ().fillAmount = 1;
							SingletonManager.Instance.Main.txtSmashBlocksBoosterCount.SetActive(false);
						}
						else if (b.Count > 0) {
							imgSmasherHalo.GetComponent<Image> ().fillAmount = 0;
							SingletonManager.Instance.CanvasManager.btnCleanBoardPlus.GetComponent<Image> ().sprite = SingletonManager.Instance.CanvasManager.spriteBoosterFull;
							// Same hidden-to-shown check as the other two boosters, so the effect
							// and sound play once per refill.
							if (! SingletonManager.Instance.Main.txtSmashBlocksBoosterCount.activeSelf) {
								SingletonManager.Instance.Main.txtSmashBlocksBoosterCount.SetActive(true);
								Transform Effect_Press_02 = GameObject.Instantiate(SingletonManager.Instance.Main.prefabEffectUI_Press_02.transform, SingletonManager.Instance.Main.txtSmashBlocksBoosterCount.transform) as Transform;
								Effect_Press_02.localPosition = new Vector3(0, 0, 0);
								SingletonManager.Instance.SoundTrigger.PlayRefillBoosterClingEffect();
							}
							SingletonManager.Instance.GuiEventListener.ScriptGameObjectGameCenter.SendMessage("SetSmashBlocksBoosterCount", b.Count);
						}
						else {
							imgSmasherHalo.GetComponent<Image> ().fillAmount = 1;
							SingletonManager.Instance.CanvasManager.btnCleanBoardPlus.GetComponent<Image> ().sprite = SingletonManager.Instance.CanvasManager.spriteBoosterPlus;
							SingletonManager.Instance.Main.txtSmashBlocksBoosterCount.SetActive(false);
						}
					}
				}
			}
			
		}
	}
}
