/*
 * Shop screen view. On start it fades in a dimmed background, sets GameData.EnterShopFlag,
 * refreshes the menu tip, and shows the daily gift tip only while GameData.NewGoodFlag is false.
 * Close and the ESC handler both remove the current view from ViewRoot.Main.
 */
using System.Collections;
using System.Collections.Generic;
using BubbleGo;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BubbleGo {
public class ShopView : View<ShopView> {

  public Image bgImage;
  public GameObject buttonGO;

  public GameObject dailyGiftTip;

  public override void EXStart () {
    base.EXStart();
    StartCoroutine(MoveIn());
		GameData.EnterShopFlag = true;
		MenuPlate.Instance.RefreshTip();
    Refresh();
  }

  public override void OnCurrentViewESC () {
    ViewRoot.Main.RemoveCurrentView();
  }

  /// <summary>
  /// The background starts fully transparent, waits one frame, then tweens to 75% opaque black over
  /// 0.6 seconds.
  /// </summary>
  IEnumerator MoveIn () {
    bgImage.color = Color.clear;
    yield return 1;
    bgImage.DOColor(new Color(0, 0, 0, 0.75f), 0.6f);
  }

  public void Close () {
    ViewRoot.Main.RemoveCurrentView();
  }

  public override void Refresh () {
    base.Refresh();
    if (GameData.NewGoodFlag)
    {
      dailyGiftTip.SetActive(false);
    }
    else
    {
      dailyGiftTip.SetActive(true);
    }
  }

}
}
