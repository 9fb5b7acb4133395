/*
 * Fades one flight trail dot. The component stays disabled until Fade starts a 2.2 s countdown;
 * each fixed step then lowers alpha linearly and destroys the dot when it reaches zero.
 */
using UnityEngine.UI;

namespace BubbleGo {
    public class BeadFlyPath : EXMonoBehaviour
    {
        public Image image;

        public override void EXAwake() {
            base.EXAwake();
            // Disabled here so no countdown runs before Fade.
            enabled = false;
            image = GetComponent<Image>();
        }

        private float duration;
        private float maxDuration = 2.2f;

        public override void EXFixedUpdate() {
            base.EXFixedUpdate();
            duration -= UnityEngine.Time.fixedDeltaTime;
            if (duration > 0) {
                image.color = new UnityEngine.Color(1, 1, 1, duration / maxDuration);
            } else {
                Destroy(gameObject);
            }
        }

        public void Fade() {
            duration = maxDuration;
            enabled = true;
        }
    }
}
