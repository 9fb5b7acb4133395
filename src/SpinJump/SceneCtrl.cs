/*
 * A base UI panel that always has a CanvasGroup, fades in over 0.2 s of unscaled time on open, and
 * is deactivated on close. As a raycast filter, it blocks clicks unless alpha is exactly 1, so a
 * panel still fading ignores input. SceneManager drives it through OpenScene and CloseScene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace SpinJump
{
    [RequireComponent(typeof(CanvasGroup))]
    public class SceneCtrl : MonoBehaviour, ICanvasRaycastFilter
    {
        [HideInInspector]
        public CanvasGroup cg;
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return CG.alpha == 1 ? true : false;
        }
        public CanvasGroup CG
        {
            get
            {
                if (cg == null)
                {
                    cg = GetComponent<CanvasGroup>();
                }
                if (cg == null)
                {
                    cg = this.gameObject.AddComponent<CanvasGroup>();
                }
                return cg;
            }
        }
        public virtual void OpenScene()
        {
            CG.DOKill();
            CG.alpha = 0;
            this.gameObject.SetActive(true);
            CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        }
        public virtual void CloseScene()
        {
            this.gameObject.SetActive(false);

        }


    }

}
