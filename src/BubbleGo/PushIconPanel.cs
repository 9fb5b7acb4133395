/*
 * Sets itself as the static Instance when it wakes and holds two Image references for a corner
 * icon and its close button. Of its handlers, PushIconClickUrl writes one log line and the two
 * coroutines each wait a fixed delay and then end.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace BubbleGo
{
    public class PushIconPanel : MonoBehaviour
    {
        public Image icon_image; //最右下角图标
        public Image icon_close; //文件关闭按钮

        /// <summary>
        /// Each panel that wakes overwrites this, so it points at the most recently awakened panel.
        /// </summary>
        public static PushIconPanel Instance;


        private void Awake()
        {
            Instance = this;
        }
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
        //小图标
        public void PushClick()
        {

        }

        /// <summary>
        /// Waits one second of scaled game time and then finishes.
        /// </summary>
        private IEnumerator PushMiniIconAdShow()
        {
            yield return new WaitForSeconds(1);
        }
        //图标点击事件 跳转
        public void PushIconClickUrl()
        {
            Debug.Log("------打开互推的链接---------");
        }

        public void PushIconClose()
        {
        }

        /// <summary>
        /// Waits a tenth of a second and then finishes.
        /// </summary>
        private IEnumerator PushIconDelayClose()
        {
            yield return new WaitForSeconds(0.1f);
        }
    }
}
