/*
 * Sets up the in-game screen. EXStart spawns the GameControl and MenuPlate prefabs under this
 * view, picks the background for the theme, and adds a button for each unlocked prop. It also
 * shows a banner unless ads are off. The remaining public methods update the progress fill, the
 * laser-mode icon and the infinity star, or forward player actions to GameControl.Instance. ESC
 * returns to level select behind a cover transition.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TJ;

namespace BubbleGo
{
    /// <summary>
    /// 游戏View
    /// </summary>
    public class GameView : View<GameView>
    {
        /// <summary>
        /// 关闭banner按钮
        /// </summary>
        public GameObject BannerCloseBtn;
        /// <summary>
        /// 进度条
        /// </summary>
        public Image progressImage;
        /// <summary>
        /// "激光模式"图标
        /// </summary>
        public Image laserModeImage;
        /// <summary>
        /// 游戏背景
        /// </summary>
        public Image gameBGImage;
        /// <summary>
        /// "激光模式"显隐控制
        /// </summary>
        public CanvasGroup laserModeCG;

        public CloudAnimation cloudAnimation;

        /// <summary>
        /// 道具容器
        /// </summary>
        public Transform propContent;
        /// <summary>
        /// 转珠面板，动态隐藏
        /// </summary>
        public GameObject changeBeadGO;
        /// <summary>
        /// 无限星特效
        /// </summary>
        public InfinityStar infinityStar;
        /// <summary>
        /// 星星显示的位置，
        /// </summary>
        public RectTransform[] starPos;

        AudioSource AS;
        /// <summary>
        /// The infinity star's world position as laid out, captured in EXStart before anything
        /// moves it. SetInfinityStar puts the star back here on every call.
        /// </summary>
        Vector3 infinityStarPos;

        public override void EXStart()
        {
            base.EXStart();


            GameObject mainLevel = PrefabManager.New("GameControl");
            mainLevel.transform.SetParent(transform, false);
            // Sibling index 1 places the game layer right after the first child. It draws above
            // that child and below later siblings, such as the MenuPlate added next.
            mainLevel.transform.SetSiblingIndex(1);
            GameObject menuPlate = PrefabManager.New("MenuPlate");
            menuPlate.transform.SetParent(transform, false);

            AS = gameObject.AddComponent<AudioSource>();
            AS.clip = SoundManager.Load("new/levelcompleted2.ogg");
            AS.volume = 0.7f;

            // Only day and night are handled; any other theme leaves the background sprite and
            // cloud object as the prefab has them.
            switch (GameControl.themeType)
            {
                case GameControl.ThemeType.day:
                    gameBGImage.sprite = SpriteManager.Load(@"游戏界面/背景.png");
                    cloudAnimation.gameObject.SetActive(true);
                    break;
                case GameControl.ThemeType.night:
                    gameBGImage.sprite = SpriteManager.Load(@"hlddd/night/gameBG.png");
                    cloudAnimation.gameObject.SetActive(false);
                    break;
            }




            infinityStarPos = infinityStar.transform.position;
            // Buttons are created in this fixed order and only for unlocked props. For example,
            // with only Laser unlocked the container holds a single button.
            PropType[] childPropType = new PropType[] { PropType.震荡消除, PropType.刷新顺序, PropType.炸弹消除, PropType.Laser };
            foreach (var item in childPropType)
            {
                if (!Prop.IsLocked(item))
                {
                    PropButton propButton =
                    PrefabManager.New("PropButton.prefab").GetComponent<PropButton>();
                    propButton.transform.SetParent(propContent, false);
                    propButton.propType = item;
                    
                }
            }
            // When no prop is unlocked, the empty container is hidden.
            if (propContent.childCount < 1)
            {
                propContent.gameObject.SetActive(false);
            }
            // The bead-change panel stays hidden while level 8 is locked.
            if (GameData.IsLevelLocked(8))
            {
                changeBeadGO.SetActive(false);
            }
            if(!GameData.NoAds)
            TJAds.ShowBanner(new TJAds.Param{ place = TJAds.Place.游戏结算弹窗});
        }

        public override void OnCurrentViewESC()
        {
            ViewTransition.Cover(
                () => { ViewRoot.Main.ReturnTo(View<SelectLevelView>.Info); }, 0);
        }
        /// <summary>
        /// 开启激光模式（打开激光模式图标）
        /// </summary>
        public void OpenLaserMode()
        {
            laserModeCG.alpha = 1;
        }
        /// <summary>
        /// 关闭激光模式（关闭激光模式图标）
        /// </summary>
        public void CloseLaserMode()
        {
            laserModeCG.alpha = 0;
        }
        /// <summary>
        /// 设置进度条进度
        /// </summary>
        /// <param name="p">百分比</param>
        public void SetProgress(int p)
        {
            // Killing the running tween first stops an earlier call from animating toward its
            // older value. p is a percent, so 75 becomes a fill of 0.75 reached in 0.5 s.
            progressImage.DOKill();
            progressImage.DOFillAmount(p / 100.0f, 0.5f);
        }
        /// <summary>
        /// 设置无限星移动
        /// </summary>
        public void SetInfinityStar()
        {
            // Each call resets the star: running tweens are killed, and it returns to
            // infinityStarPos at zero scale, then grows to 0.4 with an elastic ease over 0.9 s.
            // The count shown is numStar plus one, so a level with 4 stars displays 5.
            infinityStar.transform.DOKill();
            infinityStar.transform.position = infinityStarPos;
            infinityStar.transform.localScale = Vector3.zero;
            infinityStar.gameObject.SetActive(true);
            infinityStar.SetNum(GameControl.Instance.selectLevel.numStar + 1);
            infinityStar.transform.DOScale(Vector3.one * 0.4f, 0.9f).SetEase(Ease.OutElastic);
        }
        /// <summary>
        /// FB分享
        /// </summary>
        public void FBShare()
        {
        }
        /// <summary>
        /// 时间逆转
        /// </summary>
        public void TimeReversal()
        {
            GameControl.Instance.TimeReversal();
        }

        public void ChangeShotBead()
        {
            GameControl.Instance.ChangeShotBead();
            TGAnalyzeEventHelp.AnalyzeEvent("HW_use");
        }
    }
}
