/*
 * Runs the skin selection screen: tapping an icon moves a highlight onto it, slides in that skin's
 * title, shows its background, and the action button then selects an owned skin or buys one with
 * coins. Ownership and the current selection are kept in GameManager as bitmasks where skin n is
 * the value 2^n, so an index is recovered from them with a base-2 log. Every change to ChooseID
 * goes through its setter, which replays the title only when the id differs and always rebuilds
 * the button state and markers. That rebuild ends by raising GameEventManager.TriggerCheckSkinSign
 * so SkinSign badges redraw.
 */
namespace SixCornersProject
{
using UnityEngine;


    public class SkinCtrl : MonoBehaviour
    {

        /// <summary>
        /// Set in Awake, so it refers to whichever SkinCtrl awoke last.
        /// </summary>
        public static SkinCtrl Instance;

        /// <summary>
        /// 
        /// 
        /// 0：黑色经典皮肤，1:吃货皮肤，2:白雪皮肤,3口袋妖怪,4星空
        /// 
        /// </summary>
        public enum SkinType
        {
            /// <summary>
            /// Each member's integer value is the index into SkinPrice, SkinIcon and SkinBG and the
            /// bit position in the ownership mask; All (5) has no price entry.
            /// </summary>
            黑色经典, 吃货专属, 白雪公主, 口袋妖怪, 璀璨星空, All
        }

        /// <summary>
        /// Coin cost per skin index 0–4; skin 0 is free. Buying skin 2 with 1000 coins leaves 200.
        /// </summary>
        public static int[] SkinPrice = { 0, 600, 800, 800, 800 };


        /// <summary>
        /// The title animation runs only on a real change, but CheckSkinBtn runs on every
        /// assignment, so reassigning the same id refreshes the button and markers.
        /// </summary>
        private int ChooseID
        {
            get { return chooseid; }
            set
            {
                if (chooseid != value) //当皮肤ID改变时才会变动标题
                {
                    ChangeTitle(value);
                }
                chooseid = value;
                CheckSkinBtn(value);
            }
        }
        public GameObject Title;
        public GameObject[] SkinIcon;
        public Sprite[] SkinBG;
        public SpriteRenderer ShowBG;

        /// <summary>
        /// Starts at 0, so the first OnEnable with skin 0 selected skips ChangeTitle and leaves the
        /// title as authored.
        /// </summary>
        private int chooseid;
        private Vector3 TouchPos;
        public TextMesh title1;
        public TextMesh title2;
        public tk2dUIMask uimask;

        public TextMesh NeedGold;
        public TextMesh TrialTime;
        public TextMesh Btn_title;

        public Transform choose;
        public Transform use;


        void Awake()
        {
            Instance = this;
        }

        void OnEnable()
        {                      
            GameManager.MySelectSkin = GameManager.MySelectSkin;
           
            // MySelectSkin holds a single power of two, so its base-2 log gives the index: a value
            // of 8 yields ChooseID 3.
            ChooseID = (int)(Mathf.Log(GameManager.MySelectSkin, 2));
        }

        void OnDisable()
        {
            // Passing true also stops tweens on child objects, so a half-finished slide does not
            // carry on while the screen is hidden.
            iTween.Stop(gameObject, true);
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                TouchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
        }

        /// <summary>
        /// 改变标题
        /// </summary>
        private void ChangeTitle(int id)
        {
            // Stops any slide still running before snapping Title back to x = 5, so rapid taps
            // restart the animation instead of stacking two MoveTo tweens.
            iTween.Stop(Title);

            DateSetting.SetPositionX(Title.transform, 5);
            // Each case sets the vertical label, the spaced letters and a mask height for that
            // label; an id outside 0–4 keeps the previous text but still replays the slide.
            switch (id)
            {
                case 0:
                    title1.text = "黑\n" + "色\n" + "经\n" + "典";
                    title2.text = "h e i s e j i n g d i a n";
                    uimask.size = new Vector2(0.02f, 0.26f);
                    break;
                case 1:
                    title1.text = "吃\n" + "货\n" + "专\n" + "属";
                    title2.text = "c h i h u o z h u a n s h u";
                    uimask.size = new Vector2(0.02f, 0.3f);
                    break;
                case 2:
                    title1.text = "森\n" + "林\n" + "物\n" + "语";
                    title2.text = "s e n l i n w u y u";
                    uimask.size = new Vector2(0.02f, 0.22f);
                    break;
                case 3:
                    title1.text = "月\n" + "光\n" + "夜\n" + "曲";
                    title2.text = "y u e g u a n g y e q u";
                    uimask.size = new Vector2(0.02f, 0.27f);
                    break;
                case 4:
                    title1.text = "璀\n" + "璨\n" + "星\n" + "空";
                    title2.text = "c u i c a n x i n g k o n g";
                    uimask.size = new Vector2(0.02f, 0.285f);
                    break;
            }
            // Rebuilds the mask so the size set above is applied before the slide starts.
            uimask.Build();
            // Moves from x = 5 to 1.87 at speed 8 after 0.05 s; with a speed instead of a time the
            // 3.13 distance takes about 0.39 s.
            iTween.MoveTo(Title, iTween.Hash("x", 1.87f, "speed", 8, "delay", 0.05f));
        }

