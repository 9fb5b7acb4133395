/*
 * A UI button for one prop type that shows the stored count and spends a prop when clicked. Every
 * live button registers in a static list between EXAwake and EXOnDestroy, so Prop.ChangeCount can
 * refresh them all through RefreshAll. A click triggers the ad laser mode, shows an unlock prompt,
 * uses a prop through GameControl, or opens the shop when the count is zero and payment is
 * allowed. Except for ADLaser, every click ends by refreshing this button and InfoBar.
 */
using BubbleGo;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BubbleGo
{
    public class PropButton : EXMonoBehaviour
    {
        /// <summary>
        /// Holds every button between its EXAwake and EXOnDestroy, so RefreshAll never reaches a
        /// destroyed button.
        /// </summary>
        private static List<PropButton> PropButtons = new List<PropButton>();

        /// <summary>
        /// Set in EXStart by the Spin or Laser button; with several such buttons, the last one
        /// started wins.
        /// </summary>
        public static PropButton SpinInstance;
        public static PropButton LaserInstance;

        public PropType propType;

        public Text numText;
        public Image propImage;

        public GameObject addNumGO;
        public GameObject showNumGO;

        public int propCount
        {
            get
            {
                return Prop.GetCount(propType);
            }
            set
            {
                // Assigning an absolute value turns it into a delta, so propCount-- becomes
                // ChangeCount(type, -1), which also passes the use on and refreshes all buttons.
                Prop.ChangeCount(propType, value - propCount);
            }
        }

        public Sprite NormalIconSprite
        {
            get
            {
                return SpriteManager.Load(Prop.NormalIconPath(propType));
            }
        }

        public Sprite GrayIconSprite
        {
            get
            {
                return SpriteManager.Load(Prop.GrayIconPath(propType));
            }
        }

        public bool isLocked
        {
            get
            {
                return Prop.IsLocked(propType);
            }
        }

        public override void EXOnDestroy()
        {
            base.EXOnDestroy();
            PropButtons.Remove(this);
        }

        public override void EXAwake()
        {
            base.EXAwake();
            PropButtons.Add(this);
        }

        public override void EXStart()
        {
            base.EXStart();

            switch (this.propType)
            {
                case PropType.Spin:
                    SpinInstance = this;
                    break;

                case PropType.Laser:
                    LaserInstance = this;
                    break;
            }

            Refresh();
        }

        private void Refresh()
        {
            // ADLaser shows its icon with neither showNumGO nor addNumGO. Other types show the
            // count: the normal icon and showNumGO while the count is above zero, otherwise the
            // gray icon, with addNumGO only when TJCfgHelp.TJCfgCanShowPay allows payment.
            if (propType == PropType.ADLaser)
            {
                this.propImage.sprite = this.NormalIconSprite;
                this.addNumGO.SetActive(false);
                this.showNumGO.SetActive(false);
            }
            else
            {
                numText.text = this.propCount.ToString();
                if (this.propCount > 0)
                {
                    this.propImage.sprite = this.NormalIconSprite;
                    this.addNumGO.SetActive(false);
                    this.showNumGO.SetActive(true);
                }
                else
                {
                    if (TJCfgHelp.TJCfgCanShowPay())
                    {
                        this.propImage.sprite = this.GrayIconSprite;
                        this.addNumGO.SetActive(true);
                        this.showNumGO.SetActive(false);
                    }
                    else
                    {
                        this.propImage.sprite = this.GrayIconSprite;
                        this.addNumGO.SetActive(false);
                        this.showNumGO.SetActive(false);
                    }
                }
            }
        }

        public void OnClick()
        {
            if (propType == PropType.ADLaser)
            {
                GameControl.Instance.ADLaserMode();
                return;
            }

            if (isLocked)
            {
                // Only Spin and Laser get a prompt; other locked types get nothing beyond the
                // refresh below. The star count is 9 minus GameData.StarCount, shown on the left
                // side (dir 1) and flagged touchClose.
                switch (propType)
                {
                    case PropType.Spin:
                        PromptBox.Create(this.transform.position, string.Format(LanguageManager.Get("Collect {0} more stars\nto unlock"), 9 - GameData.StarCount), "<color=#67FF67>" + LanguageManager.Get("Rotation") + "</color>", "hlddd/未标题-2-恢复的_0006_图层-35.png", 1).touchClose = true;
                        break;

                    case PropType.Laser:
                        PromptBox.Create(this.transform.position, string.Format(LanguageManager.Get("Collect {0} more stars\nto unlock"), 9 - GameData.StarCount), "<color=#67FF67>" + LanguageManager.Get("Laser") + "</color>", "hlddd/未标题-2-恢复的_0006_图层-35.png", 1).touchClose = true;
                        break;
                }
            }
            else
            {
                if (propCount > 0)
                {
                    // Spin and Laser are spent only when GameControl reports that the action
                    // started, and LaserLead.Pass runs either way. The other three types are spent
                    // unconditionally after their action.
                    switch (propType)
                    {
                        case PropType.Spin:
                            if (GameControl.Instance.DoSpin())
                            {
                                propCount--;
                            }
                            break;

                        case PropType.Laser:
                            if (GameControl.Instance.OpenLaserMode())
                            {
                                propCount--;
                            }
                            LaserLead.Pass();
                            break;

                        case PropType.炸弹消除:
                            GameControl.Instance.AddRangeClearBead();
                            propCount--;
                            break;

                        case PropType.刷新顺序:
                            GameControl.Instance.ReloadCannon();
                            propCount--;
                            break;

                        case PropType.震荡消除:
                            GameControl.Instance.ShakeClear();
                            propCount--;
                            break;
                    }
                }
                else
                {
                    // With no props left, the shop opens only when payment is allowed; otherwise
                    // the click changes nothing.
                    if (TJCfgHelp.TJCfgCanShowPay())
                    {
                        ViewRoot.Main.OpenView(ShopView.Info);
                    }
                }
            }

            // Refresh also runs after a locked or empty click, not only after a prop is spent.
            Refresh();
            InfoBar.RefreshAll();
        }

        public static void RefreshAll()
        {
            foreach (PropButton pb in PropButtons)
            {
                pb.Refresh();
            }
        }
    }
}
