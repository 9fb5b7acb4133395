/*
 * Drives a computer opponent that keeps placing RandomHex pieces on the board held in
 * GameManager.AIMapArray. Two seconds after enabling, AIManager starts a loop. GetBestTarget picks
 * a cell and sets HexID. RhSetTo then either rotates the piece and retries, or tweens it to the
 * cell. When the tween ends, RhSet resets or recalls the piece and schedules the next attempt
 * after ThinkTime. A right click cancels pending work and restarts the loop at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

using SixCornersProject.SixMap;

namespace SixCornersProject
{
    public class OpponentCtrl : MonoBehaviour
    {
        public RandomHex rh;
        public GameObject HexCircle;

        public List<Map> target0 = new List<Map>();
        public List<Map> target1 = new List<Map>();
        List<Map> EmptyMap = new List<Map>();

        /// <summary>
        /// Each read returns a fresh random value: a speed of 2 to 3, a jitter of up to 0.1 in X
        /// and Y, and a pause of 0.3 to 1 second.
        /// </summary>
        public float SetSpeed { get { return UnityEngine.Random.Range(2f, 3f); } }
        public Vector3 SetOffset { get { return new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f), 0); ; } }
        public float ThinkTime { get { return UnityEngine.Random.Range(0.3f, 1.0f); } }

        /// <summary>
        /// Written by GetBestTarget and GetRandomTarget and read by RhSetTo. It holds 0 or 1, the
        /// index in rh.mHex of the hex that is aimed at the target cell.
        /// </summary>
        int HexID;  //放置時候的Hex

        /// <summary>
        /// Kept between calls, these hold the best cell found for hex 0 and for hex 1.
        /// </summary>
        Map bm0, bm1; //AI目標

        bool bo_isRotation;

        void OnEnable()
        {
            // CreatMap runs while the scale is one. The 0.3 shrink is applied afterwards, and
            // rh.ratio receives that same 0.3.
            transform.localScale = Vector3.one;

            GameManager.Instance.CreatMap(transform.position + new Vector3(0, 1.5f, 0), rh, transform, true);

            transform.localScale = new Vector3(0.3f, 0.3f ,1);
            rh.ratio = transform.localScale.x;


            rh.gameObject.SetActive(true);          //啟用六邊塊

            //先放
            InvokeRepeating("AIManager", 2f, 0);            
        }

        void OnDisable()
        {
            // Stopping the coroutines drops any pending delayed retry, and RhBack halts the tween,
            // so only the new delayed AIManager call resumes play after re-enabling.
            StopAllCoroutines();
            RhBack();
        }

        void Update()
        {
            HexCircle.transform.Rotate(0, 0, -90 * Time.deltaTime);

            if (Input.GetMouseButtonDown(1))
            {
                // The right click cancels the scheduled start and any retry, pulls the piece back
                // and immediately aims at a fresh best target.
                CancelInvoke("AIManager");
                StopAllCoroutines();
                RhBack();
                RhSetTo(GetBestTarget(), HexID  , SetSpeed);
            }
        }

        //取得隨機目標
        Map GetRandomTarget()
        {
            EmptyMap.Clear();
            for (int i = 0; i < GameManager.Length * 2 - 1; i++)
            {
                for (int j = 0; j < GameManager.AIMapArray[i].Length; j++)
                {
                    if (GameManager.AIMapArray[i][j].Bo_Empty == true && GameManager.AIMapArray[i][j].FitStyle(rh.CurrentStyle))
                    {
                        EmptyMap.Add(GameManager.AIMapArray[i][j]);
                    }
                }
            }
            HexID = UnityEngine.Random.Range(0, 2);

            if (EmptyMap.Count == 0)
            {
                // Null is returned when no empty cell fits the current style. RhSetTo then stops
                // without scheduling anything, and the loop waits for a right click.
                return null;
            }

            return EmptyMap[UnityEngine.Random.Range(0, EmptyMap.Count)];
        }

        //取得最大目標
        Map GetBestTarget()
        {
            target0.Clear();
            target1.Clear();
            List<Map> pairs = new List<Map>(); // cells that would leave only a pair; the AI doesn't use them
            for (int i = 0; i < GameManager.Length * 2 - 1; i++)
            {
                for (int j = 0; j < GameManager.AIMapArray[i].Length; j++)
                {
                    // Each cell is checked with hex 0's number into target0, and with hex 1's
                    // number into target1 only for a two-hex piece. The pairs list is filled but
                    // not read here.
                    GameManager.AIMapArray[i][j].CheckFitNum(rh.mHex[0].Num, rh.CurrentStyle, 0, target0, pairs);
                    if (rh.CurrentNum == 2) GameManager.AIMapArray[i][j].CheckFitNum(rh.mHex[1].Num, rh.CurrentStyle, 1, target1, pairs);
                }
            }

            if (target0.Count == 0 && target1.Count == 0)
            {
                // With no candidate for either hex, the choice falls back to a random empty cell.
                return GetRandomTarget();
            }

            int maxFitLEvel0 = 0, maxFitLEvel1 = 0;                    

            if(target0.Count > 0)
            {
                // The highest FitLevel0 wins, and an equal level replaces the current pick on a
                // coin flip. For levels 2, 3, 3, the first 3 is taken and then swapped for the
                // second 3 half the time.
                foreach (Map m in target0)
                {
                    if (m.FitLevel0 > maxFitLEvel0)
                    {
                        bm0 = m;

                        maxFitLEvel0 = m.FitLevel0;
                    }
                    else if (m.FitLevel0 == maxFitLEvel0)
                    {
                        if (UnityEngine.Random.Range(0, 2) == 0)
                        {
                            bm0 = m;

                            maxFitLEvel0 = m.FitLevel0;
                        }
                    }

                }
            }


            // A single-hex piece always aims with hex 0, whatever target1 holds.
            if (rh.CurrentNum == 1)
            {
                HexID = 0;
                return bm0;
            }

            if (target1.Count > 0)
            {
                foreach (Map m in target1)
                {
                    if (m.FitLevel1 > maxFitLEvel1)
                    {
                        bm1 = m;

                        maxFitLEvel1 = m.FitLevel1;
                    }
                    else if (m.FitLevel1 == maxFitLEvel1)
                    {
                        if (UnityEngine.Random.Range(0, 2) == 0)
                        {
                            bm1 = m;

                            maxFitLEvel1 = m.FitLevel1;
                        }
                    }
                }
            }

            // The hex with the higher best level wins and HexID records which one. On a tie,
            // either hex is chosen with equal chance.
            if (maxFitLEvel0 > maxFitLEvel1)
            {
                HexID = 0;
                return bm0;
            }
            else if(maxFitLEvel0 < maxFitLEvel1)
            {
                HexID = 1;
                return bm1;
            }
            else
            {
                if(UnityEngine.Random.Range(0,2) == 0)
                {
                    HexID = 0;
                    return bm0;
                }
                else
                {
                    HexID = 1;
                    return bm1;
                }
            }
      
        }

        //依照Map的位置，與目前的類別與類別現在的角度，去計算該放在哪裡
        void RhSetTo(Map targetMap, int hexID, float speed)
        {
            

            // Only a Z angle of exactly 0 counts as unrotated.
            if(rh.mHex[hexID].transform.localEulerAngles.z == 0) //檢查角度
            {
                bo_isRotation = false;
            }
            else
            {
                bo_isRotation = true;
            }
            
            Vector3 offPos = Vector3.zero;


            // A null target, or one that does not fit the current style, returns below with no
            // retry scheduled.
            if (targetMap != null && targetMap.FitStyle(rh.CurrentStyle))
            {

                if(hexID == 0)
                {
                    // Hex 0 needs a fit in direction 1 when unrotated, or -1 when rotated, and hex
                    // 1 uses the opposite directions. On failure the piece goes back, turns once,
                    // and the whole choice is redone after ThinkTime.
                    if ((!bo_isRotation && !targetMap.FitStyle(rh.CurrentStyle, 1)) || (bo_isRotation && !targetMap.FitStyle(rh.CurrentStyle, -1)))
                    {
                        RhBack();
                        RhRotation();

                        StartCoroutine(MyFunction.DelayDo(() => { RhSetTo(GetBestTarget(), HexID, SetSpeed); }, ThinkTime));
                        return;
                    }
                    
                }
                else
                {

                    if ((!bo_isRotation && !targetMap.FitStyle(rh.CurrentStyle, -1)) || (bo_isRotation && !targetMap.FitStyle(rh.CurrentStyle, 1)))
                    {
                        RhBack();
                        RhRotation();

                        StartCoroutine(MyFunction.DelayDo(() => { RhSetTo(GetBestTarget(), HexID, SetSpeed); }, ThinkTime));
                        return;
                    }                  
                }

            }
            else return;

            //依照造型把位置移一下
            if (rh.CurrentStyle == 1)
            {
                // Style 1 shifts by half of GameManager.Clearance along X, while styles 2 and 3
                // shift diagonally. Each shift is scaled by this object's X scale and mirrored
                // when rotated. With Clearance 1 and scale 0.3, style 1 unrotated gives (0.15, 0,
                // 0).
                if (bo_isRotation == false)
                {
                    offPos = new Vector3(GameManager.Clearance / 2, 0, 0) * transform.localScale.x;  //暫時的偏移量
                }
                else
                {
                    offPos = new Vector3(-GameManager.Clearance / 2, 0, 0) * transform.localScale.x;  //暫時的偏移量
                }
            }
            else if (rh.CurrentStyle == 2)
            {
                if (bo_isRotation == false)
                {
                    offPos = new Vector3(GameManager.Clearance / 4, -GameManager.Clearance / 4 * 1.71f, 0) * transform.localScale.x;  //暫時的偏移量
                }
                else
                {
                    offPos = new Vector3(-GameManager.Clearance / 4, GameManager.Clearance / 4 * 1.71f, 0) * transform.localScale.x;  //暫時的偏移量
                }

            }
            else if (rh.CurrentStyle == 3)
            {
                if (bo_isRotation == false)
                {
                    offPos = new Vector3(GameManager.Clearance / 4, GameManager.Clearance / 4 * 1.71f, 0) * transform.localScale.x;  //暫時的偏移量
                }
                else
                {
                    offPos = new Vector3(-GameManager.Clearance / 4, -GameManager.Clearance / 4 * 1.71f, 0) * transform.localScale.x;  //暫時的偏移量
                }
            }

            if (hexID == 1)
            {
                // Aiming with hex 1 mirrors the shift, so (0.15, 0, 0) becomes (-0.15, 0, 0).
                offPos *= -1;
            }
                
            RhMoveTo(targetMap.transform.position + offPos + SetOffset,speed,true);
        }



        void RhMoveTo(Vector3 target, float speed ,bool bo_set = false)
        {
            DateSetting.SetLocalPositionZ(rh.transform, -1);  //飄起來
            // Without bo_set the tween ends with no callback, and the AI loop does not continue
            // from it.
            if (bo_set)
            {
                iTween.MoveTo(rh.gameObject, iTween.Hash("position", target, "speed", speed, "easetype", iTween.EaseType.easeOutQuad,"oncompletetarget",gameObject,"oncomplete","RhSet"));
            }
            else
            {
                iTween.MoveTo(rh.gameObject, iTween.Hash("position", target, "speed", speed, "easetype", iTween.EaseType.easeOutQuad));
            }
        }

        void RhRotation()
        {
            rh.Rotation();
        }

        void RhChange()
        {
            rh.CheckStyle();
        }

        void RhSet()
        {
            // The piece counts as placed once it has chosen as many cells as it has hexes. Either
            // way, the next move is then scheduled.
            if(rh.chooseMap.Count == rh.CurrentNum)  //檢查是否是一個完整的Hex
            {
                rh.Initial();  //重新初始化
            }
            else
            {
                RhBack();
            }

            StartCoroutine(MyFunction.DelayDo(() => { RhSetTo(GetBestTarget(), HexID, SetSpeed); }, ThinkTime));          
        }

        void RhBack()
        {
            iTween.Stop(rh.gameObject);
            rh.transform.localPosition = new Vector3(0, -3, 0);
        }



        void AIManager()
        {
            RhSetTo(GetBestTarget(), HexID, SetSpeed);
        }


    }
}
