/*
 * Shows a looping tap hint. Create spawns the prefab under the current view and stores the motion
 * settings. EXStart slides the hand in from an offset, pulses the touch mark and slides the hand
 * back, repeating before destroying the object.
 */
using UnityEngine;
using DG.Tweening;

namespace BubbleGo
{
    /// <summary>
    /// 手指提示
    /// </summary>
    public class HandTip : EXMonoBehaviour
    {
        public static HandTip Instance;

        public GameObject handGO;

        public GameObject touchGO;

        float angle;

        float delta;

        int num;

        public override void EXAwake()
        {
            base.EXAwake();
            Instance = this;
        }

        public override void EXStart()
        {
            base.EXStart();
            // The offset is delta along angle. With the defaults of 296 degrees and 120 it comes
            // to about (52.6, -107.9), below and right of the tap point.
            Vector2 startV = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * delta;
            handGO.transform.localPosition = startV;
            handGO.transform.rotation = Quaternion.Euler(0, 0, angle);
            touchGO.transform.localScale = Vector3.zero;
            // One pass takes 0.7 + 0.3 + 0.3 + 0.7 = 2 s, so with n = 3 the hint runs 6 s before
            // the object is destroyed.
            DOTween.Sequence().Append(handGO.transform.DOLocalMove(Vector2.zero, 0.7f)).
                Append(touchGO.transform.DOScale(Vector3.one, 0.3f)).Append(touchGO.transform.DOScale(Vector3.zero, 0.3f)).
                Append(handGO.transform.DOLocalMove(startV, 0.7f)).
                SetLoops(num).OnComplete(() => { Destroy(gameObject); });
        }

        /// <summary>
        /// 生成提示点击
        /// </summary>
        /// <param name="pos">起始位置</param>
        /// <param name="a">移动角度</param>
        /// <param name="d">移动距离</param>
        /// <param name="n">动画次数</param>
        public static HandTip Create(Vector2 pos, float a = 296, float d = 120, int n = 3)
        {
            PrefabManager.New("HandTip");
            Instance.transform.SetParent(ViewRoot.Main.CurrentView.transform, false);
            Instance.transform.position = pos;
            // These fields are set after New returns and are read in EXStart, so they must be in
            // place before EXStart runs.
            Instance.angle = a;
            Instance.delta = d;
            Instance.num = n;
            return Instance;
        }

    }
}
