/*
 * Base class for the panels: fades a CanvasGroup in or out over 0.2 s of unscaled time and blocks
 * clicks unless the panel is fully shown.
 */
using UnityEngine;
using DG.Tweening;

namespace BecueTogether
{
    /// <summary>
    /// 场景打开和关闭管理类
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]//克隆有CanvasGroup类跳过，没有的自动添加
    public class SceneCtrl : MonoBehaviour, ICanvasRaycastFilter
    {
        [HideInInspector]
        public CanvasGroup cg;

        /// <summary>
        /// Raycast必要函数，用于限制未打开场景无法交互
        /// </summary>
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            // Clicks reach the panel only at full alpha, so it cannot be pressed during a fade or
            // while a subclass leaves alpha at 0.
            return CG.alpha == 1;
        }

        public CanvasGroup CG
        {
            get
            {
                // Looked up once, and added if missing, so CG never returns null.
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
            // DOKill stops a running close fade, so its OnComplete cannot deactivate the panel
            // that was just opened.
            CG.DOKill();
            CG.alpha = 0;
            this.gameObject.SetActive(true);
            CG.DOFade(1, 0.2f).SetEase(Ease.Linear).SetUpdate(true);
        }

        public virtual void CloseScene()
        {
            CG.DOFade(0, 0.2f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() =>
            {
                this.gameObject.SetActive(false);
            });
        }
    }
}
