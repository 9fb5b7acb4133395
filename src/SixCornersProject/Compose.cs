/*
 * Shows a scored tile flying toward a target point and spawns its AddScore popup, all inside Set,
 * which also schedules the object's destruction after lifetime.
 */
using UnityEngine;

namespace SixCornersProject
{
    public class Compose : MonoBehaviour
    {
        tk2dSprite tk2dsp;
        public bool bo_Opponent;
        public void Set(Vector3 target, int num, int combo)
        {
            GameObject go = Instantiate(Resources.Load(BelviniaSixCornersHelp.ResourcesName + "AddScore"), transform.position, Quaternion.identity) as GameObject;
            go.transform.localScale = transform.localScale;
            go.GetComponent<AddScore>().SetNum(num, combo, bo_Opponent);

            DateSetting.SetPositionZ(transform, -0.1f);
            target.z = -0.1f;
            tk2dsp = GetComponent<tk2dSprite>();
            // Skin 2 plays its animation at unit scale for 0.5 s. Other skins show the sprite
            // named after the number plus "c", such as "3c", for 0.3 s.
            if (GameManager.SkinID == 2)
            {
                transform.localScale = Vector3.one;
                GetComponent<tk2dSpriteAnimator>().Play();
                lifetime = 0.5f;
            }
            else
            {
                tk2dsp.SetSprite(GameManager.Instance.GetSkin(), num.ToString() + "c");
                lifetime = 0.3f;
            }
            DateSetting.SetEulerAnglesZ(transform, MyFunction.Angle360(target - transform.position) + 180);
            // Both z values were set to -0.1, so the direction stays flat and the move stops 0.5
            // times the x scale short of the target.
            iTween.MoveTo(gameObject, iTween.Hash("position", target - (target - transform.position).normalized * 0.5f * transform.localScale.x, "time", 0.3f, "easetype", iTween.EaseType.easeOutQuad));
            Destroy(gameObject, lifetime);
        }

        private float lifetime = 0.3f;
    }
}
