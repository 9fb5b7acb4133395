/*
 * Stretches an optional background's X scale once at start. When bo_clear is set, it also destroys
 * this object whenever GameEventManager raises ClearAll while the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SixCornersProject
{
    public class FitScreen : MonoBehaviour
    {

        public bool bo_clear = false;

        public Transform BG;

        // Use this for initialization
        void Start()
        {
            if (BG != null)
            {
                // The new X scale is this object's own X scale times GameManager.ScreenFit, and Y
                // is left alone.
                DateSetting.SetLocalScaleX(BG, transform.localScale.x * GameManager.ScreenFit);
            }
        }

        private void OnEnable()
        {
            if (bo_clear)
            {
                GameEventManager.ClearAll += ClearAll;
            }
        }

        private void OnDisable()
        {
            if (bo_clear)
            {
                GameEventManager.ClearAll -= ClearAll;
            }
        }

        void ClearAll()
        {
            Destroy(gameObject);
        }
    }
}
