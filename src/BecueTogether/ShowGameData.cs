/*
 * Binds one UI element to the GameManager value chosen by Type. It redraws on enable, then on
 * every CheckDataEvent whose DataType matches, ignoring the rest. Text values go to a Text
 * component, and KnifeImg swaps an Image sprite. Both components are fetched lazily on first use,
 * so an element needs only the one its Type uses.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BecueTogether
{
    public class ShowGameData : MonoBehaviour
    {
        public GameManager.DataType Type;

        private Text _showtext;

        /// <summary>
        /// Cached after the first lookup; while the lookup returns null, it is retried on every
        /// access.
        /// </summary>
        private Text ShowText
        {
            get
            {
                if (_showtext == null)
                {
                    _showtext = GetComponent<Text>();
                }
                return _showtext;
            }
        }

        private Image _showimg;

        private Image ShowImg
        {
            get
            {
                if (_showimg == null)
                {
                    _showimg = GetComponent<Image>();
                }
                return _showimg;
            }
        }

        private void OnEnable()
        {
            // Draws the current value before subscribing, so the element is correct even if no
            // event fires while it is enabled.
            CheckData(Type);
            GameManager.CheckDataEvent += CheckData;
        }

        private void OnDisable()
        {
            GameManager.CheckDataEvent -= CheckData;
        }

        void CheckData(GameManager.DataType _dt)
        {
            // Every listener receives every event, so this filter keeps, e.g., a Gold label from
            // redrawing on Score changes.
            if (_dt != Type)
                return;

            switch (_dt)
            {
                case GameManager.DataType.Stage:
                    // Stage and both records get a fixed label prefix, while Score and Gold show
                    // the bare number.
                    ShowText.text = "关卡 " + GameManager.CurrentStage;
                    break;
                case GameManager.DataType.Score:
                    ShowText.text = GameManager.Score.ToString();
                    break;
                case GameManager.DataType.Gold:
                    ShowText.text = GameManager.Gold.ToString();
                    break;
                case GameManager.DataType.KnifeImg:
                    // KnifeID is zero-padded to three digits, so ID 7 loads
                    // KnifeSkin/knife-007.png; SetNativeSize then sizes the Image to that sprite.
                    ShowImg.sprite = SpriteManager.Load(string.Format("KnifeSkin/knife-{0}.png", GameManager.KnifeID.ToString("000")));
                    ShowImg.SetNativeSize();
                    break;
                case GameManager.DataType.RecordStage:
                    ShowText.text = "关卡 " + GameManager.RecordStage;
                    break;
                case GameManager.DataType.RecordScore:
                    ShowText.text = "分数 " + GameManager.RecordScore;
                    break;
                default:
                    break;
            }
        }
    }
}
