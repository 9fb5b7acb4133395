/*
 * Passes EXUpdate to its base and draws nothing in OnGUI.
 */
using UnityEngine;

namespace BubbleGo
{
    public class GMManager : EXMonoBehaviour {

        public override void EXUpdate()
        {
            base.EXUpdate();
        }

        private void OnGUI()
        {

        }

    }
}
