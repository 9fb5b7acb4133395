/*
 * Provides a debug panel whose button listeners all go through Click. Click switches on the
 * clicked object's name to end the current game, mark the player as new, or only write a log line.
 */
using UnityEngine;
using UnityEngine.UI;

using SixCornersProject;
namespace SixCornersProject
{
    public class GmMgr : MonoBehaviour
    {
        public Button win_btn;
        public GameObject classicView;
        public GameObject battleView;
        public Button isNew_btn; //是否是新手（暂定）
        public Button addCoin_btn;

        void Start()
        {
            win_btn.onClick.AddListener(() => { Click(win_btn.gameObject); });
            isNew_btn.onClick.AddListener(() => { Click(isNew_btn.gameObject); });
            addCoin_btn.onClick.AddListener(() => { Click(addCoin_btn.gameObject); });

        }
        public void Click(GameObject btn)
        {
            Debug.Log(btn.name);
            // The cases match GameObject names, so a button renamed in the scene no longer reaches
            // its action.
            switch (btn.name)
            {

                case "win_btn":
                    Debug.Log("------win_btn---------");
                    // Classic mode ends through the game-event trigger, battle mode is told it was
                    // won, and with neither view active nothing happens.
                    if (classicView.activeSelf)
                        GameEventManager.TriggerGameOver();
                    else if (battleView.activeSelf)
                    {
                        battleView.GetComponent<BattleCtrl>().GameOver(true);
                    }
                    break;
                case "isNew_btn":
                    Debug.Log("------isNew_btn---------");
                    GameManager.isNew = true;
                    break;
                case "addCoin_btn":
                    Debug.Log("------addCoin_btn---------");
                    break;
                case "minusCoin_btn":
                     Debug.Log("------minusCoin_btn---------");
                    break;
            }
        }
    }
}
