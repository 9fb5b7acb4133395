using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace BubbleGo
{
    public class ViewTransition : EXMonoBehaviour
    {
        public static ViewTransition Instance;

        public CanvasGroup canvasGroup;
        public Action toDo;
        public Action endToDo;

        public RectTransform[] leftClouds;
        public RectTransform[] rightClouds;
        private float delay;
        private const float FadeTime = 0.25f;
        private Tween fadeTween;
        private const float cloudMoveTime = 0.35f;

        public override void EXAwake()
        {
            base.EXAwake();
            Instance = this;
        }

        public override void EXUpdate()
        {
            base.EXUpdate();
            // Reasserted every update so the overlay draws above views opened under ViewRoot
            // later.
            transform.SetAsLastSibling();

        }

        private void CompleteToDo()
        {
            if (toDo !=null)
                toDo();

            transform.SetAsLastSibling();
            
            // SetUpdate(true) makes the DOTween fade ignore Time.timeScale, so it still runs while
            // the game is paused.
            fadeTween = canvasGroup.DOFade(0, FadeTime).SetUpdate(true).OnComplete(
                () =>
                {
                    DestroyImmediate(gameObject);
                    if (endToDo != null)
                    {
                        endToDo();
                    }
                });
        }

        public override void EXOnDestroy()
        {
            base.EXOnDestroy();
            Instance = null;
        }
        

        IEnumerator cover()
        {
            if (delay>0)
                yield return new WaitForSeconds(delay);
            
            foreach (RectTransform trans in leftClouds)
                trans.transform.DOLocalMoveX(-100, cloudMoveTime);

            foreach (RectTransform trans in rightClouds)
                trans.transform.DOLocalMoveX(100, cloudMoveTime);

            yield return new WaitForSeconds(cloudMoveTime);
            if (toDo !=null)
                toDo();

            transform.SetAsLastSibling();
            
            yield return new WaitForSeconds(cloudMoveTime);
                
            //左左右右 分开
            foreach (RectTransform trans in leftClouds)
                trans.transform.DOLocalMoveX(-750, cloudMoveTime);

            foreach (RectTransform trans in rightClouds)
                trans.transform.DOLocalMoveX(750, cloudMoveTime);

            yield return new WaitForSeconds(cloudMoveTime);

            
            Destroy(gameObject);
            if (endToDo != null)
            {
                endToDo();
            }
        }

        public static ViewTransition Cover(Action todo, float t = 0)
        {
            if (Instance == null)
            {
                Instance = PrefabManager.New("ViewTransition").GetComponent<ViewTransition>();
                Instance.transform.SetParent(ViewRoot.Main.transform, false);
            };
            Instance.toDo = todo;
            Instance.delay = t;
            Instance.StartCoroutine(Instance.cover());
            return Instance;
        }

        public static ViewTransition Fade(Action todo)
        {
            return Fade(todo, 0);
        }
        
        public static ViewTransition Fade(Action todo, float t)
        {
            if (Instance != null)
            {
                if (Instance.fadeTween != null)
                    Instance.fadeTween.Kill();
                Instance.toDo = todo;

                // The duration scales with the missing alpha: alpha 0.4 gives 0.6 x 0.25 = 0.15 s,
                // and alpha 1 gives 0 s.
                Instance.canvasGroup.DOFade(1, (1 - Instance.canvasGroup.alpha) * FadeTime).SetUpdate(true).OnComplete
                    (() =>
                        {
                            Instance.CompleteToDo();                    
                        } );
            }
            else
            {
                Instance = PrefabManager.New("ViewTransition").GetComponent<ViewTransition>();
                Instance.transform.SetParent(ViewRoot.Main.transform, false);
                Instance.toDo = todo;
                Instance.delay = t;
            }
            
            return Instance;
        }

        public void OnEnd(Action todo)
        {
            // Replaces any earlier end callback; it must be set before the transition destroys
            // itself.
            endToDo = todo;
        }
    }
}
