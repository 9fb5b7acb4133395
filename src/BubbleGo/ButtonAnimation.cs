/*
 * Gives a pressed feel to a UI element: on pointer down it scales to 95% of the size captured in
 * EXAwake over 0.05 seconds, and on release it tweens back. DOKill stops any running tween first,
 * so quick taps never stack scales.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace BubbleGo
{
    public class ButtonAnimation : EXMonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        const float time = 0.05f;
        const float ratio = 0.95f;

        Vector3 startScale = Vector3.zero;

        public override void EXAwake()
        {
            base.EXAwake();

            startScale = transform.localScale;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            transform.DOKill();
            transform.DOScale(startScale * ratio, time);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            transform.DOKill();
            transform.DOScale(startScale, time);
        }
    }
}
