/*
 * Plays a one-shot burst on an image: it grows to six times its size in 0.15 s, holds 0.05 s, then
 * shrinks to zero while fading out over 0.4 s, and removes itself after about 0.6 s.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace BubbleGo {

public class RangeClearEffect : EXMonoBehaviour
{

    public Image effectImage;
    private const float startTime = 0.15f;
    private const float endTime = 0.4f;

    public override void EXStart()
    {
        base.EXStart();

        DOTween.Sequence().
            Append(effectImage.transform.DOScale(Vector3.one * 6, startTime)).
                AppendInterval(0.05f).
            Append(effectImage.transform.DOScale(Vector3.zero, endTime)).
            Join(effectImage.DOColor(new Color(1, 1, 1, 0), endTime)).
            OnComplete(() =>
            {
                Destroy(gameObject);
            });
    }
}
}
