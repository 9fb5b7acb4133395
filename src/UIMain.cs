/*
 * Runs the main menu that lists several mini-games and switches scenes. Start wires four fixed
 * buttons to load scenes directly, fires the static event on Turkey.SoundManager when it has
 * subscribers, and shows a banner. ShowMenuItem picks between a local fallback list and an online
 * list. The online list is built from JSON config that TJCfg provides: entries are sorted,
 * filtered to the "base" type, and turned into buttons whose icons are downloaded, with a local
 * sprite by id as fallback. The Enter methods store the target game in a static field before
 * loading the next scene, and OnEnable reads that field when the menu comes back to report a level
 * finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;

public class UIMain : MonoBehaviour
{
    [Header("主界面每个菜单")]
    [SerializeField] GameObject BtnMenuItem;

    [Header("主界面每个菜单的父物体")]
    [SerializeField] GameObject OnlineScrollViewContent;

    [Header("后台获取下拉列表")]
    [SerializeField] GameObject OnlineScrollView;

    [Header("本地备用下拉列表")]
    [SerializeField] GameObject LocalScollViw;

    [Header("本地打豆豆图片")]
    [SerializeField] Sprite SpriteBubbleGo;

    [Header("本地土耳其图片")]
    [SerializeField] Sprite SpriteTurkey;

    [Header("本地六角拼拼图片")]
    [SerializeField] Sprite SpriteSixCon;

    [Header("本地全民跳一跳图片")]
    [SerializeField] Sprite SpriteJump;

    [Header("本地旋转球球图片")]
    [SerializeField] Sprite SpriteSpin;

    [Header("本地一起来烧烤图片")]
    [SerializeField] Sprite SpriteTother;

    /// <summary>
    /// Set from the JSON gameState and tested with Contains; when it holds neither "on" nor "off",
    /// the online view stays visible with no items added.
    /// </summary>
    private string CombineGameMenuGameState;
    private List<CombineGameMenuItem> SmallIconCombineGameMenuList;
    private List<CombineGameMenuItem> BigIconCombineGameMenuList;

    [Header("进入一起来烧烤游戏按键")]
    public Button Btn_BecueTogether;
    [Header("进入六角拼拼游戏")]
    public Button Btn_SixCorn;
    [Header("进入旋转跳跃游戏")]
    public Button Btn_SpinJum;

    [Header("进入土耳其方块游戏")]
    public Button Btn_TurkeyHome;
    void Start()
    {
        ShowMenuItem();
        Btn_BecueTogether.onClick.AddListener(() => { EnterGameScreen(GameScreenNameEnum.BecueTogetherGameScene.ToString()); });
        Btn_SixCorn.onClick.AddListener(() => { EnterGameScreen(GameScreenNameEnum.SixCornersGameScene.ToString()); });
        Btn_SpinJum.onClick.AddListener(() => { EnterGameScreen(GameScreenNameEnum.SpinJumpChooseScene.ToString()); });
        Btn_TurkeyHome.onClick.AddListener(() => { EnterGameScreen(GameScreenNameEnum.TurkeyHome.ToString()); });

        if (Turkey.SoundManager.DestorySoundManagerEvent != null)
        {
            Turkey.SoundManager.DestorySoundManagerEvent();
        }

        TJAds.ShowBanner();
    }
    /// <summary>
    /// Uses the same ids 1 to 6 that ClickEnterGame dispatches on; any other id yields null.
    /// </summary>
    private Sprite GetLocalSprite(int index)
    {
        switch (index)
        {
            case 1:
                return SpriteBubbleGo;
            case 2:
                return SpriteTurkey;
            case 3:
                return SpriteSixCon;
            case 4:
                return SpriteJump;
            case 5:
                return SpriteSpin;
            case 6:
                return SpriteTother;
            default:
                return null;
        }
    }
    private void ShowMenuItem()
    {
        // Without a network connection the online config is skipped entirely and the local list is
        // shown.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ShowLocalScrollView(true);
            return;
        }

        ShowLocalScrollView(false);
        // The callback runs once the config data is ready; any exception while parsing or building
        // falls back to the local list.
        TJCfg.WaitForData(() =>
        {
            try
            {
                string parse = TJCfg.GetOnlineParam<OnlineString>().collectionMenu;
                Debug.Log("参数：" + parse);

                if (string.IsNullOrEmpty(parse))
                {
                    Debug.LogError("使用本地");
                    ShowLocalScrollView(true);
                    return;
                }

                // Fills CombineGameMenuGameState and both icon lists before the state checks below
                // read them.
                ParseCombineGameConfig(parse);
                if (CombineGameMenuGameState.Contains("on"))
                {
                    Debug.Log("CombineGameMenuGameState on");
                    SetMenuItemData();
                }
                if (CombineGameMenuGameState.Contains("off"))
                {
                    Debug.Log("CombineGameMenuGameState off");
                    this.ShowLocalScrollView(true);
                }
            }
            catch (Exception)
            {
                Debug.LogError("解析数据失败");
                ShowLocalScrollView(true);
            }
        });
    }
    private void ShowLocalScrollView(bool showLocal)
    {
        if (showLocal)
        {
            LocalScollViw.gameObject.SetActive(true);
            OnlineScrollView.gameObject.SetActive(false);
        }
        else
        {
            OnlineScrollView.gameObject.SetActive(true);
            LocalScollViw.gameObject.SetActive(false);
        }
    }
    private void SetMenuItemData()
    {
        // Only logs; execution continues into the query below.
        if (SmallIconCombineGameMenuList == null || SmallIconCombineGameMenuList.Count <= 0)
        {
            Debug.LogError("下拉列表为空");
        }

        // Deferred LINQ query ordered by ascending sort; each foreach below enumerates it again.
        var data = from m in SmallIconCombineGameMenuList
                   orderby m.sort
                   select m;

        List<CombineGameMenuItem> baseSmallIconCombineGameMenuList = new List<CombineGameMenuItem>();

        // Keeps entries whose type contains "base", so "base" and "base,hot" both pass.
        var tid = from m in data where m.type.Contains("base") select m;
        baseSmallIconCombineGameMenuList.Clear();
        foreach (var item in tid)
        {
            Debug.Log("只包含base" + item.name);
            baseSmallIconCombineGameMenuList.Add(item);
        }

        List<CombineGameMenuItem> haveSmallIconCombineGameMenuList = new List<CombineGameMenuItem>();
        haveSmallIconCombineGameMenuList.Clear();
        foreach (var item in data)
        {
            Debug.Log("item" + item.name);
            haveSmallIconCombineGameMenuList.Add(item);
        }

        // Replaces the field with the filtered list; the click and icon callbacks below index into
        // this list later, so it must not be reassigned after the buttons are built.
        SmallIconCombineGameMenuList = baseSmallIconCombineGameMenuList;

        for (int i = 0; i < SmallIconCombineGameMenuList.Count; i++)
        {
            GameObject InsBtnMenuItem = Instantiate(BtnMenuItem, OnlineScrollViewContent.transform);
            InsBtnMenuItem.GetComponent<BtnMenuItemSet>().SetDes(SmallIconCombineGameMenuList[i].des);
            InsBtnMenuItem.GetComponent<BtnMenuItemSet>().SetName(SmallIconCombineGameMenuList[i].name);
            InsBtnMenuItem.GetComponent<BtnMenuItemSet>().SetTag(SmallIconCombineGameMenuList[i].tag);
            InsBtnMenuItem.GetComponent<BtnMenuItemSet>().SetState(int.Parse(SmallIconCombineGameMenuList[i].state));
            // The background variant is id modulo 4, so id "6" selects background 2.
            InsBtnMenuItem.GetComponent<BtnMenuItemSet>().SetBackGroundImage(int.Parse(SmallIconCombineGameMenuList[i].id) % 4);

            // A per-iteration copy, because a lambda capturing i would see its final value when it
            // runs later.
            int idIndex = i;

            // An empty icon URL uses the built-in sprite for this id instead of downloading.
            if (string.IsNullOrEmpty(SmallIconCombineGameMenuList[i].icon))
            {
                Debug.LogError("没有icon" + int.Parse(SmallIconCombineGameMenuList[idIndex].id));
                InsBtnMenuItem.GetComponent<BtnMenuItemSet>().SetIcon(GetLocalSprite(int.Parse(SmallIconCombineGameMenuList[idIndex].id)));
            }
            else
            {
                StartCoroutine(ReqImageData(SmallIconCombineGameMenuList[i].icon, (text2d) =>
                  {
                      if (text2d == null)
                      {
                          Debug.LogError("请求后台图片失败，图片为空");
                          InsBtnMenuItem.GetComponent<BtnMenuItemSet>().SetIcon(GetLocalSprite(int.Parse(SmallIconCombineGameMenuList[idIndex].id)));
                      }
                      else
                      {
                          // Wraps the whole downloaded texture in a sprite with a centred pivot.
                          InsBtnMenuItem.GetComponent<BtnMenuItemSet>().SetIcon(Sprite.Create(text2d, new Rect(0, 0, text2d.width, text2d.height), Vector2.one * 0.5f));
                      }
                  }
                ));
            }

            // A separate per-iteration copy for the click handler, for the same capture reason as
            // idIndex.
            int index = i;
            InsBtnMenuItem.GetComponent<Button>().onClick.AddListener(() =>
            {
                Debug.Log("index:" + index);
                ClickEnterGame(int.Parse(SmallIconCombineGameMenuList[index].id));
            });
        }
    }
    /// <summary>
    /// Yielding the WWW waits until the download ends, so the callback fires once, with the texture
    /// or with null on error, and then the loop exits.
    /// </summary>
    IEnumerator ReqImageData(string mUrl, Action<Texture2D> act = null)
    {
        WWW www = new WWW(mUrl);

        Debug.Log("请求地址:" + mUrl);
        while (!www.isDone)
        {
            yield return www;
            if (www.error == null)
            {
                Debug.Log("获取内容:" + www.texture);
                act(www.texture);
            }
            else
            {
                act(null);
                Debug.Log("请求失败: " + www.error);
            }
        }
    }
    /// <summary>
    /// With UseLocalConfig the string argument is ignored and the Resources asset
    /// "CombineGameConfig" is parsed instead; the JSON needs gameState, smallIcon and bigIcon.
    /// </summary>
    private void ParseCombineGameConfig(string parseString, bool UseLocalConfig = false)
    {
        JsonData tempJd;
        if (UseLocalConfig)
        {
            tempJd = JsonMapper.ToObject(Resources.Load<TextAsset>("CombineGameConfig").text);
        }
        else
        {
            tempJd = JsonMapper.ToObject(parseString);
        }

        CombineGameMenuGameState = tempJd["gameState"].ToString();
        Debug.Log("当前游戏的状态:" + CombineGameMenuGameState);

        // Converts the node back to JSON text so LitJson can map it into the typed list.
        SmallIconCombineGameMenuList = JsonMapper.ToObject<List<CombineGameMenuItem>>(tempJd["smallIcon"].ToJson());
        BigIconCombineGameMenuList = JsonMapper.ToObject<List<CombineGameMenuItem>>(tempJd["bigIcon"].ToJson());

        // The big icon list is only logged here.
        foreach (CombineGameMenuItem o in BigIconCombineGameMenuList)
        {
            Debug.Log("id:" + o.id);
            Debug.Log("name" + o.name);
            Debug.Log("des" + o.des);
        }
        Debug.Log("数据解析完毕");
    }
    #region 切换场景
    /* 
    * 记录跳转场景
    */
    public static GameScreenNameEnum NextEnterGameScreenNameEnum = GameScreenNameEnum.NullScreen;
    /// <summary>
    /// Values double as scene names through ToString; NullScreen is the initial value of
    /// NextEnterGameScreenNameEnum.
    /// </summary>
    public enum GameScreenNameEnum : int
    {
        MainScene,
        LoadingScreen,
        JumpGame,
        BecueTogetherGameScene,
        SixCornersGameScene,
        SpinJumpChooseScene,
        SpinJumGameScene,
        TurkeyHome,
        TurkeyLevelLoader,
        BuggleGoScene,
        Count,
        NullScreen
    }
    /// <summary>
    /// The static field survives scene loads, so returning to the menu reports a finish for the
    /// game last entered through an Enter method. EnterBubbleGo leaves the field unchanged.
    /// </summary>
    private void OnEnable()
    {
        TGAnalyzeEventHelp.AnalyzeEvent("MainScene", null);

        if (NextEnterGameScreenNameEnum == GameScreenNameEnum.JumpGame)
        {
            TGAnalyzeEventHelp.AnalyzeLevelFinish("JumpLevel");
        }

        if (NextEnterGameScreenNameEnum == GameScreenNameEnum.BuggleGoScene)
        {
            TGAnalyzeEventHelp.AnalyzeLevelFinish("BubbleGoLevel");
        }

        if (NextEnterGameScreenNameEnum == GameScreenNameEnum.TurkeyHome)
        {
            TGAnalyzeEventHelp.AnalyzeLevelFinish("TurkeyGameLevel");
        }

        if (NextEnterGameScreenNameEnum == GameScreenNameEnum.SixCornersGameScene)
        {
            TGAnalyzeEventHelp.AnalyzeLevelFinish("SixCornersGameLevel");
        }

        if (NextEnterGameScreenNameEnum == GameScreenNameEnum.SpinJumpChooseScene)
        {
            TGAnalyzeEventHelp.AnalyzeLevelFinish("SpinGameLevel");
        }

        if (NextEnterGameScreenNameEnum == GameScreenNameEnum.BecueTogetherGameScene)
        {
            TGAnalyzeEventHelp.AnalyzeLevelFinish("TogetherGameLevel");
        }
    }
    private void Update()
    {
        // Escape, which is also the Android back key, quits the app from the menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("TJCfg:" + TJCfg.adOpen);
            TJApp.Quit();
        }
    }
    /// <summary>
    /// The name must match a scene in the build settings.
    /// </summary>
    public static void EnterGameScreen(string name)//进入场景
    {
        SceneManager.LoadScene(name);
    }
    /// <summary>
    /// When ads are enabled, leaving a game returns to the menu; otherwise the app quits.
    /// </summary>
    public static void QuitGameOrEnterMainGameScreen()
    {
        if (TJCfg.adOpen)
        {
            UIMain.EnterGameScreen(GameScreenNameEnum.MainScene.ToString());
        }
        else
        {
            TJApp.Quit();
        }
    }
    #endregion 切换场景

    /// <summary>
    /// Ids outside 1 to 6 are ignored.
    /// </summary>
    private void ClickEnterGame(int id)
    {
        switch (id)
        {
            case 1:
                Debug.Log("EnterGameEnterBubbleGo");
                EnterBubbleGo();
                break;
            case 2:
                Debug.Log("EnterGameEnterTurkeyGame");
                EnterTurkeyGame();
                break;
            case 3:
                Debug.Log("EnterGameEnterSixCornersGame");
                EnterSixCornersGame();
                break;
            case 4:
                Debug.Log("EnterGameEnterJumpGame");
                EnterJump();
                break;
            case 5:
                Debug.Log("EnterspinGame");
                EnterSpinGame();
                break;
            case 6:
                Debug.Log("EnterTogher");
                EnterTogetherGame();
                break;
        }
    }
    /// <summary>
    /// 六角拼拼
    /// </summary>
    public void EnterSixCornersGame()
    {
        // The target is stored before LoadingScreen is requested; because LoadScene completes on
        // the next frame, the analytics calls below still run in this scene.
        NextEnterGameScreenNameEnum = GameScreenNameEnum.SixCornersGameScene;
        EnterGameScreen(GameScreenNameEnum.LoadingScreen.ToString());

        TGAnalyzeEventHelp.AnalyzeEvent(GameScreenNameEnum.SixCornersGameScene.ToString(), null);
        TGAnalyzeEventHelp.AnalyzeLevelStart("SixCornersGameLevel");
    }
    /// <summary>
    /// 烧烤
    /// </summary>
    public void EnterTogetherGame()
    {
        NextEnterGameScreenNameEnum = GameScreenNameEnum.BecueTogetherGameScene;
        EnterGameScreen(GameScreenNameEnum.LoadingScreen.ToString());

        TGAnalyzeEventHelp.AnalyzeEvent(GameScreenNameEnum.BecueTogetherGameScene.ToString(), null);
        TGAnalyzeEventHelp.AnalyzeLevelStart("TogetherGameLevel");
    }
    /// <summary>
    /// 土耳其
    /// </summary>
    public void EnterTurkeyGame()
    {
        NextEnterGameScreenNameEnum = GameScreenNameEnum.TurkeyHome;
        EnterGameScreen(GameScreenNameEnum.LoadingScreen.ToString());

        TGAnalyzeEventHelp.AnalyzeEvent(GameScreenNameEnum.TurkeyHome.ToString(), null);
        TGAnalyzeEventHelp.AnalyzeLevelStart("TurkeyGameLevel");
    }
    /// <summary>
    /// 旋转跳游戏
    /// </summary>
    public void EnterSpinGame()
    {
        NextEnterGameScreenNameEnum = GameScreenNameEnum.SpinJumpChooseScene;
        EnterGameScreen(GameScreenNameEnum.LoadingScreen.ToString());

        TGAnalyzeEventHelp.AnalyzeEvent(GameScreenNameEnum.SpinJumpChooseScene.ToString(), null);
        TGAnalyzeEventHelp.AnalyzeLevelStart("SpinGameLevel");
    }
    /// <summary>
    /// 全民跳一跳
    /// </summary>
    public void EnterJump()
    {
        Debug.Log("进入全民跳一跳游戏");
        NextEnterGameScreenNameEnum = GameScreenNameEnum.JumpGame;
        EnterGameScreen(GameScreenNameEnum.LoadingScreen.ToString());

        TGAnalyzeEventHelp.AnalyzeEvent(GameScreenNameEnum.JumpGame.ToString(), null);
        TGAnalyzeEventHelp.AnalyzeLevelStart("JumpLevel");
    }
    /// <summary>
    /// 欢乐打豆豆
    /// </summary>
    public void EnterBubbleGo()
    {
        Debug.Log("进入欢乐打豆豆");
        // Loads its scene directly, without the loading screen or setting
        // NextEnterGameScreenNameEnum.
        EnterGameScreen(GameScreenNameEnum.BuggleGoScene.ToString());

        TGAnalyzeEventHelp.AnalyzeEvent(GameScreenNameEnum.BuggleGoScene.ToString(), null);
        TGAnalyzeEventHelp.AnalyzeLevelStart("BubbleGoLevel");
    }
}
