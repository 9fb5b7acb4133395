/*
 * Starts an in-app purchase for the one product selected by purchaseType when the item is clicked,
 * and grants that product's props when the result comes back. OnClick maps the type to a price
 * string and a display name, builds a TJIap.Param, and registers a grant callback and a no-grant
 * callback on its cbi. It then calls TJIap.Purchase. ProtectImage.Add runs before the purchase and
 * ProtectImage.Sub runs in each callback, so the two stay paired whatever the outcome.
 */
using VELMENEX.DevKit;
using UnityEngine;

namespace BubbleGo {
  public class ShopProductItem : EXMonoBehaviour {

    public TJIAP.PurchaseType purchaseType;
    public void OnClick() {
      ProtectImage.Add();
      // A type with no branch below leaves _srt empty, and float.Parse of an empty string throws.
      // Every purchasable type therefore needs its own branch here.
      string _srt = "";
      string _name = "";
      // The branches are separate ifs, but purchaseType can match only one of them, so only one
      // pair of assignments runs. The price is kept as a string and parsed into product.price, so
      // "25" becomes 25f.
      if (this.purchaseType == TJIAP.PurchaseType.豪华礼包) {
        _srt = "25";
        _name = "豪华礼包";
      }
      if (this.purchaseType == TJIAP.PurchaseType.超级礼包) {
        _srt = "12";
        _name = "超级礼包";
      }
      if (this.purchaseType == TJIAP.PurchaseType.泡泡礼包) {
        _srt = "8";
        _name = "泡泡礼包";
      }
      if (this.purchaseType == TJIAP.PurchaseType.每日礼包) {
        _srt = "3";
        _name = "每日礼包";
      }
      if (this.purchaseType == TJIAP.PurchaseType._5个震荡消除) {
        _srt = "3";
        _name = "_5个震荡消除";
      }
      if (this.purchaseType == TJIAP.PurchaseType._5个更换弹夹) {
        _srt = "3";
        _name = "_5个更换弹夹";
      }
      if (this.purchaseType == TJIAP.PurchaseType._5个炸弹消除) {
        _srt = "3";
        _name = "_5个炸弹消除";
      }
      if (this.purchaseType == TJIAP.PurchaseType._5个引导线) {
        _srt = "3";
        _name = "_5个引导线";
      }
      if (this.purchaseType == TJIAP.PurchaseType._5个超级旋风) {
        _srt = "3";
        _name = "_5个超级旋风";
      }
      // The display name is used as the description too.
      TJIap.Param param = new TJIap.Param () {
        product = {
          price = float.Parse(_srt),
          name = _name,
          description = _name
        }
      };
      // Every successful purchase sets GameData.NoAds and clears TJAds.freeAd before any props are
      // added, including the single-item products.
      param.cbi.Add (VELMENEX.DevKit.EventType.发放奖励, () => {
        GameData.NoAds = true;
        TJAds.freeAd = false;
        ProtectImage.Sub ();
        Debug.Log ("购买类型:" + purchaseType);
        // 豪华礼包 adds 25 of each of four prop types, 超级礼包 adds 10, 泡泡礼包 adds 5 and 每日礼包 adds 2. Each
        // _5个 product adds 5 of a single type.
        if (this.purchaseType == TJIAP.PurchaseType.豪华礼包) {
          Prop.ChangeCount (PropType.刷新顺序, 25);
          Prop.ChangeCount (PropType.震荡消除, 25);
          Prop.ChangeCount (PropType.炸弹消除, 25);
          Prop.ChangeCount (PropType.Laser, 25);
          LORMEMEX.Event ("Deluxe_Pack");
          Debug.Log ("豪华礼包购买成功");
          TJAPP.ShowMessage ("豪华礼包购买成功");
          TGAnalyzeEventHelp.AnalyzeEvent ("LB_hh");
        }
        if (this.purchaseType == TJIAP.PurchaseType.超级礼包) {
          Prop.ChangeCount (PropType.刷新顺序, 10);
          Prop.ChangeCount (PropType.震荡消除, 10);
          Prop.ChangeCount (PropType.炸弹消除, 10);
          Prop.ChangeCount (PropType.Laser, 10);
          TJAPP.ShowMessage ("超级礼包购买成功");
          TGAnalyzeEventHelp.AnalyzeEvent ("LB_cj");
        }

        if (this.purchaseType == TJIAP.PurchaseType.泡泡礼包) {
          Prop.ChangeCount (PropType.刷新顺序, 5);
          Prop.ChangeCount (PropType.震荡消除, 5);
          Prop.ChangeCount (PropType.炸弹消除, 5);
          Prop.ChangeCount (PropType.Laser, 5);
          LORMEMEX.Event ("Bubble_Pack");
          TJAPP.ShowMessage ("泡泡礼包购买成功");
          TGAnalyzeEventHelp.AnalyzeEvent ("LB_pp");
        }

        if (this.purchaseType == TJIAP.PurchaseType.每日礼包) {
          Prop.ChangeCount (PropType.刷新顺序, 2);
          Prop.ChangeCount (PropType.震荡消除, 2);
          Prop.ChangeCount (PropType.炸弹消除, 2);
          Prop.ChangeCount (PropType.Laser, 2);

          // Setting NewGoodFlag makes ShopView.Refresh hide the daily gift tip, and the menu tip
          // is refreshed at once.
          GameData.NewGoodFlag = true;
          MenuPlate.Instance.RefreshTip ();
          TJAPP.ShowMessage ("每日礼包购买成功");
          TGAnalyzeEventHelp.AnalyzeEvent ("LB_mr");
        }
        if (this.purchaseType == TJIAP.PurchaseType._5个震荡消除) {

          Prop.ChangeCount (PropType.震荡消除, 5);
          TJAPP.ShowMessage ("5个震荡消除购买成功");
          TGAnalyzeEventHelp.AnalyzeEvent ("ZDXC");
        }
        // This product adds to PropType.刷新顺序. There is no prop type of its own name.
        if (this.purchaseType == TJIAP.PurchaseType._5个更换弹夹) {
          Prop.ChangeCount (PropType.刷新顺序, 5);
          TJAPP.ShowMessage ("5个更换弹夹购买成功");
          TGAnalyzeEventHelp.AnalyzeEvent ("GHDJ");
        }
        if (this.purchaseType == TJIAP.PurchaseType._5个炸弹消除) {
          Prop.ChangeCount (PropType.炸弹消除, 5);
          TJAPP.ShowMessage ("5个炸弹消除购买成功");
          TGAnalyzeEventHelp.AnalyzeEvent ("XCZD");
        }
        if (this.purchaseType == TJIAP.PurchaseType._5个引导线) {

          Prop.ChangeCount (PropType.Laser, 5);
          TJAPP.ShowMessage ("5个引导线购买成功");
          TGAnalyzeEventHelp.AnalyzeEvent ("YDX");
        }
        if (this.purchaseType == TJIAP.PurchaseType._5个超级旋风) {
          Prop.ChangeCount (PropType.Spin, 5);
          TJAPP.ShowMessage ("5个超级旋风购买成功");
          TGAnalyzeEventHelp.AnalyzeEvent ("CJXZ");
        }
      });
      // On failure no prop or flag changes. Only the protection counter is released and a message
      // is shown.
      param.cbi.Add (VELMENEX.DevKit.EventType.不发奖励, () => {
        ProtectImage.Sub ();
        TJAPP.ShowMessage ("购买失败");
      });
      TJIap.Purchase (param);
      // Runs right after the purchase is requested, before either callback fires. It takes its
      // price from TJIAP.GetPrice, not from _srt.
      LORMEMEX.T0D (this.purchaseType.ToString (), TJIAP.GetPrice (this.purchaseType));
    }
  }
}