        /// <summary>
        /// 查看皮肤
        /// </summary>
        private void Btn_ShowSkin(tk2dUIItem ui)
        {
            // The tapped icon's GameObject name must be the skin index as digits ("0"–"4"); any
            // other name makes int.Parse throw before ChooseID changes.
            int skinID = int.Parse(ui.name);
            // The event key is one higher than the index: icon "2" sends "Skin_3".
            switch (skinID)
            {
                case 0:
                    LORMEMEX.Event("Skin_1");
                    break;
                case 1:
                    LORMEMEX.Event("Skin_2");
                    break;
                case 2:
                    LORMEMEX.Event("Skin_3");
                    break;
                case 3:
                    LORMEMEX.Event("Skin_4");
                    break;
                case 4:
                    LORMEMEX.Event("Skin_5");
                    break;
            }
            ChooseID = skinID;

        }


        /// <summary>
        /// 使用皮肤
        /// </summary>
        private void Btn_Skin()
        {
            // Pressing the button for the skin already in use does nothing.
            if (GameManager.SkinID != ChooseID)//皮肤不相同时才能生效
            {
                if (HaveSkin((SkinType)ChooseID))
                {           
                     // Owned skin: only the selection mask changes; selecting skin 3 stores 8.
                     GameManager.MySelectSkin = (int)Mathf.Pow(2, ChooseID);
                    // Reassigning ChooseID from GameManager.SkinID reruns CheckSkinBtn so the
                    // label and use marker are redrawn.
                    ChooseID = GameManager.SkinID;//更换成功后的ID
                }
                else
                {
                    // Not owned: with exactly enough coins the purchase still goes through and
                    // leaves 0.
                    if (GameManager.CoinNum >= SkinPrice[ChooseID])
                    {
                        GameManager.CoinNum -= SkinPrice[ChooseID];
                        GameManager.MySelectSkin = (int)Mathf.Pow(2, ChooseID);
                        // Adding the value acts as setting the bit only because HaveSkin just
                        // reported it clear; owning skins 0 and 2 (mask 5) and buying 1 gives 7.
                        GameManager.MySkinList += (int)Mathf.Pow(2, ChooseID);
                        ChooseID = GameManager.SkinID;//更换成功后的ID                   
                    }
                    else
                    {
                        // Too few coins opens the shop and changes nothing else.
                        GameManager.Instance.OpenScene(GameManager.SceneName.Shop);
                    }
                }
            }
        }

        /// <summary>
        /// 查看是否已有该皮肤
        /// </summary>
        public static bool HaveSkin(SkinType st)
        {
            // Tests the bit for st in the ownership mask: with MySkinList 5, skins 0 and 2 report
            // true and skin 1 false.
            if ((GameManager.MySkinList & (int)Mathf.Pow(2, (int)st)) > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 检查皮肤图标
        /// </summary>
        private void CheckSkinBtn(int id)
        {
            // Reparenting and then resetting local position, z and scale keeps the choose marker
            // centred on the viewed icon and in front of it at z -0.1.
            choose.parent = SkinIcon[id].transform;
            choose.localPosition = Vector3.zero;
            DateSetting.SetLocalPositionZ(choose, -0.1f);
            choose.localScale = Vector3.one;

            // The use marker moves only when the viewed skin is the one in use, so it stays on the
            // active skin's icon while others are browsed.
            if (id == GameManager.SkinID)
            {
                use.parent = SkinIcon[id].transform;
                use.localPosition = Vector3.zero;
                DateSetting.SetLocalPositionZ(use, -0.1f);
                use.localScale = Vector3.one;
            }

            ShowBG.sprite = SkinBG[id];            
            // Both extra labels are hidden first; at most one is shown again below.
            TrialTime.gameObject.SetActive(false);
            NeedGold.gameObject.SetActive(false);


            // Precedence: owned skins show selected or select; otherwise the skin matching
            // SkinTrialID gets trial labels and the trial timer; any other skin shows its price
            // and a buy label.
            if (HaveSkin((SkinType)id))
            {
                if (GameManager.SkinID == id)
                {
                    Btn_title.text = "已选择";
                }
                else
                {
                    Btn_title.text = "选择";
                }
            }
            else
            {              
                // SkinTrialID is compared the same way as MySelectSkin, through its base-2 log.
                if ((int)Mathf.Log(GameManager.SkinTrialID, 2) == id)
                {
                    if (GameManager.SkinID == id)
                    {
                        Btn_title.text = "试用中";
                    }
                    else
                    {
                        Btn_title.text = "免费试用";
                    }
                    
                    TrialTime.gameObject.SetActive(true);
                }
                else
                {
                    NeedGold.text = SkinPrice[id].ToString();
                    NeedGold.gameObject.SetActive(true);
                    Btn_title.text = "购买";
                }
            }

            // Makes every subscribed SkinSign recompute its badge after ownership or selection may
            // have changed.
            GameEventManager.TriggerCheckSkinSign();
        }


        private void BtnDown()
        {
            MusicCtrl.Instance.Play((int)MusicCtrl.SoundEnum.Button, false);
        }

        private void Close()
        {
            GameManager.Instance.ChangeTo(GameManager.SceneName.Title);
        }


        private void OpenShareUrl()
        {
        }
    }
}
