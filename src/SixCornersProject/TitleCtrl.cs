/*
 * Runs the title screen's mode, rank, skin, data, shop and exchange buttons, which open or switch
 * GameManager scenes, most after a LORMEMEX.Event call. On first enable, OnEnable runs before
 * Start: a new player gets the tutorial activated at stage 0, then Start wires the back button and
 * goes straight into classic mode, hiding the tutorial finger first. bo_Matching carries a pending
 * match into this screen: if set on enable, the match screen opens, and disabling clears it.
 */
namespace SixCornersProject
{
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class TitleCtrl : MonoBehaviour {

    public TeachCtrl Teach;
    public GameObject MatchScene;

    /// <summary>
    /// 是否正在匹配中
    /// </summary>
    public static bool bo_Matching = false;

    public GameObject gift;

    [Header("返回到聚合游戏主界面的按钮")]
    public Button Btn_BackGameMain;

    public GameObject ShowTrial;

    void Start()
    {
        // Loads the scene whose name is the text of UIMain.GameScreenNameEnum.MainScene.
        Btn_BackGameMain.onClick.AddListener(() => {SceneManager.LoadScene(UIMain.GameScreenNameEnum.MainScene.ToString()); });

        ClassicClick();
    }


    void OnEnable()
    {
        if (GameManager.isNew)
        {
            TeachCtrl.Stage = 0;
            Teach.gameObject.SetActive(true);        
        }

        GameEventManager.NewPlayer += NewPlayer;

       
        if (bo_Matching)
        {
            BattleClick();
        }

        // Runs the NewPlayer handler once right away, which here only hides ShowTrial.
        NewPlayer();
        StartCoroutine("ChangeAdv");  
    }

    IEnumerator ChangeAdv()
    {
        yield return new WaitForSeconds(1.5f);
    }

    void OnDisable()
    {
        GameEventManager.NewPlayer -= NewPlayer;
        bo_Matching = false;
    }

    void NewPlayer()
    {
        CheckTrialSkin();        
    }


    /// <summary>
    /// 检查试用皮肤是不是过期了
    /// </summary>
    private void CheckTrialSkin()
    {
        ShowTrial.SetActive(false);
    }

    void BtnDown()
    {
        MusicCtrl.Instance.Play((int)MusicCtrl.SoundEnum.Button, false);
    }

    /// <summary>
    /// 进入对战
    /// </summary>
    private void BattleClick()
    {
        LORMEMEX.Event("PK");

        MatchScene.SetActive(true);
    }   

    /// <summary>
    /// 进入经典模式
    /// </summary>
    private void ClassicClick()
    {
        LORMEMEX.Event("Normal");
        // Close only hides the finger; the tutorial object stays active for the classic board.
        if (Teach.gameObject.activeSelf)
        {
            Teach.Close();             
        }

        GameManager.Instance.ChangeTo(GameManager.SceneName.Classic);
        LORMEMEX.AnalyzeEventBegin("normal_mode");
    }


    private void OpenRank()
    {
        LORMEMEX.Event("Rank");
        GameManager.Instance.OpenScene(GameManager.SceneName.Rank);
    }


    private void OpenSkin()
    {
        LORMEMEX.Event("Skin");
        GameManager.Instance.ChangeTo(GameManager.SceneName.Skin);
    }

   
    private void OpenData()
    {
        LORMEMEX.Event("personal");
        GameManager.Instance.OpenScene(GameManager.SceneName.DataScene);
    }


    private void OpenShareUrl()
    {
        
        GameManager.Instance.OpenScene(GameManager.SceneName.ShareUrl);
    }



    /// <summary>
    /// 打开商店
    /// </summary>
    void OpenShop()
    {
        LORMEMEX.Event("Shop");
        GameManager.Instance.OpenScene(GameManager.SceneName.Shop);
    }


    void OpenExchange()
    {
        Debug.Log("打开兑换界面");
        GameManager.Instance.OpenScene(GameManager.SceneName.Exchange);
    }

    /// <summary>
    /// 显示视频
    /// </summary>
    void ShowVideo()
    {

    }

    }
}
