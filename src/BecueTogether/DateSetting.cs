/*
 * Extension methods that change one component of a Transform, Rigidbody, UI Text, UI Image or
 * Material value while keeping the others. Each method reads the current Vector3 or Color, builds
 * a new one with one component replaced or offset, and writes the whole value back. This is needed
 * because these properties return struct copies, so assigning to, say, transform.position.x
 * directly would not compile. The methods share no state and can be called in any order.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BecueTogether
{
/// <summary>
/// Static and non-generic, which lets the this-parameter methods below be called as extension
/// methods, e.g. transform.SetPositionZ(-2f).
/// </summary>
public static class DateSetting
{
    #region Vector3修改单个值
    /// <summary>
    /// Offsets rather than replaces: with localPosition (1, 2, 3) and y = 0.5 the result is (1,
    /// 2.5, 3).
    /// </summary>
    public static void AddLocalPositionY(this Transform transform, float y)
    {
        Vector3 temp = new Vector3(transform.localPosition.x, transform.localPosition.y + y, transform.localPosition.z);
        transform.localPosition = temp;
    }

    public static void SetLocalPositionX(this Transform transform, float x)
    {
        Vector3 temp = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
        transform.localPosition = temp;
    }

    public static void SetLocalPositionY(this Transform transform, float y)
    {
        Vector3 temp = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
        transform.localPosition = temp;
    }

    public static void SetLocalPositionZ(this Transform transform, float z)
    {
        Vector3 temp = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
        transform.localPosition = temp;
    }

    /// <summary>
    /// Works in world space, so the written x is a scene coordinate rather than one relative to the
    /// parent. Unity recomputes localPosition from it, so the local result depends on the parent's
    /// rotation and scale.
    /// </summary>
    public static void SetPositionX(this Transform transform, float x)
    {
        Vector3 temp = new Vector3(x, transform.position.y, transform.position.z);
        transform.position = temp;
    }

    public static void SetPositionY(this Transform transform, float y)
    {
        Vector3 temp = new Vector3(transform.position.x, y, transform.position.z);
        transform.position = temp;
    }

    public static void SetPositionZ(this Transform transform, float z)
    {
        Vector3 temp = new Vector3(transform.position.x, transform.position.y, z);
        transform.position = temp;
    }

    /// <summary>
    /// The kept y and z are whatever Unity reports after converting from the stored rotation, which
    /// can differ from angles written earlier.
    /// </summary>
    public static void SetLocalEulerAnglesX(this Transform transform, float x)
    {
        Vector3 temp = new Vector3(x, transform.localEulerAngles.y, transform.localEulerAngles.z);
        transform.localEulerAngles = temp;
    }

    public static void SetLocalEulerAnglesY(this Transform transform, float y)
    {
        Vector3 temp = new Vector3(transform.localEulerAngles.x, y, transform.localEulerAngles.z);
        transform.localEulerAngles = temp;
    }

    public static void SetLocalEulerAnglesZ(this Transform transform, float z)
    {
        Vector3 temp = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, z);
        transform.localEulerAngles = temp;
    }

    /// <summary>
    /// Same as the local variants but on world rotation, so the parent's rotation shapes the
    /// resulting local angles.
    /// </summary>
    public static void SetEulerAnglesX(this Transform transform, float x)
    {
        Vector3 temp = new Vector3(x, transform.eulerAngles.y, transform.eulerAngles.z);
        transform.eulerAngles = temp;
    }

    public static void SetEulerAnglesY(this Transform transform, float y)
    {
        Vector3 temp = new Vector3(transform.eulerAngles.x, y, transform.eulerAngles.z);
        transform.eulerAngles = temp;
    }

    public static void SetEulerAnglesZ(this Transform transform, float z)
    {
        Vector3 temp = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, z);
        transform.eulerAngles = temp;
    }

    public static void SetLocalScaleX(this Transform transform, float x)
    {
        Vector3 temp = new Vector3(x, transform.localScale.y, transform.localScale.z);
        transform.localScale = temp;
    }

    public static void SetLocalScaleY(this Transform transform, float y)
    {
        Vector3 temp = new Vector3(transform.localScale.x, y, transform.localScale.z);
        transform.localScale = temp;
    }

    public static void SetLocalScaleZ(this Transform transform, float z)
    {
        Vector3 temp = new Vector3(transform.localScale.x, transform.localScale.y, z);
        transform.localScale = temp;
    }

    /// <summary>
    /// Replaces one velocity component directly without applying a force, keeping the other two.
    /// For example, SetVelocityY(0) stops vertical motion but keeps horizontal speed.
    /// </summary>
    public static void SetVelocityX(this Rigidbody rigidbody, float x)
    {
        Vector3 temp = new Vector3(x, rigidbody.velocity.y, rigidbody.velocity.z);
        rigidbody.velocity = temp;
    }

    public static void SetVelocityY(this Rigidbody rigidbody, float y)
    {
        Vector3 temp = new Vector3(rigidbody.velocity.x, y, rigidbody.velocity.z);
        rigidbody.velocity = temp;
    }

    public static void SetVelocityZ(this Rigidbody rigidbody, float z)
    {
        Vector3 temp = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, z);
        rigidbody.velocity = temp;
    }

    /// <summary>
    /// Adds to the current component: velocity (2, -1, 0) with x = 3 gives (5, -1, 0).
    /// </summary>
    public static void AddVelocityX(this Rigidbody rigidbody, float x)
    {
        Vector3 temp = new Vector3(rigidbody.velocity.x + x, rigidbody.velocity.y, rigidbody.velocity.z);
        rigidbody.velocity = temp;
    }

    public static void AddVelocityY(this Rigidbody rigidbody, float y)
    {
        Vector3 temp = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y + y, rigidbody.velocity.z);
        rigidbody.velocity = temp;
    }

    public static void AddVelocityZ(this Rigidbody rigidbody, float z)
    {
        Vector3 temp = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, rigidbody.velocity.z + z);
        rigidbody.velocity = temp;
    }
    #endregion

    #region Color修改单个值
    //UI
    public static void SetTextA(this Text text, float a)
    {
        // Alpha is on Color's 0 to 1 scale, so 0 makes the text fully transparent and 1 opaque,
        // while rgb stay unchanged.
        Color temp = new Color(text.color.r, text.color.g, text.color.b, a);
        text.color = temp;
    }

    public static void SetImageA(this Image image, float a)
    {
        Color temp = new Color(image.color.r, image.color.g, image.color.b, a);
        image.color = temp;
    }

    //Render
    public static void SetColorA(this Material matrial, float a)
    {
        // Writes through Material.color, so every renderer sharing this material instance sees the
        // new alpha.
        Color temp = new Color(matrial.color.r, matrial.color.g, matrial.color.b, a);
        matrial.color = temp;
    }
    #endregion
}
}
