namespace Turkey{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using System.Linq;
	using UnityEngine.UI;

	/// <summary>
	/// Booster event.
	/// Manages the boosters cleaning, collectors and smasher events.
	/// </summary>
	public class BoosterEvent : MonoBehaviour {
		/// <summary>
		/// The three fields below are the blowing, clean-colour and clean-board boosters, looked up
		/// once in Start. They reference the list's own objects, so their counts stay current.
		/// </summary>
		List<Booster> boosterList;
		Booster booster;
		Booster booster2;
		Booster booster3;
		public Text boosterCount;
		public Text boosterCount2;
		public Text boosterCount3;

		public GameObject CleanColorsPoofEffect;

		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start () {
			boosterList =
				GameData.SingleInstance.CurrentGameBoosters.BoosterList;
			booster = boosterList.Find (
				boosterType => boosterType.BoosterName == BoosterName.BlowingBrick);
			booster2 = boosterList.Find(
				boosterType => boosterType.BoosterName == BoosterName.CleanColor);
			booster3 = boosterList.Find(
				boosterType => boosterType.BoosterName == BoosterName.CleanBoard);
		}
	
		/// <summary>
		/// Update this instance.
		/// Update booster count numbers.
		/// </summary>
		private void Update () {
			// Counts are written only when the channel is not "default".
			if (!TJApp.channel.Equals("default")) {
				boosterCount.text = booster.Count.ToString ();
				boosterCount2.text = booster2.Count.ToString ();
				boosterCount3.text = booster3.Count.ToString ();
			}
		}
	
		/// <summary>
		/// Boards the includes normal brick.
		/// </summary>
		/// <returns><c>true</c>, if includes normal brick was boarded, <c>false</c> otherwise.</returns>
		public bool BoardIncludesNormalBrick(){
			//Get all bricks
			GameObject[] brickList = 
				GameObject.FindGameObjectsWithTag ("Brick");
			//Make it false default
			bool hasNormalBrick = false;
			//go throught all bricks
			foreach(GameObject brick in brickList){
				//if brick is normal brick, break the loop
				if(GameData.SingleInstance.CurrentLevelBrickFeatureList[brick.name].BrickType == BrickTypeEnum.Normal){
					hasNormalBrick = true;
					break;	
				}
			}
			//return result
			return hasNormalBrick;
		}

		/// <summary>
		/// Uses the electric booster.
		/// Electric booster explodes a random brick that is not a blowing brick.
		/// </summary>
		public void UseElectricBooster (bool overrideAnimation = false) {
			// Runs only when the game is idle, unless the caller overrides. An open dialog always
			// blocks it.
			if (SingletonManager.Instance.Main.GameIdle || overrideAnimation) {
				if (UILoader.Instance.HasDialogShowing ()) {
					return;
				}
				Booster userBooster =
					GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find (
					boosterType => boosterType.BoosterName == BoosterName.BlowingBrick);
				// With no stock, the purchase modal opens instead. The count is not decreased
				// here.
				if(userBooster.Count < 1)
				{
					SingletonManager.Instance.CanvasManager.ShowBlowingBoosterModal();
					return;
				}
				TJSDKBridge.Event("prop_use_1");
				AnimElectricBooster animElectricBooster = new AnimElectricBooster ();
				
				GameObject[] eachBrick = 
					GameObject.FindGameObjectsWithTag ("Brick");
				List<GameObject> normalList = new List<GameObject> ();
				GameObject selectedGO = null;
				foreach (GameObject gameObject in eachBrick) {
					var brickFeature = GameData.SingleInstance.CurrentLevelBrickFeatureList [gameObject.name];
					// Bricks without a feature entry are skipped, and blowing bricks are excluded,
					// so any other brick type can be hit.
					if (brickFeature != null) {
						if (brickFeature.BrickType == BrickTypeEnum.Blowing) {
							continue;
						} else {
							normalList.Add (gameObject);
						}
					}
				}
				// With no candidates, the target stays null and the animation is still queued.
				if (normalList.Count > 0) {
					selectedGO = normalList [UnityEngine.Random.Range (0, normalList.Count)];
				}
				animElectricBooster.TargetBrickGameObject = selectedGO;
				AnimManager.SingleInstance.AnimQueue.Enqueue(animElectricBooster);
			}
		}

