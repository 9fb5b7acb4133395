using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
namespace BubbleGo
{
    /// <summary>
    /// Full-screen panel with a static Instance; its click, link and close handlers and the
    /// half-second coroutine have empty bodies.
    /// </summary>
    public class PushPannel : MonoBehaviour
    {
        /// <summary>
        /// Overwritten by each Awake, so only the newest panel is reachable.
        /// </summary>
        public static PushPannel Instance;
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

        //SDK内插屏
        public void PushInertClick()
        {

        }
        //SDK内插屏跳转
        public void PushInertClickUrl()
        {
        }
        //SDK内插屏关闭
        public void PushInertClose()
        {
        }

        private IEnumerator PushInertState()
        {
            yield return new WaitForSeconds(0.5f);
        }
    }
}
