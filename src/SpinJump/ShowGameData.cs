using UnityEngine;
using UnityEngine.UI;
namespace SpinJump
{
    /// <summary>
    /// Shows one game value. The text refreshes whenever GameManager raises CheckDataEvent with a
    /// matching type.
    /// </summary>
    public class ShowGameData : MonoBehaviour
    {
        private Text _showtext;
        public GameManager.DataType Type;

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

        private void OnEnable()
        {
            // Draws the current value at once, then subscribes. Unsubscribing on disable prevents
            // callbacks into a disabled object.
            CheckData(Type);
            GameManager.CheckDataEvent += CheckData;
        }

        private void OnDisable()
        {
            GameManager.CheckDataEvent -= CheckData;
        }

        void CheckData(GameManager.DataType _dt)
        {
            if (_dt != Type) return;
            switch (_dt)
            {
                case GameManager.DataType.Score:
                    {
                        ShowText.text = GameManager.Score.ToString();
                        // Adds 1 coin each time the score display refreshes on a multiple of 20. A
                        // repeat refresh at the same score, or an OnEnable at that score, adds
                        // another coin.
                        if (GameManager.Score % 20 == 0 && GameManager.Score > 0)
                        {
                            GameManager.Gold += 1;
                        }
                    }
                    break;
                case GameManager.DataType.ScoreRecord:
                    {
                        ShowText.text = "最佳：" + GameManager.ScoreRecord.ToString();
                    }
                    break;
                case GameManager.DataType.Gold:
                    {
                        ShowText.text = GameManager.Gold.ToString();
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
