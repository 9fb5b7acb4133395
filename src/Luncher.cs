/*
 * Picks the first screen and shows a banner, and survives scene loads. Outside iPhone, no network
 * sends the player straight to JumpGame. Otherwise it waits for TJCfg data and goes to MainScene
 * when adOpen is set, else to JumpGame, each path logging an analytics end event first. Two
 * seconds after Start the banner is shown whichever route was taken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

class OwnOnlineParam    
{
    public string gameState;
    public CombineGameMenuItem[] bigIcon;
    public CombineGameMenuItem[] smallIcon;
}

class OnlineString
{
    public string collectionMenu;
}

//这个是让Luncher单例存在整个游戏生命周期中 ，解决切后台游戏广告平台不让有两次启动，这里保持两次启动状态
public class Luncher : MonoBehaviour
{
    public static string StaticOnlineString;
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // On iPhone no screen is chosen here; only the banner coroutine runs.
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                RuntimePlatformAndroidGo();
            }
            else
            {
                RuntimePlatformAndroidGo();
            }
        }

        StartCoroutine(DelayShowBanerBanner());
    }

    private void Update()
    {
    }

    void RuntimePlatformAndroidGo()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("当前无网络");
            TGAnalyzeEventHelp.AnalyzeEventEnd("LunchNoNetEnterJumpGame");//如果没有网那么直接加载
            UIMain.EnterGameScreen(UIMain.GameScreenNameEnum.JumpGame.ToString());
        }
        else
        {
            Debug.Log("--TJCfg:" + TJCfg.adOpen);

            // adOpen is read inside the callback, once WaitForData calls back, not at the log
            // above.
            TJCfg.WaitForData(() =>
            {
                if (TJCfg.adOpen)
                {
                    TGAnalyzeEventHelp.AnalyzeEventEnd("LunchEnterMenu");
                    Debug.Log("进入主游戏中");
                    UIMain.EnterGameScreen(UIMain.GameScreenNameEnum.MainScene.ToString());
                }
                else
                {
                    TGAnalyzeEventHelp.AnalyzeEventEnd("LunchEnterJumpGame");
                    Debug.Log("进入跳一跳-");
                    UIMain.EnterGameScreen(UIMain.GameScreenNameEnum.JumpGame.ToString());
                }
            });
        }
    }



    IEnumerator DelayShowBanerBanner()
    {
        // The object is kept on scene loads, so this wait keeps running even if a scene change
        // happens first.
        yield return new WaitForSeconds(2);
        TJAds.ShowBanner(new TJAds.Param() { place = TJAds.Place.Game_banner_334 });
    }
}
