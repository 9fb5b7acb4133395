/*
 * Shows or hides an ad overlay by switching its own GameObject and a close button on or off
 * together; Awake publishes it as the static Instance.
 */
using UnityEngine;
using UnityEngine.UI;
namespace BubbleGo
{
    public class TuiaADControl : MonoBehaviour
    {
        public static TuiaADControl Instance;
        public GameObject CloseButton;
        private void Awake()
        {
            Instance = this;
        }
        void Start()
        {
            // The close button starts hidden until TuiaAdShow turns it on.
            CloseButton.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {

        }
        public void TuiaAdShow()
        {
            gameObject.SetActive(true);
            CloseButton.SetActive(true);
        }
        public void TuiaAdHide()
        {
            gameObject.SetActive(false);
            CloseButton.SetActive(false);
        }
    }
}
