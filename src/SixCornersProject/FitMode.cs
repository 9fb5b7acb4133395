/*
 * Positions or shows this object according to whether GameManager.SceneList contains the Classic
 * scene. The check runs again each time the object is enabled, and FS chooses between moving the
 * local Y and toggling the object's active state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SixCornersProject
{
    public class FitMode : MonoBehaviour
    {
        public enum FitStyle { ChangePosY, Hide }

        public FitStyle FS;

        void OnEnable()
        {
            switch (FS)
            {
                case FitStyle.ChangePosY:
                    // With Classic in the list the object sits at local Y 1.48, and otherwise at Y
                    // 0.
                    if (GameManager.SceneList.Contains(GameManager.SceneName.Classic))
                    {
                        DateSetting.SetLocalPositionY(transform, 1.48f);
                    }
                    else
                    {
                        DateSetting.SetLocalPositionY(transform, 0f);
                    }
                    break;
                case FitStyle.Hide:
                    if (GameManager.SceneList.Contains(GameManager.SceneName.Classic))
                    {
                        gameObject.SetActive(true);
                    }
                    else
                    {
                        gameObject.SetActive(false);
                    }
                    break;
            }

        }
    }
}
