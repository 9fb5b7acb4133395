/*
 * Shows a copy of a Bead's look (its sprite and ice overlay) at a grid point; Create builds it and
 * EXStart refreshes it from the wrapped Bead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BubbleGo
{
    public class AnotherBead : EXMonoBehaviour
    {
        /// <summary>
        /// Each EXAwake overwrites this, so Create returns whichever AnotherBead last ran EXAwake
        /// after New.
        /// </summary>
        private static AnotherBead Instance;

        public Image beadImage;

        public Image iceImage;

        public Point point;

        private Bead bead;

        public string debug_key;

        public override void EXAwake()
        {
            base.EXAwake();
            Instance = this;
        }

        public override void EXStart()
        {
            base.EXStart();
            Refresh();
        }

        public override void EXUpdate()
        {
            base.EXUpdate();
            debug_key = point.key ?? "";
        }

        /// <summary>
        /// Reads the wrapped bead, so Create must have assigned it before EXStart; the ice sprite
        /// is swapped only for spread beads and otherwise keeps the prefab's sprite.
        /// </summary>
        public void Refresh()
        {
            beadImage.sprite = bead.beadImage.sprite;
            iceImage.gameObject.SetActive(bead.ice);
            if (bead.spread)
            {
                iceImage.sprite = SpriteManager.Load("gfx/icebox_spread.png");
            }
        }

        public void BreakIce()
        {
            iceImage.gameObject.SetActive(false);
        }

        public static AnotherBead Create(Bead bead)
        {
            PrefabManager.New("AnotherBead");
            Instance.bead = bead;
            return Instance;
        }
    }
}
