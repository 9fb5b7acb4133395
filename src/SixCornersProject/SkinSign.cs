/*
 * Shows a status badge on one skin's icon: owned, on trial, or trial in use, and hides the
 * renderer otherwise. While enabled it follows GameEventManager.CheckSkinSign, which SkinCtrl
 * raises after each refresh, and it also checks once on enable.
 */
namespace SixCornersProject
{
using UnityEngine;


public class SkinSign : MonoBehaviour {

    public SkinCtrl.SkinType st;
    private tk2dSprite SignType;

    void Awake()
    {
        SignType = GetComponent<tk2dSprite>();
    }
    
    void OnEnable()
    {
        GameEventManager.CheckSkinSign += CheckSkinSign;
        
        CheckSkinSign();
    }

    void OnDisable()
    {
        GameEventManager.CheckSkinSign -= CheckSkinSign;
    }

    void CheckSkinSign()
    {
        SignType.GetComponent<Renderer>().enabled = true;

        // Ownership is checked first, so an owned skin never shows a trial badge.
        if (SkinCtrl.HaveSkin(st))
        {
            SignType.spriteId = 24; //我的皮肤
            return;
        }

        if ((int)Mathf.Log(GameManager.SkinTrialID, 2) == (int)st)
        {
            if (GameManager.SkinID != (int)st)
            {
                SignType.spriteId = 26; //试用
            }
            else
            {
                SignType.spriteId = 25; //使用中
            }

            return;
        }

        SignType.GetComponent<Renderer>().enabled = false;

    }

}
}
