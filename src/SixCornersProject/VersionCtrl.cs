/*
 * Shows the player's timed battle rank and its coin reward on a board that scales up with an
 * overshoot when enabled; OnDisable shrinks the board to 0.1 so the next opening animates again.
 */
namespace SixCornersProject
{
using UnityEngine;

public class VersionCtrl : MonoBehaviour
{

    public GameObject Board;
    public TextMesh T_Rank;
    public TextMesh T_Glod;

    private int Reward;
    
    void OnEnable()
    {
        T_Rank.text = "您的限时对战排名：" + GameManager.BattleRank;
        CheckReward(GameManager.BattleRank);
        iTween.ScaleTo(Board, iTween.Hash("scale",Vector3.one,"time",0.5f, "easetype", iTween.EaseType.easeOutBack));
    }

    void OnDisable()
    {
        Board.transform.localScale = Vector3.one * 0.1f;        
    }

    void Btn_Down()
    {
        MusicCtrl.Instance.Play((int)MusicCtrl.SoundEnum.Button, false);
    }

    void Btn_GetReward()
    {      
    }

    void Btn_Close()
    {
        GameManager.Instance.CloseScene(GameManager.SceneName.VersionInfo);
    }

    /// <summary>
    /// Tiers, checked top down: 1 gets 2000, 2 gets 1500, 3 gets 1000, up to 50 gets 700, 200 gets
    /// 600, 500 gets 500, 1000 gets 400, 2000 gets 300, 9999 gets 200, anything higher 100. Rank
    /// 120 gets 600; a rank of 0 or below falls in the 50 tier. Reward is only displayed here.
    /// </summary>
    void CheckReward(int rank)
    {
        if (rank == 1)
        {
            Reward = 2000;
        }
        else if (rank == 2)
        {
            Reward = 1500;
        }
        else if (rank == 3)
        {
            Reward = 1000;
        }
        else if (rank <= 50)
        {
            Reward = 700;
        }
        else if (rank <= 200)
        {
            Reward = 600;
        }
        else if (rank <= 500)
        {
            Reward = 500;
        }
        else if (rank <= 1000)
        {
            Reward = 400;
        }
        else if (rank <= 2000)
        {
            Reward = 300;
        }
        else if(rank  <=9999)
        {
            Reward = 200;
        }
        else
        {
            Reward = 100;
        }

        T_Glod.text = "+"+Reward;
    }


}
}
