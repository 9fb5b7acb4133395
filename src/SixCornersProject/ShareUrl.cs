/*
 * Share popup. On enable, Init shows the local account ID, opens the first tab, shows the first 37
 * characters of DataManager's share URL and puts the reward section in its claimed state; then the
 * board pops in. Disabling resets the board's scale to zero for the next pop-in. Tabs switch by
 * hiding every Page and moving the Line marker under the chosen tab.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SixCornersProject
{
    public class ShareUrl : MonoBehaviour
    {
        string url;

        public tk2dSprite board;
        public Transform Line;
        public InputField InputTargetID;
        public BoxCollider Btn_GetReward;
        public TextMesh TGetReward;
        public TextMesh MyID;
        public TextMesh Turl;
        public TextMesh Tsharegold;
        public TextMesh Tsharetotalgold;
        public TextMesh Tsharenum;
        public TextMesh Tsharereward;
        public GameObject[] Page;

        void Init()
        {
            MyID.text = GameManager.LocalAccountID;
            ShowPage1();
            url = DataManager.GetShareUrl();
            Turl.text = url.Substring(0, 37);
            GetReward(false);
        }
        /// <summary>
        /// true clears and enables the ID input and reward button; false locks both and shows the
        /// claimed label. Init always passes false.
        /// </summary>
        void GetReward(bool achieve)
        {
            if (achieve)
            {
                InputTargetID.text = "";
                InputTargetID.enabled = true;
                Btn_GetReward.enabled = true;
                TGetReward.text = "领取奖励";
            }
            else
            {
                InputTargetID.enabled = false;
                Btn_GetReward.enabled = false;
                TGetReward.text = "已领取";
            }
        }
        void OnEnable()
        {
            Init();
            iTween.ScaleTo(board.gameObject, iTween.Hash("scale", Vector3.one, "time", .5f, "easetype", iTween.EaseType.easeOutBack));
        }

        void OnDisable()
        {
            board.transform.localScale = Vector3.zero;
        }

        void Share()
        {
        }

        void Copy()
        {
        }

        void Close()
        {
            GameManager.Instance.CloseScene(GameManager.CurrentScene);
        }

        void ShowPage1()
        {
            // Hiding every page first leaves exactly one page visible after the activation below.
            CloseAllPage();
            Line.SetLocalPositionX(-1.72f);
            Page[0].SetActive(true);
        }

        void ShowPage2()
        {
            CloseAllPage();
            Line.SetLocalPositionX(0f);
            Page[1].SetActive(true);
        }

        void CloseAllPage()
        {
            foreach (GameObject go in Page)
            {
                go.SetActive(false);
            }
        }

        void Btn_RewardClick()
        {
        }
        string targetid;
        public void EditorTargetID(string s)
        {
            // Keeps the latest entered ID in targetid.
            targetid = s;
        }

        void BtnDown()
        {
            MusicCtrl.Instance.Play((int)MusicCtrl.SoundEnum.Button, false);
        }
    }
}
