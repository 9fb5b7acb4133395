using UnityEngine;

namespace BubbleGo
{
    /// <summary>
    /// Relays a trigger on this object (the wheel's centre) to the target's method by name; the
    /// collider that entered stays in TriggerCollider2D for the receiver.
    /// </summary>
    public class ColliderMessage : MonoBehaviour
    {
        public static Collider2D TriggerCollider2D;

        public GameObject target;
        public string message = "OnCenterCollision";

        private void OnTriggerEnter2D(Collider2D other)
        {
            TriggerCollider2D = other;
            target.SendMessage(message);
        }
    }
}
