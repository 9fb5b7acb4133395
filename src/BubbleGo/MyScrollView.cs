/*
 * A scroll view that stores the content position as normalized progress from 0 to 1 on each axis.
 * Drag events move the target progress. EXFixedUpdate eases current progress toward the target,
 * snaps to the nearest child when hGrid is set and no drag is running, and pulls targets back into
 * 0..1 after an overscroll. EXUpdate writes current progress into content.localPosition and raises
 * OnHorizontalIdChange when the child nearest the center changes. Because the position is
 * rewritten every frame, any other change to the content's position is overwritten on the next
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace BubbleGo
{
    public class MyScrollView : EXMonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public GridLayoutGroup contentLayout;

        public bool hMove;
        public bool vMove;

        public bool hGrid;
        public bool vGrid;

        public float currentHorizontalProgress;
        public float currentVerticalProgress;
        public float targetHorizontalProgress;
        public float targetVerticalProgress;

        private float contentWidth
        {
            get
            {
                // The content span uses spacing as the full step between children plus padding,
                // not the cell size. For example, padding 100 + 100 and spacing 200 with 5
                // children gives 1000.
                return contentLayout.padding.left + contentLayout.spacing.x * (content.childCount - 1) + contentLayout.padding.right;
            }
        }
        private float contentHeight
        {
            get
            {
                return contentLayout.padding.top + contentLayout.spacing.y * (content.childCount - 1) + contentLayout.padding.bottom;
            }
        }
        private float viewWidth
        {
            get
            {
                return (transform as RectTransform).sizeDelta.x;
            }
        }
        private float viewHeight
        {
            get
            {
                return (transform as RectTransform).sizeDelta.y;
            }
        }
        /// <summary>
        /// Progress and position relate by pos = (0.5 - pro) × (content - view). With content 1000
        /// and view 400, progress 0 puts the content at +300, 0.5 at 0 and 1 at -300. On an axis
        /// where the content fits inside the view, progress and position are both 0.
        /// </summary>
        private Vector2 Pos2Pro(Vector2 pos)
        {
            Vector2 pro = Vector2.zero;
            if (contentWidth > viewWidth)
            {
                pro.x = 0.5f - pos.x / (contentWidth - viewWidth);
            }
            if (contentHeight > viewHeight)
            {
                pro.y = 0.5f - pos.y / (contentHeight - viewHeight);
            }
            return pro;
        }
        private Vector2 Pro2Pos(Vector2 pro)
        {
            Vector2 pos = Vector2.zero;
            if (contentWidth > viewWidth)
            {
                pos.x = (0.5f - pro.x) * (contentWidth - viewWidth);
            }
            if (contentHeight > viewHeight)
            {
                pos.y = (0.5f - pro.y) * (contentHeight - viewHeight);
            }
            return pos;
        }
        public float horizontalProgress
        {
            get
            {
                return Pos2Pro(content.localPosition).x;
            }
            set
            {
                // Assigning a Vector2 to localPosition sets z to 0.
                content.localPosition = new Vector2(Pro2Pos(new Vector2(value, 0)).x, content.localPosition.y);
            }
        }
        public float verticalProgress
        {
            get
            {
                return Pos2Pro(content.localPosition).y;
            }
            set
            {
                content.localPosition = new Vector2(content.localPosition.x, Pro2Pos(new Vector2(0, value)).y);
            }
        }
        /// <summary>
        /// Maps a position to the nearest child index. n/2 is half a step past the center index
        /// (n-1)/2, so the truncation acts as rounding. With 5 children and spacing 200, x = 0
        /// gives 2.5 → 2, x = -90 gives 2.95 → 2, and x = -110 gives 3.05 → 3. Results are clamped
        /// to 0..n-1, and zero or negative spacing always yields 0.
        /// </summary>
        private int hPos2Id(float pos)
        {
            if (contentLayout.spacing.x > 0)
            {
                return (int)Mathf.Clamp(content.childCount / 2f - pos / contentLayout.spacing.x, 0, content.childCount - 1);
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Inverse of hPos2Id: returns the position that centers child id, so id 3 of 5 with
        /// spacing 200 gives -200.
        /// </summary>
        private float hId2Pos(int id)
        {
            return ((content.childCount - 1) / 2f - id) * contentLayout.spacing.x;
        }
        public int horizontalId
        {
            get
            {
                return hPos2Id(content.localPosition.x);
            }
            set
            {
                hJumpToId(value);
            }
        }
        /// <summary>
        /// Setting current progress as well as the target skips the animation, so the content lands
        /// on the id at the next EXUpdate.
        /// </summary>
        public void hJumpToId(int id)
        {
            hMoveToId(id);
            currentHorizontalProgress = targetHorizontalProgress;
        }
        public void hMoveToId(int id)
        {
            // The position is written only so it can be read back as progress. The next EXUpdate
            // overwrites it with current progress, which then eases toward this target.
            content.localPosition = new Vector2(hId2Pos(id), content.localPosition.y);
            targetHorizontalProgress = horizontalProgress;
        }
        /// <summary>
        /// Starts at -1, so the first EXUpdate always raises OnHorizontalIdChange with the initial
        /// id.
        /// </summary>
        private int currentHorizontalId = -1;
        public System.Action<int> OnHorizontalIdChange;
        public override void EXUpdate()
        {
            base.EXUpdate();
            horizontalProgress = currentHorizontalProgress;
            verticalProgress = currentVerticalProgress;

            if (currentHorizontalId != horizontalId)
            {
                currentHorizontalId = horizontalId;
                if (OnHorizontalIdChange != null)
                {
                    OnHorizontalIdChange(currentHorizontalId);
                }
            }
        }
        /// <summary>
        /// Fraction of the remaining distance covered each fixed step: 20 percent, which leaves
        /// 0.8^10 ≈ 0.11 of the distance after ten steps.
        /// </summary>
        private const float LerpVelocity = 0.2f;
        public override void EXFixedUpdate()
        {
            base.EXFixedUpdate();
            if (!isDrag)
            {
                // Outside a drag, target progress beyond 0..1 is eased back toward the edge, which
                // gives an overscroll bounce.
                targetHorizontalProgress = Mathf.Lerp(targetHorizontalProgress, Mathf.Clamp01(targetHorizontalProgress), LerpVelocity);
                targetVerticalProgress = Mathf.Lerp(targetVerticalProgress, Mathf.Clamp01(targetVerticalProgress), LerpVelocity);
            }

            // With hGrid set and no drag, the horizontal aim is the target converted to a
            // position, rounded to the nearest child and converted back, so the view settles on a
            // child's center.
            currentHorizontalProgress = Mathf.Lerp(currentHorizontalProgress, (hGrid && !isDrag) ? Pos2Pro(new Vector2(hId2Pos(hPos2Id(Pro2Pos(new Vector2(targetHorizontalProgress, 0)).x)), 0)).x : targetHorizontalProgress, LerpVelocity);
            currentVerticalProgress = Mathf.Lerp(currentVerticalProgress, targetVerticalProgress, LerpVelocity);
        }

        private bool isDrag;
        public void OnBeginDrag(PointerEventData eventData)
        {
            isDrag = true;
            // The target starts from what is shown, so a drag continues from the current spot
            // rather than from a stale target.
            targetHorizontalProgress = currentHorizontalProgress;
            targetVerticalProgress = currentVerticalProgress;
        }
        public void OnDrag(PointerEventData eventData)
        {
            if (hMove)
            {
                // A 300-pixel drag moves progress by 1, the full range, whatever the content
                // width. Dragging right lowers progress, which moves the content right.
                targetHorizontalProgress -= eventData.delta.x / 300f;
            }
            if (vMove)
            {
                targetVerticalProgress -= eventData.delta.y / 300f;
            }
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            isDrag = false;
        }
    }
}
