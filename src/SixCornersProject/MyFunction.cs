/*
 * Collects stateless static helpers. They cover planar angle and distance, a delayed-call
 * coroutine, two string encoders and an HSV-to-RGB conversion. They also include extension methods
 * that overwrite or add to one component of a Transform's position, rotation or scale, a
 * Rigidbody's velocity, or a material's alpha. The angle and distance helpers drop z, so they
 * measure in the x-y plane only.
 */
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace SixCornersProject
{
    public class MyFunction
    {
        /// <summary>
        /// Angle -180 ~ 180  
        /// </summary>
        /// <param name="direction"></param>The transform direction between "Target" and "Obj" 
        /// <returns></returns>
        public static float Angle180(Vector3 direction)
        {
            // Zeroing z changes only the local copy of the struct; Vector3.Angle gives 0 to 180
            // from +x and the sign comes from y, e.g. (0,-1,0) gives -90.
            direction.z = 0;
            Vector3.Angle(direction, Vector3.right);
            if (direction.y >= 0)
            {
                return Vector3.Angle(direction, Vector3.right);
            }
            else
            {
                return -Vector3.Angle(direction, Vector3.right);
            }
        }
        /// <summary>
        /// Angle 0 ~ 360
        /// </summary>
        /// <param name="direction"></param>The transform direction between "Target" and "Obj" 
        /// <returns></returns>
        public static float Angle360(Vector3 direction)
        {
            // Same as Angle180 but negative-y directions map to 360 minus the angle, e.g. (0,-1,0)
            // gives 270 and (1,0,0) gives 0.
            direction.z = 0;
            Vector3.Angle(direction, Vector3.right);
            if (direction.y >= 0)
            {
                return Vector3.Angle(direction, Vector3.right);
            }
            else
            {
                return 360 - Vector3.Angle(direction, Vector3.right);
            }
        }

        /// <summary>
        /// Example: (3,4,9) and (0,0,0) are 5 apart because z is ignored.
        /// </summary>
        public static float Distance(Vector3 pos1, Vector3 pos2) //距离
        {
            pos1.z = 0;
            pos2.z = 0;
            return (pos1 - pos2).magnitude;
        }
        /*延时调用方法*/
        public static IEnumerator DelayDo(System.Action action, float DelayTime)
        {
            // Nothing happens until a MonoBehaviour starts the coroutine, and the wait uses scaled
            // game time, so it stalls while Time.timeScale is 0.
            yield return new WaitForSeconds(DelayTime);
            action();
        }

        /*获取 unicode 编码表示的字符串*/
        public static string S2U8(string s)
        {
            if (s == null) return null;
            var dest = "";

            foreach (char t in s)
            {
                int unicode = t;
                dest += "\\u" + unicode.ToString("x4");
            }
            return WWW.EscapeURL(dest);
        }
        /*MD5 返回16个字节的加密字符春*/
        public static string Md5Sum(string input)
        {

            MD5 md5 = MD5.Create();
            // Encoding.ASCII replaces each non-ASCII character with "?" before hashing, and a null
            // input throws.
            byte[] inputBytes = Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);

            StringBuilder sb = new StringBuilder();
            // The 16 hash bytes become 32 uppercase hex characters.
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }
        /*改变颜色 以饱和度*/
        public static Color HSVtoRGB(float h, float s, float v)
        {
            int i; //h 0~360 s,v 0~1

            float f, p, q, t, r, g, b;

            // Zero saturation is a gray of brightness v whatever the hue.
            if (s == 0)
            {
                r = g = b = v;
                return new Color(r, g, b, 1);
            }
            // Example: h=90, s=1, v=1 gives h=1.5, i=1, f=0.5, p=0, q=0.5, t=0.5, so case 1
            // returns (0.5, 1, 0).
            h /= 60f;
            i = Mathf.FloorToInt(h);
            f = h - i;
            p = v * (1 - s);
            q = v * (1 - s * f);
            t = v * (1 - s * (1 - f));

            // A hue below 0 or above 360 gives i outside 0 to 6 and also takes the default branch.
            switch (i)
            {

                case 0: case 6: r = v; g = t; b = p; break;
                case 1: r = q; g = v; b = p; break;
                case 2: r = p; g = v; b = t; break;
                case 3: r = p; g = q; b = v; break;
                case 4: r = t; g = p; b = v; break;
                // Sector 5 falls here; h=360 gives i=6 and is handled with sector 0, giving red, the
                // same as h=0.
                default: r = v; g = p; b = q; break;

            }
            return new Color(r, g, b, 1);
        }

    }
        /// <summary>
        /// Each method rebuilds the whole vector with one component replaced or offset, because
        /// these Unity properties return struct copies whose fields cannot be assigned in place.
        /// </summary>
        public static class  DateSetting  {
    public static  void  SetLocalPositionX(this Transform transform,float  x)  {
        Vector3 pos= new  Vector3(x, transform.localPosition.y, transform.localPosition.z);
        transform.localPosition =  pos;
    }
    public static  void  SetLocalPositionY(this Transform transform, float  y)  {
        Vector3 pos = new  Vector3(transform.localPosition.x, y, transform.localPosition.z);
        transform.localPosition = pos;
    }
    public static  void  SetLocalPositionZ(this Transform transform, float  z)  {
        Vector3  pos = new  Vector3(transform.localPosition.x, transform.localPosition.y, z);
        transform.localPosition = pos;
    }

    /// <summary>
    /// World-space counterparts of the local setters, so the result does not depend on parent
    /// transforms.
    /// </summary>
    public static  void  SetPositionX(this Transform transform, float  x)  {
        Vector3 pos = new  Vector3(x, transform.position.y, transform.position.z);
        transform.position = pos;
    }
    public static  void  SetPositionY(this Transform transform, float  y)  {
        Vector3 pos = new  Vector3(transform.position.x, y, transform.position.z);
        transform.position = pos;
    }
    public static  void  SetPositionZ(this Transform transform, float  z)  {
        Vector3 pos = new  Vector3(transform.position.x, transform.position.y, z);
        transform.position = pos;
    }

    /// <summary>
    /// The untouched angles are read back from the current rotation, which Unity reports in the 0
    /// to 360 range rather than as last assigned.
    /// </summary>
    public static  void  SetLocalEulerAnglesX(this Transform transform, float  x)  {
        Vector3 eulerAngles = new  Vector3(x, transform.localEulerAngles.y, transform.localEulerAngles.z);
        transform.localEulerAngles = eulerAngles;
    }
    public static  void  SetLocalEulerAnglesY(this Transform transform, float  y)  {
        Vector3 eulerAngles = new  Vector3(transform.localEulerAngles.x, y, transform.localEulerAngles.z);
        transform.localEulerAngles = eulerAngles;
    }
    public static  void  SetLocalEulerAnglesZ(this Transform transform, float  z)  {
        Vector3 eulerAngles = new  Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, z);
        transform.localEulerAngles = eulerAngles;
    }

    /// <summary>
    /// Changes the rotation relative to the scene root rather than the parent.
    /// </summary>
    public static  void  SetEulerAnglesX(this Transform transform, float  x)  {
        Vector3 eulerAngles = new  Vector3(x, transform.eulerAngles.y, transform.eulerAngles.z);
        transform.eulerAngles = eulerAngles;
    }
    public static  void  SetEulerAnglesY(this Transform transform, float  y)  {
        Vector3 eulerAngles = new  Vector3(transform.eulerAngles.x, y, transform.eulerAngles.z);
        transform.eulerAngles = eulerAngles;
    }
    public static  void  SetEulerAnglesZ(this Transform transform, float  z)  {
        Vector3 eulerAngles = new  Vector3(transform.eulerAngles.x, transform.eulerAngles.y, z);
        transform.eulerAngles = eulerAngles;
    }

    public static  void  SetLocalScaleX(this Transform transform, float  x)  {
        Vector3 scale = new  Vector3(x, transform.localScale.y, transform.localScale.z);
        transform.localScale = scale;
    }
    public static  void  SetLocalScaleY(this Transform transform, float  y)  {
        Vector3 scale = new  Vector3(transform.localScale.x, y, transform.localScale.z);
        transform.localScale = scale;
    }
    public static  void  SetLocalScaleZ(this Transform transform, float  z)  {
        Vector3 scale = new  Vector3(transform.localScale.x, transform.localScale.y, z);
        transform.localScale = scale;
    }

    /// <summary>
    /// Replaces one velocity component directly, without going through forces or mass; the Add
    /// versions below offset it instead.
    /// </summary>
    public static  void  SetVelocityX(this Rigidbody  rigidbody, float  x)  {
        Vector3 velocity = new  Vector3(x, rigidbody.velocity.y, rigidbody.velocity.z);
        rigidbody.velocity = velocity;
    }
    public static  void  SetVelocityY(this Rigidbody  rigidbody, float  y)  {
        Vector3 velocity = new  Vector3(rigidbody.velocity.x, y, rigidbody.velocity.z);
        rigidbody.velocity = velocity;
    }
    public static  void  SetVelocityZ(this Rigidbody  rigidbody, float  z)  {
        Vector3 velocity = new  Vector3(rigidbody.velocity.x, rigidbody.velocity.y, z);
        rigidbody.velocity = velocity;
    }

    /// <summary>
    /// Example: velocity (2,0,0) with AddVelocityX(3) becomes (5,0,0).
    /// </summary>
    public static  void  AddVelocityX(this Rigidbody  rigidbody, float  x)  {
        Vector3 velocity = new  Vector3(rigidbody.velocity.x + x, rigidbody.velocity.y, rigidbody.velocity.z);
        rigidbody.velocity = velocity;
    }
    public static  void  AddVelocityY(this Rigidbody  rigidbody, float  y)  {
        Vector3 velocity = new  Vector3(rigidbody.velocity.x, rigidbody.velocity.y + y, rigidbody.velocity.z);
        rigidbody.velocity = velocity;
    }
    public static  void  AddVelocityZ(this Rigidbody  rigidbody, float  z)  {
        Vector3 velocity = new  Vector3(rigidbody.velocity.x, rigidbody.velocity.y, rigidbody.velocity.z + z);
        rigidbody.velocity = velocity;
    }
    /// <summary>
    /// 设置Matrial 的alo值。
    /// </summary>
    /// <param name="matrial">Matrial Obj.</param>
    /// <param name="a">An value.</param>
    public static void SetColorA(this Material matrial, float a)
    {
        // Builds a new color with the given alpha and assigns it back, since Material.color
        // returns a copy.
        Color color = new Color(matrial.color.r, matrial.color.g, matrial.color.b, a);
        matrial.color = color;
    }
}
}
