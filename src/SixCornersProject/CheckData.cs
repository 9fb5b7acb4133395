/*
 * Keeps one on-screen value in step with the GameManager field chosen by id. Awake caches the
 * component that id draws with: a UI Image for HeadImage, a tk2dSprite for MyGender and a TextMesh
 * for everything else. OnEnable subscribes Check to GameEventManager.CheckData and writes the
 * current value, and OnDisable unsubscribes. When the event fires with this id's number, Check
 * refreshes the display. The two score ids are animated through iTween callbacks.
 */
using UnityEngine;

namespace SixCornersProject
{
    public class CheckData : MonoBehaviour
    {
        /// <summary>
        /// Read in Awake to pick the cached component, so changing it afterwards leaves the wrong
        /// component, or none, cached.
        /// </summary>
        public GameManager.DataID id;

        TextMesh mText;
        UnityEngine.UI.Image HeadIM;
        tk2dSprite tk2dsp;

        void Awake()
        {
            if(id == GameManager.DataID.HeadImage)
            {
                HeadIM = GetComponent<UnityEngine.UI.Image>();
            }
            else if(id == GameManager.DataID.MyGender)
            {
                tk2dsp = GetComponent<tk2dSprite>();
            }
            else
            {
                mText = GetComponent<TextMesh>();
            }
        }

        void OnEnable()
        {
            // Pairing this with the removal in OnDisable keeps a disabled object off the event and
            // stops Check being added twice across enable cycles.
            GameEventManager.CheckData += Check;
            // Events raised while the object was disabled were missed, so the value is written
            // fresh on every enable.
            switch (id)
            {
                case GameManager.DataID.CurrentScore:
                    mText.text = GameManager.CurrentScore.ToString();
                    break;
                case GameManager.DataID.RubbishNum:
                    mText.text = GameManager.RubbishNum.ToString();
                    break;
                case GameManager.DataID.ClassicRecord:
                    mText.text = GameManager.ClassicRecord.ToString();
                    break;
                case GameManager.DataID.OpponentScore:
                    mText.text = GameManager.OpponentScore.ToString();
                    break;
                case GameManager.DataID.ClassisStarNum:
                    mText.text = GameManager.ClassisStarNum.ToString();
                    break;
                case GameManager.DataID.CurrentStarNum:
                    mText.text = GameManager.CurrentStarNum.ToString();
                    break;
                case GameManager.DataID.CoinNum:
                    mText.text = GameManager.CoinNum.ToString();
                    break;
                case GameManager.DataID.MyName:
                    mText.text = GameManager.MyName;
                    break;
                case GameManager.DataID.MyCity:
                    mText.text = GameManager.MyCity;
                    break;
                case GameManager.DataID.BattleRecord:
                    mText.text = GameManager.BattleRecord.ToString();
                    break;
                case GameManager.DataID.BattleWin:
                    mText.text = GameManager.BattleWin.ToString();
                    break;
                case GameManager.DataID.ClassicRank:
                    // Below these score thresholds the rank is shown as "500+". Check applies the
                    // same test.
                    if (GameManager.ClassicRecord < 144814)
                    {
                        mText.text = "500+";
                    }
                    else
                    {
                        mText.text = GameManager.ClassicRank.ToString();
                    }
                    break;
                case GameManager.DataID.BattleRank:
                    if (GameManager.PKScore < 756)
                    {
                        mText.text = "500+";
                    }
                    else
                    {
                        mText.text = GameManager.BattleRank.ToString();
                    }
                    break;
                case GameManager.DataID.HeadImage:
                    HeadIM.overrideSprite = GameManager.HeadImage;
                    break;
                case GameManager.DataID.MyGender:
                    // Gender values map to sprite ids from 6 upward, so MyGender 1 shows sprite 7.
                    tk2dsp.spriteId = GameManager.MyGender+6;
                    break;
                case GameManager.DataID.PKScore:
                    mText.text = GameManager.PKScore.ToString();
                    break;
                case GameManager.DataID.PKWinCount:
                    mText.text = GameManager.PKWinCount.ToString();
                    break;
                case GameManager.DataID.PKRank:
                    // Like BattleRank, PKRank is gated on PKScore and not on its own value.
                    if (GameManager.PKScore < 756)
                    {
                        mText.text = "500+";
                    }
                    else
                    {
                        mText.text = GameManager.PKRank.ToString();
                    }
                    break;
                case GameManager.DataID.MyAge:
                    mText.text = GameManager.MyAge.ToString();
                    break;
                default:
                    break;
            }
        }

        void OnDisable()
        {
            GameEventManager.CheckData -= Check;
        }

