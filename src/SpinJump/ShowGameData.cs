/*
 * Binds a Text to the one GameManager value chosen by Type. It refreshes on enable and whenever
 * GameManager.CheckDataEvent fires with the same type, and it listens only while enabled. The
 * Score display also pays gold for each 20 points gained.
 */
using UnityEngine;
using UnityEngine.UI;
namespace SpinJump
{
    public class ShowGameData : MonoBehaviour
    {
        private Text _showtext;
        /// <summary>
        /// The last score this component showed; it starts at 0 for each instance and is not saved.
        /// </summary>
        private int shownScore;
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
            // Refreshes at once before subscribing, so the text is right even if no event fires
            // while it is enabled.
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
                        // Adds 1 coin for each multiple of 20 that the score has passed since the
                        // last refresh, so a combo that jumps over one still pays it, and a repeat
                        // refresh at the same score pays nothing.
                        if (GameManager.Score / 20 > shownScore / 20)
                        {
                            // From shownScore 38 to Score 61, this pays 3 - 1 = 2 gold; when the
                            // score drops, as in a new game, nothing is paid and shownScore
                            // follows it down.
                            GameManager.Gold += GameManager.Score / 20 - shownScore / 20;
                        }
                        shownScore = GameManager.Score;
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
