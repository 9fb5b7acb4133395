/*
 * Offers one public method that runs teardown on GameAddSet and then GameManager, in that order.
 */
using UnityEngine;
using SpinJump;

namespace SpinJump
{
    public class DestotySpinBallScript : MonoBehaviour
    {
        void Start()
        {

        }


        void Update()
        {

        }
        public void DestorySpinBallGameScripts()
        {
            GameAddSet.Instance.DestroyBallSpinGameAddSet();
            GameManager.Instance.DestroySpinBallGameManager();
        }
    } 
}
