/*
 * Settings panel with two toggles: screen shake, kept as a persistent int that defaults to on, and
 * sound, which switches sound and music together. Each toggle flips its value and redraws: both
 * on/off objects are hidden, then the one that matches is shown, and the icon gets SpOff when the
 * setting is off.
 */
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

namespace BecueTogether
{
    public class SettingScene : SceneCtrl
	{
		public Sprite SpOff;
		public Image ScreenShakeImg;
		public Image SoundImg;
		// 0为On按键，1为Off按键
		public GameObject[] ScreenShakeObj;
		public GameObject[] SoundObj;

		public static bool Bo_ScreenShake
		{
			get
			{
                // A missing key reads as 1, so shake is on until it is first turned off.
                return BelviniaBecueTogetherHelp.GetInt("ScreenShake", 1) == 1;
			}
			set
			{
                BelviniaBecueTogetherHelp.SetInt("ScreenShake", value ? 1 : 0);
			}
		}
		public static bool Bo_Sound
		{
			get
			{
				return AudioManager.SoundSwitch;
			}
			set
			{
                // One switch sets both sound and music; the getter reads only SoundSwitch.
                AudioManager.SoundSwitch = value;
				AudioManager.MusicSwitch = value;
			}
		}

		private void OnEnable()
		{
			CheckBtn();
		}

		private void CheckBtn()
		{
			ScreenShakeObj[0].SetActive(false);
			ScreenShakeObj[1].SetActive(false);
			SoundObj[0].SetActive(false);
			SoundObj[1].SetActive(false);
			// A null overrideSprite shows the image's own sprite again.
			ScreenShakeImg.overrideSprite = Bo_ScreenShake ? null : SpOff;
			SoundImg.overrideSprite = Bo_Sound ? null : SpOff;
			(Bo_ScreenShake ? ScreenShakeObj[0] : ScreenShakeObj[1]).SetActive(true);
			(Bo_Sound ? SoundObj[0] : SoundObj[1]).SetActive(true);
			
		}

		public void ScreenShakeSwitch()
		{
			Bo_ScreenShake = !Bo_ScreenShake;
			CheckBtn();
		}

		public void SoundSwitch()
		{
			Bo_Sound = !Bo_Sound;
			CheckBtn();
		}

		public void Close()
		{
            SceneManager.instance.CloseScene(SceneManager.SceneName.Setting);
		}
	}
}
