using System.Collections;
using UnityEngine;

namespace BubbleGo
{
    /// <summary>
    /// Holds a static Instance set in Awake; the show method and its one-second delay coroutine
    /// have empty bodies, so calling them has no visible effect.
    /// </summary>
    public class PushH5 : MonoBehaviour
    {
        public static PushH5 Instance;
        private void Awake()
        {
            Instance = this;
            Debug.Log("----------PushH5-------awake-----------------");
        }
        // Start is called before the first frame update
        void Start()
        {

        }


        /// <summary>
        /// Empty body, so it is safe to call from anywhere.
        /// </summary>
        public void PushH5Show()
        {
        }

        private IEnumerator DelayPushH5Show()
        {
            yield return new WaitForSeconds(1);
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
