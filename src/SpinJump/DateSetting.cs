/*
 * Extension helpers that change one component of a Transform, Rigidbody, Text, Image or Material
 * value. Position, rotation, scale, velocity and color are struct properties that hand back a
 * copy, so a field cannot be assigned in place. Each helper reads the whole value, builds a new
 * one with a single component replaced or offset, and writes it back. All other components keep
 * the values they had when read.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SpinJump
{
    public static class DateSetting
    {
        //transform数据改动扩展
        public static void AddLocalPositionY(this Transform transform, float y)
        {
            // Adds to y instead of replacing it; localPosition (1, 2, 3) with y 0.5 becomes (1,
            // 2.5, 3).
            Vector3 newPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + y, transform.localPosition.z);
            transform.localPosition = newPosition;
        }
        /// <summary>
        /// The local setters work in the parent's space and leave the world position to follow from
        /// the parent's transform.
        /// </summary>
        public static void SetLocalPositionX(this Transform transform, float x)
        {
            Vector3 newPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
            transform.localPosition = newPosition;
        }
        public static void SetLocalPositionY(this Transform transform, float y)
        {
            Vector3 newPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
            transform.localPosition = newPosition;
        }
        public static void SetLocalPositionZ(this Transform transform, float z)
        {
            Vector3 newPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
            transform.localPosition = newPosition;
        }

        /// <summary>
        /// The world-space setters take an absolute world coordinate; under a parent, Unity works
        /// out the matching local position itself.
        /// </summary>
        public static void SetPositionX(this Transform transform, float x)
        {
            Vector3 newPosition = new Vector3(x, transform.position.y, transform.position.z);
            transform.position = newPosition;
        }
        public static void SetPositionY(this Transform transform, float y)
        {
            Vector3 newPosition = new Vector3(transform.position.x, y, transform.position.z);
            transform.position = newPosition;
        }
        public static void SetPositionZ(this Transform transform, float z)
        {
            Vector3 newPosition = new Vector3(transform.position.x, transform.position.y, z);
            transform.position = newPosition;
        }

        public static void SetLocalEulerAnglesX(this Transform transform, float x)
        {
            // localEulerAngles is rebuilt from the stored quaternion, so the untouched axes can
            // read back as other but equal angles, such as 270 for a rotation set as -90; the
            // resulting rotation is the same.
            Vector3 newRotation = new Vector3(x, transform.localEulerAngles.y, transform.localEulerAngles.z);
            transform.localEulerAngles = newRotation;
        }
        public static void SetLocalEulerAnglesY(this Transform transform, float y)
        {
            Vector3 newRotation = new Vector3(transform.localEulerAngles.x, y, transform.localEulerAngles.z);
            transform.localEulerAngles = newRotation;
        }
        public static void SetLocalEulerAnglesZ(this Transform transform, float z)
        {
            Vector3 newRotation = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, z);
            transform.localEulerAngles = newRotation;
        }

        public static void SetEulerAnglesX(this Transform transform, float x)
        {
            // The world Euler setters act the same way but in world space, so a parent's rotation
            // affects which local rotation results.
            Vector3 newRotation = new Vector3(x, transform.eulerAngles.y, transform.eulerAngles.z);
            transform.eulerAngles = newRotation;
        }
        public static void SetEulerAnglesY(this Transform transform, float y)
        {
            Vector3 newRotation = new Vector3(transform.eulerAngles.x, y, transform.eulerAngles.z);
            transform.eulerAngles = newRotation;
        }
        public static void SetEulerAnglesZ(this Transform transform, float z)
        {
            Vector3 newRotation = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, z);
            transform.eulerAngles = newRotation;
        }

        public static void SetLocalScaleX(this Transform transform, float x)
        {
            // Only local scale setters exist, because Transform's world scale (lossyScale) is
            // read-only.
            Vector3 newScale = new Vector3(x, transform.localScale.y, transform.localScale.z);
            transform.localScale = newScale;
        }
        public static void SetLocalScaleY(this Transform transform, float y)
        {
            Vector3 newScale = new Vector3(transform.localScale.x, y, transform.localScale.z);
            transform.localScale = newScale;
        }
        public static void SetLocalScaleZ(this Transform transform, float z)
        {
            Vector3 newScale = new Vector3(transform.localScale.x, transform.localScale.y, z);
            transform.localScale = newScale;
        }


        //Rigidbody数据改动扩展
        public static void SetVelocityX(this Rigidbody rigidbody, float x)
        {
            // Setting one velocity axis replaces what the physics step produced on that axis only;
            // the other two keep their current values.
            Vector3 newV = new Vector3(x, rigidbody.velocity.y, rigidbody.velocity.z);
            rigidbody.velocity = newV;
        }
        public static void SetVelocityY(this Rigidbody rigidbody, float y)
        {
            Vector3 newV = new Vector3(rigidbody.velocity.x, y, rigidbody.velocity.z);
            rigidbody.velocity = newV;
        }
        public static void SetVelocityZ(this Rigidbody rigidbody, float z)
        {
            Vector3 newV = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, z);
            rigidbody.velocity = newV;
        }

        public static void AddVelocityX(this Rigidbody rigidbody, float x)
        {
            // The Add variants offset a single axis; velocity (2, -3, 0) with AddVelocityY(5)
            // becomes (2, 2, 0).
            Vector3 newV = new Vector3(rigidbody.velocity.x + x, rigidbody.velocity.y, rigidbody.velocity.z);
            rigidbody.velocity = newV;
        }
        public static void AddVelocityY(this Rigidbody rigidbody, float y)
        {
            Vector3 newV = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y + y, rigidbody.velocity.z);
            rigidbody.velocity = newV;
        }
        public static void AddVelocityZ(this Rigidbody rigidbody, float z)
        {
            Vector3 newV = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, rigidbody.velocity.z + z);
            rigidbody.velocity = newV;
        }


        /// <summary>
        /// 重载UI组件方法
        /// </summary>
        /// <param name="text"></param>
        /// <param name="a"></param>
        public static void SetTextA(this Text text, float a)
        {
            // Keeps the text's RGB and replaces only alpha, which Unity's Color treats as 0 to 1.
            Color newC = new Color(text.color.r, text.color.g, text.color.b, a);
            text.color = newC;
        }
        public static void SetImageA(this Image image, float a)
        {
            // Image alpha works the same way; SceneManager uses it on each tween update to fade
            // the click blocker.
            Color newC = new Color(image.color.r, image.color.g, image.color.b, a);
            image.color = newC;
        }

        /// <summary>
        /// 重载材质方法
        /// </summary>
        /// <param name="matrial"></param>
        /// <param name="a"></param>
        public static void SetColorA(this Material matrial, float a)
        {
            // Reads and writes the material's main color; whether the new alpha shows depends on
            // the shader blending with transparency.
            Color newC = new Color(matrial.color.r, matrial.color.g, matrial.color.b, a);
            matrial.color = newC;
        }
    }
}
