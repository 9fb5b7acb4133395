/*
 * Renders one level-select button from the LevelData at index id − 1, showing its number, earned
 * stars, a dimmed locked look and, for low-friction levels, a slow spin. Clicking an unlocked
 * level with a positive id records the level and opens GameView behind a cover transition, while
 * locked levels ignore the click.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BubbleGo
{
    public class LevelButton : EXMonoBehaviour
    {
        public int id;
        public Text idText;
        public Image[] starImage;
        public Image bgImage;
        public CanvasGroup canvasGroup;

        private LevelData levelData;

        public override void EXAwake()
        {
            base.EXAwake();
        }

        public override void EXStart()
        {
            base.EXStart();
            
            // id here is 1-based, whereas LevelData.id is the 0-based list index.
            levelData = GameData.LevelDatas[id - 1];
            Refresh();
            if(levelData.lowFriction)//光学环境特殊处理
            {
                gameObject.AddComponent<RotateAnimation>().angularVelocity =- 10f;
            }
        }

        private void Refresh()
        {
            idText.text = id.ToString();
            if (levelData.numStar > 0)//如过有星√
            {
                foreach (Image image in starImage)
                {
                    image.gameObject.SetActive(true);
                }

                // Every star image is shown, but only the first numStar get the earned sprite, so
                // numStar must not exceed starImage.Length.
                for (int i = 0; i < levelData.numStar; i++)
                {
                    starImage[i].sprite = SpriteManager.Load("hlddd/222.png");
                }
            }
            else
            {
                foreach (Image image in starImage)
                {
                    image.gameObject.SetActive(false);
                }

                // The locked look is applied only when the level has no stars.
                if (levelData.locked)
                {
                    canvasGroup.alpha= 0.7f;
                    bgImage.sprite =SpriteManager.Load("hlddd/zhujm.png");
                }
            }
        }

        public void OnClick()
        {
            // Locked buttons also return before the tracking call at the end.
            if (levelData.locked)
                return;

            if (id > 0)
            {
                //进入游戏
                View<SelectLevelView>.Current.CheckSlidePosition();
                GameControl.LevelID = id;
                GameControl.ADTimeReversalCount = 0;
                ViewTransition.Cover(() =>
                {
                    ViewRoot.Main.IntoView(View<GameView>.Info);
                    TGAnalyzeEventHelp.AnalyzeEvent("level"+id);
                   
                });
            }
            
            LORMEMEX.HolaT07(id);
        }

    }
}
