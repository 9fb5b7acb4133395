/*
 * Prepares the home scene on start by filling the GUI with high score, boosters, gems and rank,
 * applying the saved music and sound settings, and scheduling a banner. Start then calls
 * StartBtnClick itself, which loads the level loader scene, so this scene hands straight over to
 * gameplay.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using UnityEngine.SceneManagement;

namespace Turkey
{
	/// <summary>
	/// Home scene.
	/// </summary>
	public class HomeScene : MonoBehaviour
	{
		public XPRankCircle rankCircle;

		void Start()
		{
			GUIManager.SingleInstance.WriteHighScoreToGamePlayGUI(GameData.SingleInstance.CurrentUserPref.UserHighScore);

			GUIManager.SingleInstance.WriteBoostersGemsToGUI();

			int xp = RankUtility.Instance.getCurrentXP();
			int rankNo = RankUtility.Instance.getCurrentRank();
			rankCircle.Initiate(xp, GameData.SingleInstance.CurrentUserPref.CurrentXP, rankNo, 0, false);


			if (GameData.SingleInstance.CurrentUserPref.MusicOn == true)
			{
				SoundManager.PlayBGMusic();
			}
			else
			{
				// Music is stopped only if it is already playing.
				if (SoundManager.isBGMusicPlaying())
					SoundManager.StopBGMusic();
			}
			SoundManager.Instance.offTheSFX = !(GameData.SingleInstance.CurrentUserPref.SoundFXOn);
			SoundManager.SetDisableSFX(SoundManager.Instance.offTheSFX);

			StartCoroutine(WaitForBanner());

			StartBtnClick();
		}

		IEnumerator WaitForBanner() {
			yield return new WaitForSeconds(1);
			TJSDKBridge.ShowBanner();
		}

		public void StartBtnClick()
		{
			SingletonManager.Instance.CanvasManager.OnLevelStartClicked_StartGamePlay();
			// Time.timeScale persists across scene loads, so it is reset to 1 before the level
			// loader runs.
			Time.timeScale = 1;
			AnimTimingManager.SingleInstance.RemoveBoosterAnimation(AnimTypeEnum.WaitType);
			GameData.SingleInstance.CurrentSceneCommand = new SceneCommand(SceneCommandEnum.LoadGameSingle);
			TJSDKBridge.Event("start_click", null, null);
			SceneManager.LoadScene("TurkeyLevelLoader");
		}

		public void SettingClick()
		{
			UILoader.Instance.PushDialog(UIPrefabs.panelSetting);
		}
		void Update() {
			// Escape also reports the Android back button.
			if(Input.GetKeyDown(KeyCode.Escape)) {
				TJApp.Quit();
			}
		}
	}
}
