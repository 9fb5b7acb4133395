/*
 * Awake starts Push, and OnEnable hides the sprite and starts PushAgain. At 2 s PushAgain starts
 * ShowWeiXin if TJCfg.adOpen is true, or logs otherwise. At 2.1 s Push destroys the object if
 * adOpen is false, so the log comes first. ShowWeiXin and AnimationWeixin only wait in real time,
 * and Click is empty.
 */
using System.Collections;
using UnityEngine;

namespace SixCornersProject
{
public class TjminiWeixin : MonoBehaviour
{
    public SpriteRenderer SR;

    void Awake()
    {
        StartCoroutine("Push");
    }

    IEnumerator Push()
    {
        yield return new WaitForSeconds(2.1f);

        if (!TJCfg.adOpen)
        {
            Debug.Log("广告系统关闭中，删掉互推图标");
            Destroy(this.gameObject);
        }
    }

    void OnEnable()
    {
        SR.gameObject.SetActive(false);

        StartCoroutine("PushAgain");
    }

    IEnumerator PushAgain()
    {
        yield return new WaitForSeconds(2f);

        if (TJCfg.adOpen)
        {
            StartCoroutine("ShowWeiXin");
        }
        else
        {
            Debug.Log("屏蔽系统没有打开");
        }
    }

    public IEnumerator ShowWeiXin()
    {
        yield return new WaitForSecondsRealtime(1.0f);
    }

    IEnumerator AnimationWeixin()
    {
        yield return new WaitForSecondsRealtime(2.5f);
    }

    void Click()
    {
    }
}
}
