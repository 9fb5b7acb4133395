/*
 * On a 2D trigger entry it only logs: one message for every entry, then one for a Bead with
 * inWheel set or another for any other Bead.
 */
using UnityEngine;

namespace BubbleGo
{
    public class Wall : EXMonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collider)
        {
            Debug.Log("OnTriggerEnter2D");

            if (collider.gameObject.GetComponent<Bead>() != null)
            {
                Bead bead = collider.gameObject.GetComponent<Bead>();
                if (bead.inWheel == true)
                {
                    Debug.Log("luan pan");
                    return;
                }
                Debug.Log("qiu qiu");
            }
        }

    }
}
