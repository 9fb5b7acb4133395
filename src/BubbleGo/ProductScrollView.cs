/*
 * Horizontal carousel built on MyScrollView. Its arrow buttons pulse continuously, are hidden at
 * the ends of the id range, and step the view one child at a time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace BubbleGo
{
    public class ProductScrollView : MyScrollView
    {
        public CanvasGroup buttonsCG;
        public GameObject leftButtonGO;
        public GameObject rightButtonGO;
        public override void EXStart()
        {
            base.EXStart();
            // Fades to 0.3 and back to 1, taking 0.9 s each way, looping forever.
            DOTween.Sequence().Append(buttonsCG.DOFade(0.3f, 0.9f)).Append(buttonsCG.DOFade(1f, 0.9f)).SetLoops(-1);
            OnHorizontalIdChange += id =>
            {
                // The right arrow is hidden for ids above 2 and the left for ids below 2. So id 1
                // shows only the right arrow, id 2 shows both, and id 3 shows only the left.
                if (id > 2)
                {
                    rightButtonGO.SetActive(false);
                }
                else
                {
                    rightButtonGO.SetActive(true);
                }

                if (id < 2)
                {
                    leftButtonGO.SetActive(false);
                }
                else
                {
                    leftButtonGO.SetActive(true);
                }
            };
            // The handler is subscribed before this jump, so the change event in the first
            // EXUpdate sets the arrows for id 1.
            horizontalId = 1;
        }

        public void DirButton(int dir)
        {
            // dir 1 moves one child forward and 2 one child back; other values do nothing. The
            // move animates because hMoveToId changes only the target, and ids past the ends are
            // pulled back by the clamping in EXFixedUpdate.
            switch (dir)
            {
                case 1:
                    hMoveToId(horizontalId + 1);
                    break;

                case 2:
                    hMoveToId(horizontalId - 1);
                    break;
            }
        }
    }
}
