/*
 * Places an aiming arrow at the cannon and rotates it toward the set direction. Each frame it
 * eases its length and opacity: for directions whose y is under 10 it fades out, and otherwise it
 * grows toward the distance to the screen edge, capped by the direction's length plus 100.
 */
using UnityEngine;

namespace BubbleGo
{
    public class ArrowTip : EXMonoBehaviour
    {
        public static ArrowTip Instance;

        public CanvasGroup canvasGroup;

        public RectTransform bodyImage;

        private Vector2 Dir = Vector2.zero;

        private float angle;

        public void Set(Vector2 dir)
        {
            Dir = dir;
            // VectorAngle returns positive angles for upward directions, e.g. (0,1) gives 90 and
            // (-1,1) gives 135, so the Z rotation turns the right-pointing arrow onto dir; a zero
            // dir keeps the last rotation.
            angle = VectorAngle(dir, Vector2.right);
            base.transform.localPosition = Cannon.Instance.transform.localPosition;
            if (dir != Vector2.zero)
            {
                base.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
            }
        }

        public override void EXAwake()
        {
            base.EXAwake();
            Instance = this;
        }

        public override void EXUpdate()
        {
            base.EXUpdate();
            if (Dir.y < 10f)
            {
                canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, 0f, 0.3f);
                bodyImage.sizeDelta = Vector2.Lerp(bodyImage.sizeDelta, new Vector2(0f, 10f), 0.3f);
                return;
            }
            float num = ViewRoot.GameResolution.x / 2f;
            float num2 = Mathf.Abs(base.transform.localPosition.y) + ViewRoot.GameResolution.y / 2f;
            canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, 1f, 0.3f);
            // Cosine of the angle to the region's corner: a larger cosine means a shallower ray
            // that meets the side (half-width / cos), otherwise the top (height / sin). Example:
            // half-width 360 and height 1000 give 0.339, so at 45 degrees (cos 0.707) the length
            // is about 509, minus 100 gives 409.
            float num3 = num / Mathf.Sqrt(Mathf.Pow(num, 2f) + Mathf.Pow(num2, 2f));
            float num4 = 0f;
            float num5 = 0f;
            if (angle > 90f)
            {
                angle = 180f - angle;
            }
            if (angle != 90f)
            {
                num4 = Mathf.Cos(angle * ((float)System.Math.PI / 180f));
                if (num4 > num3)
                {
                    num5 = num / num4;
                }
                else
                {
                    num5 = num2 / Mathf.Sin(angle * ((float)System.Math.PI / 180f));
                }
            }
            else
            {
                num5 = num2;
            }
            num5 -= 100f;
            bodyImage.sizeDelta = Vector2.Lerp(bodyImage.sizeDelta, new Vector2(Mathf.Min(num5, Dir.magnitude + 100f), 10f), 0.3f);
        }

        private float VectorAngle(Vector2 from, Vector2 to)
        {
            if (from == Vector2.one || to == Vector2.one)
            {
                return 0f;
            }
            float num = Vector2.Angle(from, to);
            float z = Vector3.Cross(from, to).z;
            if (z > 0f)
            {
                return 0f - num;
            }
            return num;
        }
    }
}
