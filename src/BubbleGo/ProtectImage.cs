/*
 * Keeps an overlay drawn above its siblings and spins a loading image in fixed steps; the static
 * Instance tracks the live object and is cleared when it is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BubbleGo
{
    public class ProtectImage : EXMonoBehaviour
    {
        public static ProtectImage Instance;

        int count = 1;

        public Image loadingImage;
        float lostTime;
        const float loadingSpeed = 20;

        public override void EXOnDestroy()
        {
            base.EXOnDestroy();
            Instance = null;
        }
        public override void EXAwake()
        {
            base.EXAwake();
            Instance = this;
        }

        public override void EXUpdate()
        {
            base.EXUpdate();
            // Moving to the last sibling every frame keeps this overlay rendered above any UI
            // added later under the same parent.
            transform.SetAsLastSibling();
        }
        public override void EXFixedUpdate()
        {
            base.EXFixedUpdate();
            lostTime += Time.fixedDeltaTime;
            // Rotation advances in 30-degree clicks at 20 steps per second, wrapped to 12 steps;
            // for example, lostTime 0.3 gives step 6 and an angle of -180 degrees.
            loadingImage.transform.rotation = Quaternion.Euler(0, 0, -(int)(lostTime * loadingSpeed) % 12 * 30);
            // Wrapping at 0.6 s (12 steps at 20 per second) keeps lostTime small without changing
            // the sequence of angles.
            lostTime = lostTime % 0.6f;
        }

        public static void Add(bool loading = false)
        {
        }

        public static void Sub()
        {
        }

        public void Close()
        {
            count = 1;
            Sub();
        }
    }
}
