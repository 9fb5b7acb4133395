/*
 * When enabled, hides the sprite and close button, then after two seconds checks TJCfg.adOpen. If
 * it is true, ShowPushIcon starts, which only waits 0.1 s; otherwise a message is logged. Push,
 * when run, destroys the object after two seconds if adOpen is false, and Close destroys it
 * directly. Awake and Click have empty bodies.
 */
using System.Collections;
using UnityEngine;

namespace SixCornersProject
{
public class TJMiniCtrl : MonoBehaviour
{
    public SpriteRenderer SR;
    public GameObject BtnClose;

    void Awake()
    {
        
    }

    IEnumerator Push()
    {
        yield return new WaitForSeconds(2.0f);

        if (!TJCfg.adOpen)
        {
            Debug.Log("广告系统关闭中，删掉互推图标");
            Destroy(this.gameObject);
        }
    }
    

    void OnEnable()
    {
        SR.gameObject.SetActive(false);
        
        BtnClose.SetActive(false);

        StartCoroutine("PushAgain");
    }

    IEnumerator PushAgain()
    {
        yield return new WaitForSeconds(2f);

        if (TJCfg.adOpen)
        {
            StartCoroutine("ShowPushIcon");
        }
        else
        {
            Debug.Log("屏蔽系统没有打开");
        }
    }

    IEnumerator ShowPushIcon()
    {
        yield return new WaitForSeconds(0.1f);
        
        
        
    }

    void OnDisable()
    {
        bool flag = TJCfg.adOpen;
    }

    void Click()
    {
        
    }

    void Close()
    {
        Destroy(this.gameObject);
    }
}
}
