/*
 * Toggles SoundManager.SoundState. The button shows its normal sprite while sound is on and a
 * loaded override sprite while it is off, refreshed on start and after every click.
 */
using VELMENEX.DevKit;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace BubbleGo {
  public class SoundButton : EXMonoBehaviour {
    public Image buttonImage;

    public override void EXStart () {
      base.EXStart();
      Refresh();
    }

    public void OnClick () {
      SoundManager.SoundState = !SoundManager.SoundState;
      Refresh();
      TGAnalyzeEventHelp.AnalyzeEvent("music");
    }

    void Refresh () {
      if (SoundManager.SoundState) {
        // A null overrideSprite makes the Image show its own sprite again.
        buttonImage.overrideSprite = null;
      } else {
        buttonImage.overrideSprite = SpriteManager.Load("hlddd/功能_0002_图层-66-拷贝.png");
      }
    }
  }
}
