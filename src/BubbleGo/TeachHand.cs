/*
 * Loops a tap hint: the hand slides from (96,-112) to (48,-64), a touch marker grows to full size
 * and shrinks back, then the hand returns. The cycle repeats every 2 seconds (0.7 + 0.3 + 0.3 +
 * 0.7) with no end.
 */
using UnityEngine;
using DG.Tweening;

namespace BubbleGo
{
    public class TeachHand : EXMonoBehaviour
    {
        public GameObject handGO;
        public GameObject touchGO;
        float angle;
        float delta;
        int num;

        public override void EXStart()
        {
            base.EXStart();
            var posStart = new Vector2(96, -112);
            var posEnd =  new Vector2(48, -64);
            handGO.transform.localPosition = posStart;
            handGO.transform.rotation = Quaternion.Euler(0, 0, angle);
            touchGO.transform.localScale = Vector3.zero;
            DOTween.Sequence()
                .Append(handGO.transform.DOLocalMove(posEnd, 0.7f, false))
                .Append(touchGO.transform.DOScale(Vector3.one, 0.3f))
                .Append(touchGO.transform.DOScale(Vector3.zero, 0.3f))
                .Append(handGO.transform.DOLocalMove(posStart, 0.7f, false))
                .SetLoops(-1);

        }

    }
}
