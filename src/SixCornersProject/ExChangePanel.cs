/*
 * Redeems typed gift codes for in-game rewards. Start tries to read a device identifier through an
 * Android Java class. EditEnd passes the input field's text to FinishInput, which checks it
 * against two prefixed 11-character formats and one fixed code. Each prefixed format is recorded
 * under its own BelviniaSixCornersHelp key before GetReward runs, so entering that format again
 * falls through to the error tip. GetReward adds the currency, shows a tip and empties the field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SixCornersProject
{
public class ExChangePanel : MonoBehaviour
{
    private AndroidJavaObject jc;

    private string IMEI;
    public string exNum = "";

    private int rewardId = -1;
    
    
    
    //兑换相应信息

    public static bool HasGiveCompensateGift
    {
        get
        {
            // The getter defaults to bool.FalseString, so a missing key reads as false; the setter
            // stores the bool's text form, which the getter parses back.
            return bool.Parse(BelviniaSixCornersHelp.GetString("HasGiveCompensateGift", bool.FalseString));
        }
        set
        {
            BelviniaSixCornersHelp.SetString("HasGiveCompensateGift", value.ToString());
            
            Debug.Log(value + "-------");
        }
    }

    private void Start()
    {
        try
        {
            // On any failure here, such as running outside Android, the catch only logs and IMEI
            // stays null, so every comparison in the fixed-code branch fails.
            jc = new AndroidJavaClass("com.tj.sdk.Util");
            IMEI = jc.CallStatic<string>("getIMEI");
            Debug.Log("getIMEI" + IMEI);
        }
        catch
        {
            Debug.Log("获取IMEI失败");
        }
    }

    public InputField inputField;

    public void EditEnd()
    {
        FinishInput(inputField.text);
    }

    public void FinishInput(string input)
    {
        Debug.Log("finish input gift num");
        Debug.Log("input  =  " + input);
        Debug.Log("is start with liubian or not : " + input.StartsWith("liubian") + "   input length  = " + input.Length);

        // The prefix is 7 characters, so length 11 leaves a 4-character suffix: "liubian0042"
        // gives "0042", parsed as 42, which passes the 1 to 5000 check and grants reward 1. An
        // out-of-range suffix such as 0000 does nothing, and a non-numeric one shows tip 27.
        if (input.StartsWith("liubian") && input.Length == 11 && !BelviniaSixCornersHelp.HasKey("liubian"))
        {
            int i;

            try
            {
                i = int.Parse(input.Remove(0, 7));
                Debug.Log("i  = " + i);
                if (i > 0 && i <= 5000)
                {
                    rewardId = 1;
                    BelviniaSixCornersHelp.SetInt("liubian",1);
                    GetReward(rewardId);
                }
            }
            catch (System.Exception)
            {
                GameManager.Instance.Tips.SetText(27, 0, 0);
            }
        }
        else if (input.StartsWith("Hexagon") && input.Length == 11 && !BelviniaSixCornersHelp.HasKey("Hexagon"))
        {
            // This parse has no try, so a non-numeric suffix throws out of FinishInput instead of
            // showing tip 27.
            int i = int.Parse(input.Remove(0, 7));

            Debug.Log("i  = " + i);

            if (i > 0 && i <= 5000)
            {
                rewardId = 2;
                BelviniaSixCornersHelp.SetInt("Hexagon", 1);
                GetReward(rewardId);
            }
        }
        else if( input == "185470")
        {
            // The fixed code pays 30000 coins while the stored flag is false, and only on a device
            // whose IMEI is in the list below.
            if (!HasGiveCompensateGift)
            {
                if(IMEI=="000000000000001" || IMEI=="000000000000002" || IMEI == "000000000000003" || IMEI == "000000000000004" || IMEI == "000000000000005"
                   || IMEI == "000000000000006")
                {
                    HasGiveCompensateGift = true;
                    GameManager.CoinNum += 30000;
                    GameManager.Instance.Tips.SetText(1, 30000, 0);
                }
                else
                    TJApp.ShowToast("校验错误");
            }
            else
            {
                TJApp.ShowToast("已购买");
            }

        }
        else
        {

            GameManager.Instance.Tips.SetText(27, 0,0);
        }

    }

    private void CloseScene()
    {
        GameManager.Instance.CloseScene(GameManager.SceneName.Exchange);
    }

    private void BtnDown()
    {
        MusicCtrl.Instance.Play((int)MusicCtrl.SoundEnum.Button);
    }
    
    //兑换后
    private void GetReward(int id)
    {
        // Ids other than 1 and 2 add nothing, but the field is still cleared.
        switch (id)
        {
            case 1:
                //liubian兑换码
                GameManager.CoinNum += 500;
                GameManager.RubbishNum += 8;
                GameManager.Instance.Tips.SetText(28,500,8);
                break;
            case 2:
                //五毛钱的兑换码
                GameManager.CoinNum += 666;
                GameManager.Instance.Tips.SetText(1,666,8);
                break;
        }

        inputField.text = null;
    }
}
}
