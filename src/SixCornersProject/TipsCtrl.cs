/*
 * Shows a short toast for a numbered message: the text for the id comes from a fixed table, the
 * CanvasGroup fades in over 0.3 s and fades out over 0.8 s starting 1.2 s after the call, then
 * hides itself. CurrentID holds the id on screen so repeating it while visible is ignored; it
 * returns to -1 only when the fade-out reaches 0.
 */
namespace SixCornersProject
{
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TipsCtrl : MonoBehaviour {

    /// <summary>
    /// -1 means nothing is showing, so any id differs from it.
    /// </summary>
    int CurrentID = -1;
    public Text t;
    public CanvasGroup cg;


    /// <summary>
    /// num fills the count in ids 1, 22, 28 and 29, num1 only in id 28: SetText(28, 50, 2) mentions
    /// 50 coins and 2 rubbish bins.
    /// </summary>
    public void SetText(int id,int num = 0 , int num1 = 0)
    {
        
       
        // The network tip is suppressed while the login screen is open, before any state changes.
        if (id == 5 && GameManager.SceneList.Contains(GameManager.SceneName.Login))
        {
            return;
        }
        // A different id replaces the current toast; iTween.Stop cancels both fades of the old one
        // so alpha restarts from 0.
        if (CurrentID != id)
        {
            cg.gameObject.SetActive(true);
            CurrentID = id;

            iTween.Stop(gameObject);
            // An id outside 0–29 keeps the previous text but still runs the fades.
            switch (id)
            {
                case 0:
                    t.text = "已复制";
                    break;
                case 1:
                    t.text = "恭喜您获得了" + num.ToString() + "金币！";
                    break;
                case 2:
                    t.text = "无法领取更多礼物，记得明天继续哦！";
                    break;
                case 3:
                    t.text = "暂无视频可观看，请稍后再试";
                    break;
                case 4:
                    t.text = "对不起，您的金币不足！";
                    break;
                case 5:
                    t.text = "亲！请检查您的网络";
                    break;
                case 6:
                    t.text = "亲！请检查您的网络!";
                    break;
                case 7:
                    t.text = "本次游戏已全部使用完";
                    break;
                case 8:
                    t.text = "祝您游戏愉快！";
                    break;
                case 9:
                    t.text = "您已重新连接网络";
                    break;
                case 10:
                    t.text = "本回合超时，扣除20血量";
                    break;
                case 11:
                    t.text = "对方先手";
                    break;
                case 12:
                    t.text = "己方先手";
                    break;
                case 13:
                    t.text = "您的对手退出了游戏";
                    break;
                case 14:
                    t.text = "恭喜您获得了垃圾桶";
                    break;
                case 15:
                    t.text = "请输入正确的ID";
                    break;
                case 16:
                    t.text = "正在为您准备金币，请稍后查收！";
                    break;
                case 17:
                    t.text = "登录授权失败";
                    break;
                case 18:
                    t.text = "授权成功";
                    break;
                case 19:
                    t.text = "您输入的内容含有敏感词汇";
                    break;
                case 20:
                    t.text = "授权过期，需要重新授权登录";
                    break;
                case 21:
                    t.text = "恭喜你完成新手教程，获得100金币\n祝您游戏愉快！";
                    break;
                case 22:
                    t.text = "获得未充值到账的" + num.ToString() + "金币！";
                    break;
                case 23:
                    t.text = "联网状态才能领取奖励!";
                    break;
                case 24:
                    t.text = "明天继续领取金币！不见不散哦！";
                    break;
                case 25:
                    t.text = "支付失败！";
                    break;
                case 26:
                    t.text = "登录成功，进入游戏！";
                    break;
                case 27:
                    t.text = "兑换码错误！";
                    break;
                case 28:
                    t.text = "恭喜您获得了" + num.ToString() + "金币," + num1.ToString() + "垃圾桶！";
                    break;
                case 29:
                    t.text = "消耗" + num.ToString() + "金币";
                    break;
            }

            // Both tweens start now; the delay makes the fade-out begin 0.9 s after the fade-in
            // ends, so a toast lasts about 2 s.
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.3f, "easetype", iTween.EaseType.linear, "onupdate", "cgFade"));
            iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "delay", 1.2f, "time", 0.8f, "easetype", iTween.EaseType.linear, "onupdate", "cgFade2"));
           
        }

    }

    void cgFade(float value)
    {
        cg.alpha = value;
    }

    void cgFade2(float value)
    {
        cg.alpha = value;
        // Exact comparison: the toast is hidden and CurrentID cleared only when the value equals
        // 0.
        if (value == 0)
        {
            cg.gameObject.SetActive(false);
                CurrentID = -1;
        }
    }

}
}
