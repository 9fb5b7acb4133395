/*
 * Aiming arrow for the tutorial cannon. Set stores a direction, moves the arrow to TeachCannon's
 * position and rotates it to match. Each update eases the arrow body toward a length clipped to
 * the screen edges, or fades it out when the direction's y is below 10.
 */
using BubbleGo;

using UnityEngine;
using UnityEngine.UI;

namespace BubbleGo {
public class TeachArrowTip : EXMonoBehaviour {

  public static TeachArrowTip Instance;

  public CanvasGroup canvasGroup;
  public RectTransform bodyImage;
  private Vector2 Dir = Vector2.zero;
  private float angle = 0;

  public void Set (Vector2 dir) {
    Dir = dir;
    angle = VectorAngle(dir, Vector3.right);
    transform.localPosition = TeachCannon.Instance.transform.localPosition;
    if (dir != Vector2.zero)
      transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
  }

  public override void EXAwake () {
    base.EXAwake();
    Instance = this;
  }

  public override void EXUpdate () {
    base.EXUpdate();
    // An aim with y below 10, including the zero vector, counts as no aim. Alpha and width ease
    // 30% per frame toward 0.
    if (Dir.y < 10) {
      canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, 0, 0.3f);
      bodyImage.sizeDelta = Vector2.Lerp(bodyImage.sizeDelta, new Vector2(0, 10), 0.3f);
      return;
    }
    // x is half the screen width and y is the distance from the arrow's origin up to the top edge.
    float x = ViewRoot.GameResolution.x / 2;
    float y = Mathf.Abs(transform.localPosition.y) + ViewRoot.GameResolution.y / 2;
    canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, 1, 0.3f);
    // alphaAngle is the cosine of the angle to the top corner. With x = 360 and y = 1000 it is
    // about 0.339, so a 30° aim (cos 0.866) hits the side wall at 360 / 0.866 ≈ 416.
    float alphaAngle = x / Mathf.Sqrt(Mathf.Pow(x, 2) + Mathf.Pow(y, 2));
    float cosA = 0;
    float length = 0;
    // Angles above 90 are mirrored into 0 to 90, so left and right aims use the same edge math.
    // This overwrites the stored angle.
    if (angle > 90)
      angle = 180 - angle;
    if (angle != 90) {
      cosA = Mathf.Cos(angle * Mathf.Deg2Rad);
      if (cosA > alphaAngle)
        length = x / cosA;
      else
        length = y / Mathf.Sin(angle * Mathf.Deg2Rad);
    } else
      length = y;
    length -= 100;
    // The body is 10 high and at most Dir.magnitude + 100 long.
    bodyImage.sizeDelta = Vector2.Lerp(bodyImage.sizeDelta, new Vector2(Mathf.Min(length, Dir.magnitude + 100), 10), 0.3f);
  }

  /// <summary>
  /// Returns the unsigned angle, negated when the cross product's z is positive. For from = up and
  /// to = right it returns +90, which rotates a right-pointing arrow upward.
  /// </summary>
  float VectorAngle (Vector2 from, Vector2 to) {
    if (from == Vector2.one || to == Vector2.one)
      return 0;
    float angle = Vector2.Angle(from, to);
    float sign = Vector3.Cross(from, to).z;
    if (sign > 0)
      return -angle;
    else
      return angle;
  }
}
}
