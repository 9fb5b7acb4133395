/*
 * A level-select button for an endless level. EXStart looks up its LevelData from a negative id
 * and greys out the button if the level is locked. OnClick either explains the unlock rule or
 * enters the game.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BubbleGo
{
    /// <summary>
    /// 无尽关卡按钮
    /// </summary>
    public class InfiniteLevelButton : EXMonoBehaviour
    {
        public Text starText;
        /// <summary>
        /// 区分无尽关卡区域
        /// </summary>
        public int id;
        public Image bgImage;
        public CanvasGroup canvasGroup;

        LevelData levelData;

        public override void EXStart()
        {
            base.EXStart();
            // Maps id -1 to Infinites[0], -2 to Infinites[1], and so on.
            levelData = GameData.Infinites[-id - 1];
            starText.text = "" + levelData.numStar;
            if (levelData.locked)
            {
                canvasGroup.alpha = 0.7f;
                bgImage.sprite = SpriteManager.Load(@"hlddd/DDcaitu_0004_图层-31.png");
            }
        }

        public void OnClick()
        {
            if (id < 0)
            {
                if (levelData.locked)
                {
                    PromptBox.Create(transform.position,
                        string.Format(LanguageManager.Get("Collect {0} stars in {1}~{2} to unlock"), levelData.limit,
                        levelData.startlevel, levelData.endlevel), null, @"hlddd/未标题-2-恢复的_0006_图层-35.png");
                    return;
                }
                // The negative id itself becomes LevelID before the game view opens.
                GameControl.LevelID = id;
                ViewTransition.Cover(() => { ViewRoot.Main.IntoView(View<GameView>.Info); });
            }
        }
    }
}
