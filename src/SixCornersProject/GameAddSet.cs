/*
 * Grants a 1000-coin reward tracked by the "RateState" key. WaitRateStart sets it to 1 and, after
 * 600 real-time seconds, pays and sets it to 2. If Awake finds the state still at 1, it pays and
 * sets 2 instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SixCornersProject
{
public class GameAddSet : MonoBehaviour
{
    public static GameAddSet instance;

    private void Awake()
    {
        instance = this;
        
        if (BelviniaSixCornersHelp.GetInt("RateState") == 1)
        {
            GameManager.CoinNum += 1000;
            BelviniaSixCornersHelp.SetInt("RateState",2);
        }
    }

    public void SetInit()
    {
        
    }

    public void WaitRateStart()
    {
        StartCoroutine("WaitRate");
    }

    IEnumerator WaitRate()
    {
        BelviniaSixCornersHelp.SetInt("RateState",1);

        yield return new WaitForSecondsRealtime(600);

        GameManager.CoinNum += 1000;
        
        
        BelviniaSixCornersHelp.SetInt("RateState",2);
    }
}
}