        /// <summary>
        /// Every enabled CheckData gets each event. The int is compared with this object's id as a
        /// number, so DataID and the event argument must share one numbering.
        /// </summary>
        void Check(int DataId)
        {
            if ((int)id == DataId)
            {
                switch (id)
                {
                    case GameManager.DataID.CurrentScore:
                        // Stopping first ends any running count or pop. The count starts from the
                        // number now shown, so an interrupted count carries on from there.
                        // int.Parse needs that text to be a plain integer, which OnEnable and
                        // ChangeData write for this id.
                        iTween.Stop(gameObject);
                        // Pops the score to 1.5 times its size, and ChangeDataComplete scales it
                        // back.
                        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.5f, 1.5f, 1), "time", 0.15f, "easetype", iTween.EaseType.easeOutBack));
                        // The "onupdate" and "oncomplete" values are method names found by string,
                        // so ChangeData and ChangeDataComplete must keep these names.
                        iTween.ValueTo(gameObject, iTween.Hash("from", int.Parse(mText.text), "to", GameManager.CurrentScore, "time", 0.15f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeData", "oncomplete", "ChangeDataComplete"));
                        break;
                    case GameManager.DataID.RubbishNum:
                        mText.text = GameManager.RubbishNum.ToString();
                        break;
                    case GameManager.DataID.ClassicRecord:
                        mText.text = GameManager.ClassicRecord.ToString();
                        break;
                    case GameManager.DataID.OpponentScore:
                        iTween.Stop(gameObject);
                        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.5f, 1.5f, 1), "time", 0.15f, "easetype", iTween.EaseType.easeOutBack));
                        // No oncomplete is set here. OpChangeData scales the text back itself once
                        // the count reaches OpponentScore.
                        iTween.ValueTo(gameObject, iTween.Hash("from", int.Parse(mText.text), "to", GameManager.OpponentScore, "time", 0.15f, "easetype", iTween.EaseType.linear, "onupdate", "OpChangeData"));
                        break;
                    case GameManager.DataID.ClassisStarNum:
                        mText.text = GameManager.ClassisStarNum.ToString();
                        break;
                    case GameManager.DataID.CurrentStarNum:
                        mText.text = GameManager.CurrentStarNum.ToString();
                        break;
                    case GameManager.DataID.CoinNum:
                        mText.text = GameManager.CoinNum.ToString();
                        break;
                    case GameManager.DataID.MyName:
                        mText.text = GameManager.MyName;
                        break;
                    case GameManager.DataID.MyCity:
                        mText.text = GameManager.MyCity;
                        break;
                    case GameManager.DataID.BattleRecord:
                        mText.text = GameManager.BattleRecord.ToString();
                        break;
                    case GameManager.DataID.BattleWin:
                        mText.text = GameManager.BattleWin.ToString();
                        break;
                    case GameManager.DataID.ClassicRank:
                        mText.text = GameManager.ClassicRecord < 144814 ? "500+" : GameManager.ClassicRank.ToString();
                        break;
                    case GameManager.DataID.BattleRank:
                        mText.text = GameManager.PKScore < 756 ? "500+" : GameManager.BattleRank.ToString();
                        break;
                    case GameManager.DataID.HeadImage:
                        HeadIM.overrideSprite = GameManager.HeadImage;
                        break;
                    case GameManager.DataID.MyGender:
                        tk2dsp.spriteId = GameManager.MyGender + 6;
                        break;
                    case GameManager.DataID.PKScore:
                        mText.text = GameManager.PKScore.ToString();
                        break;
                    case GameManager.DataID.PKWinCount:
                        mText.text = GameManager.PKWinCount.ToString();
                        break;
                    case GameManager.DataID.PKRank:
                        mText.text = GameManager.PKScore < 756 ? "500+" : GameManager.PKRank.ToString();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the in-between value on each update. Truncating to int keeps the text readable by
        /// the next int.Parse.
        /// </summary>
        void ChangeData(float value)
        {
            mText.text = ((int)value).ToString();
        }

        void ChangeDataComplete()
        {
            iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.15f, "easetype", iTween.EaseType.easeOutBack));
        }

        void OpChangeData(float value)
        {
            // On the update where the truncated value reaches OpponentScore, all tweens on the
            // object stop and it scales back. The text is still written afterwards, so the final
            // number shows.
            if ((int)value == GameManager.OpponentScore)
            {
                iTween.Stop(gameObject);
                iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.15f, "easetype", iTween.EaseType.easeOutBack));
            }
            mText.text = ((int)value).ToString();
        }
    }
}
