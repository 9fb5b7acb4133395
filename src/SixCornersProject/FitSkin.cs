/*
 * On each enable, replaces this object's tk2dSprite with the entry called name in the current skin
 * collection. If SetColor is on, it also tints eight linked sprites and text meshes with a colour
 * chosen by the skin ID.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SixCornersProject
{
    public class FitSkin : MonoBehaviour
    {
        tk2dSprite tk2dsp;              //插入目標
        public string name;             //目標名稱

        public bool SetColor;           //是否更改文字顏色

        Color32 c;

        public SpriteRenderer sp1, sp2;    //要更改顏色的Sprite

        public tk2dSprite tk2dsp2, tk2dsp3; //要更改顏色的tk2Sprite
        public TextMesh t1, t2, t3, t4;

        void Awake()
        {
            tk2dsp = GetComponent<tk2dSprite>();
        }

        void OnEnable()
        {
            tk2dsp.SetSprite(GameManager.Instance.GetSkin(), name);
            if (SetColor)
            {
                // CheckColor writes to every one of sp1, sp2, tk2dsp2, tk2dsp3 and t1 to t4, so
                // all eight must be assigned whenever SetColor is on.
                CheckColor();
            }
        }

        void CheckColor()
        {
            // White is the default, and only skin IDs 1 and 4 replace it.
            c = new Color32(255, 255, 255, 255);

            switch (GameManager.SkinID)
            {
                case 1:
                    c = new Color32(171, 87, 37, 255);
                    break;
                case 4:
                    c = new Color32(109, 230, 181, 255);
                    break;
            }

            tk2dsp2.color = c;
            tk2dsp3.color = c;
            sp1.color = c;
            sp2.color = c;
            t1.color = c;
            t2.color = c;
            t3.color = c;
            t4.color = c;
        }

    }
}