		/// <summary>
		/// Uses the clean colors.
		/// Clean colors takes dominant color of the board and finds out how many bricks has that color.
		/// Then collectors jumps up one the board from the left side of the board comes up to right, 
		/// eats bricks that has same color to the dominant color and chews.
		/// </summary>
		/// <param name="overrideAnimation">If set to <c>true</c> override animation.</param>
		public void UseCleanColors (bool overrideAnimation = false) {
			
			if (SingletonManager.Instance.Main.GameIdle || overrideAnimation) {
				if (UILoader.Instance.HasDialogShowing ()) {
					return;
				}
				Booster userBooster =
					GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find (
					boosterType => boosterType.BoosterName == BoosterName.CleanColor);
				if(userBooster.Count < 1)
				{
					SingletonManager.Instance.CanvasManager.ShowCleanColorBoosterModal();
					return;
				}
				TJSDKBridge.Event("prop_use_2");
				AnimCleanColors animCleanColors = new AnimCleanColors ();
				GameObject[] brickList = GameObject.FindGameObjectsWithTag("Brick");
				List<GameObject> targetBrickGameObjectList = new List<GameObject>();
	
				// Only Normal bricks of the current dominant colour are collected. An empty list
				// is still queued.
				foreach(GameObject brick in brickList){
					BrickFeature brickFeat = GameData.SingleInstance.CurrentLevelBrickFeatureList[brick.name];
					if(brickFeat.BrickType == BrickTypeEnum.Normal){
						if(brickFeat.BrickColor.Equals(GameData.SingleInstance.CurrentDominantBrickColor)){
							targetBrickGameObjectList.Add(brick);
						}
					}
				}
				animCleanColors.TargetBrickGameObjectList = targetBrickGameObjectList;
				AnimManager.SingleInstance.AnimQueue.Enqueue(animCleanColors);
			}
		}

		/// <summary>
		/// Uses clean the board.
		/// </summary>
		public void UseCleanTheBoard () {
			// This path checks only the running-animation list, not idle state, dialogs or stock.
			if (AnimTimingManager.SingleInstance.AnimationInProgress ()) {
				return;
			}
			Booster userBooster =
					GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find (
					boosterType => boosterType.BoosterName == BoosterName.CleanBoard);
			AnimCleanBoard animCleanBoard = new AnimCleanBoard ();
			AnimManager.SingleInstance.AnimQueue.Enqueue(animCleanBoard);
		}

		/// <summary>
		/// Uses the smash blocks.
		/// Smasher smashes all bricks by single to double hit, example: red is double hit.
		/// Red turns orange and orange is single hit brick so could be hitted once.
		/// If the brick has single point, it will be destroyed.
		/// </summary>
		/// <param name="overrideAnimation">If set to <c>true</c> override animation.</param>
		public void UseSmashBlocks (bool overrideAnimation = false) {
			
			if (!SingletonManager.Instance.Main.GameIdle && !overrideAnimation) {
				Debug.Log ("Animation in progress. Smasher not queued");
				return;
			}
			if (UILoader.Instance.HasDialogShowing ()) {
				return;
			}
			// The smasher draws on the CleanBoard booster stock.
			Booster userBooster =
					GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find (
					boosterType => boosterType.BoosterName == BoosterName.CleanBoard);
			if(userBooster.Count < 1)
			{
				SingletonManager.Instance.CanvasManager.ShowSmasherBoosterModal();
				return;
			}
			TJSDKBridge.Event("prop_use_3");
			AnimSmashBlocks animSmashBlocks = new AnimSmashBlocks ();
			AnimManager.SingleInstance.AnimQueue.Enqueue(animSmashBlocks);
		}

		/// <summary>
		/// Rotates the squirrel.
		/// Little animal collectors blocks that has only same color to the dominant one.
		/// Squirrel moves left and right across the board.
		/// Therefore rotation between two direction and flipping be necessary.
		/// </summary>
		/// <param name="animCleanColorContainer">Anim clean color container.</param>
		public void RotateSquirrel (AnimCleanColorsContainer animCleanColorContainer) {
			Quaternion left = new Quaternion (0, 0, 0, 1);
			Quaternion right = new Quaternion (0, 180F, 0, 0);
			// Faces left when the target lies left of the current local x; otherwise it faces
			// right, including when the positions are equal.
			if (animCleanColorContainer.InstantiatedPrefab.transform.localPosition.x > animCleanColorContainer.TargetPosX) {
				Debug.Log("Rotate Left");
				animCleanColorContainer.InstantiatedPrefab.transform.localRotation = left;
			} else {
				Debug.Log("Rotate Right");
				animCleanColorContainer.InstantiatedPrefab.transform.localRotation = right;
			}
		}
	
		/// <summary>
		/// Plaies the jump sound.
		/// </summary>
		public void PlayJumpSound () {
			Debug.Log("PlayJumpSound Called");
			SingletonManager.Instance.SoundTrigger.PlayCollectorJump();
		}
	
		/// <summary>
		/// Plaies the block eat sound.
		/// </summary>
		public void PlayBlockEatSound () {
			SingletonManager.Instance.SoundTrigger.PlayCollectorBlockEat();
		}
	
		/// <summary>
		/// Raises the button btn start blowing click event.
		/// </summary>
		public void BtnStartMenuBlowing_Clicked () {
			// With stock, the start modal is refreshed; with none, the purchase modal opens.
			Booster userBooster =
				GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find (
				boosterType => boosterType.BoosterName == BoosterName.BlowingBrick);
			Debug.Log ("userBooster.Count" + userBooster.Count);
			if (userBooster.Count < 1) {
				SingletonManager.Instance.CanvasManager.ShowBlowingBoosterModal ();
			} else {
				SingletonManager.Instance.CanvasManager.WriteBoostersGemsToStartModal();
			}
		}
	
		/// <summary>
		/// Raises the button btn start clean color click event.
		/// </summary>
		public void BtnStartMenuCleanColor_Clicked () {
			Booster userBooster =
					GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find (
					boosterType => boosterType.BoosterName == BoosterName.CleanColor);
			Debug.Log ("userBooster.Count" + userBooster.Count);
			if (userBooster.Count < 1) {
				SingletonManager.Instance.CanvasManager.ShowCleanColorBoosterModal ();
			} else {
				SingletonManager.Instance.CanvasManager.WriteBoostersGemsToStartModal();
			}
		}
	
		/// <summary>
		/// Raises the button btn start smasher click event.
		/// </summary>
		public void BtnStartMenuSmasher_Clicked () {
			Booster userBooster =
					GameData.SingleInstance.CurrentGameBoosters.BoosterList.Find (
					boosterType => boosterType.BoosterName == BoosterName.CleanBoard);
			Debug.Log ("userBooster.Count" + userBooster.Count);
			if (userBooster.Count < 1) {
				SingletonManager.Instance.CanvasManager.ShowSmasherBoosterModal ();
			} else {
				SingletonManager.Instance.CanvasManager.WriteBoostersGemsToStartModal();
			}
		}
	
		/// <summary>
		/// Raises the button btn buy gem click event.
		/// </summary>
		public void BtnBuyGem_Clicked () {
			SingletonManager.Instance.CanvasManager.ShowBuyGemModal();
		}
	}
	
}
