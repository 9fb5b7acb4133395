/*
 * Runs the computer opponent's turns in battle mode. Init sets a skill level and takes
 * BattleCtrl's second tile piece. Each Action call asks GetBestTarget for a board cell and for
 * which of the piece's hexes to use, and discards and retries when it gets null. GetBestTarget
 * scans GameManager.MapArray with CheckFitNum and may hand off to CheckOpBest, which scans for the
 * opponent's numbers, or to GetRandomTarget. RhSetTo rotates the piece if needed and tweens it
 * onto the cell, and RhSet ends the placement. The fields Target and HexID carry the choice from
 * the chooser to the delayed move.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SixCornersProject
{
    public class BattlePlayer : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it refers to the BattlePlayer that woke most recently.
        /// </summary>
        public static BattlePlayer Instance;
        /// <summary>
        /// Cells CheckFitNum collects for hex 0 and hex 1 of the AI's piece. The Bad lists get its
        /// second group, which only the chance-based bad-choice branches pick from.
        /// </summary>
        public List<SixMap.Map> target0 = new List<SixMap.Map>();
        public List<SixMap.Map> target1 = new List<SixMap.Map>();
        /// <summary>
        /// GetRandomTarget also reads these to keep their cells out of EmptyMap, so they hold
        /// whatever the last GetBestTarget scan left.
        /// </summary>
        public List<SixMap.Map> target0Bad = new List<SixMap.Map>();
        public List<SixMap.Map> target1Bad = new List<SixMap.Map>();
        /// <summary>
        /// Scratch lists rebuilt on every GetRandomTarget call. EmptyMap2 holds every empty cell
        /// that fits the piece's style, and EmptyMap holds the part of those that is in neither Bad
        /// list.
        /// </summary>
        List<SixMap.Map> EmptyMap = new List<SixMap.Map>();
        List<SixMap.Map> EmptyMap2 = new List<SixMap.Map>();
        /// <summary>
        /// Counterparts of the target lists for the opponent's piece, BattleCtrl.Instance.rh,
        /// filled by CheckOpBest.
        /// </summary>
        public List<SixMap.Map> Optarget0 = new List<SixMap.Map>();
        public List<SixMap.Map> Optarget1 = new List<SixMap.Map>();
        public List<SixMap.Map> Optarget0Bad = new List<SixMap.Map>();
        public List<SixMap.Map> Optarget1Bad = new List<SixMap.Map>();
        public RandomHex Battlerh;
        /// <summary>
        /// Skill level 1 to 3, set in Init. Higher values lower the odds of the random and bad-cell
        /// branches, allow more discards and make CheckOpBest more likely.
        /// </summary>
        int BPLevel;
        //AI思考
        public float SetSpeed
        {
            // Passed to iTween as "speed", not as a time, so the travel time grows with distance.
            get { return 5; }
        }
        public float ThinkTime
        {
            // Re-rolled on each read, so every Action waits a fresh 0 to 2 seconds.
            get { return Random.Range(0f, 2f); }
        }

        //目標格子
        int n0, n1;
        //身上哪個六角板
        int HexID;
        /// <summary>
        /// The best-scoring cells GetBestTarget picked for hex 0 and hex 1.
        /// </summary>
        SixMap.Map bm0, bm1;
        /// <summary>
        /// The chosen cell. The rotation retry in RhSetTo reads this field and not its own
        /// argument, so it must stay unchanged until the move ends.
        /// </summary>
        SixMap.Map Target;
        /// <summary>
        /// Discards counted against this AI. It starts at a random 0 to 3, and GetBestTarget's two
        /// discard branches stop once it reaches 4 + BPLevel.
        /// </summary>
        int UseRubbishNum;
        /// <summary>
        /// Shift from the cell's position to the point the piece is moved to, recomputed on each
        /// RhSetTo.
        /// </summary>
        Vector3 offset;
        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// True when the chosen hex has any non-zero local z angle. It flips the FitStyle direction
        /// tested in RhSetTo and the sign of the offset.
        /// </summary>
        bool bo_isRotation;
        /// <summary>
        /// Must run before Action, because Battlerh is only assigned here. PKRank 150 gives level
        /// 3, PKRank 1500 gives 2 or 3 (the integer Random.Range excludes its max), and PKRank 5000
        /// gives 1 or 2.
        /// </summary>
        public void Init()
        {
            if(GameManager.PKRank <= 200)
            {
                BPLevel = 3;
            }
            else if(GameManager.PKRank <= 2000)
            {
                BPLevel = Random.Range(2, 4);
            }
            else
            {
                BPLevel = Random.Range(1, 3);
            }
            // Up to 3 discards count as already used, so each Init gives a different remaining
            // discard budget.
            UseRubbishNum = Random.Range(0, 4);
            Battlerh = BattleCtrl.Instance.rh2;
            DateSetting.SetPositionZ(Battlerh.transform, 0);
            Battlerh.gameObject.SetActive(true);
        }

        //AI動作
        public void Action()
        {
            //取得引數
            Target = GetBestTarget();
            if (Target != null)
            {
                // A found cell is placed after the think delay, with whatever HexID the chooser
                // left in the field.
                StartCoroutine(MyFunction.DelayDo(() =>
                {
                    RhSetTo(Target, HexID, SetSpeed);
                }
                , ThinkTime));
            }
            else
            {

                // With no cell, the piece is discarded after 0.5 to 1.5 s and Action runs again
                // after another 0.5 to 1.5 s. This loop keeps discarding until a chooser returns a
                // cell.
                StartCoroutine(MyFunction.DelayDo(() =>
                {
                    RhChange();
                    StartCoroutine(MyFunction.DelayDo(() =>
                    {
                        Action();
                    }
                    , Random.Range(0.5f, 1.5f)));
                }
                , Random.Range(0.5f, 1.5f)));
            }
        }

        /// <summary>
        /// Fallback chooser. The bad-cell branch runs on 2 of 3 rolls at BPLevel 1, on 1 of 3 at
        /// level 2 and never at level 3. It takes a Bad cell only for a hex whose number matches
        /// neither of the opponent's first two hex numbers.
        /// </summary>
        SixMap.Map GetRandomTarget()
        {
            //嘗試找到和上家不同的形狀
            if (Random.Range(0, 3) >= BPLevel)
            {
                // The early bad-cell return sets HexID to the tile whose bad list supplied the
                // cell.
                if (Battlerh.mHex[0].Num != BattleCtrl.Instance.rh.mHex[0].Num && Battlerh.mHex[0].Num != BattleCtrl.Instance.rh.mHex[1].Num && target0Bad.Count > 0)
                {
                    HexID = 0;
                    return target0Bad[Random.Range(0, target0Bad.Count)];
                }
                else if (Battlerh.mHex[1].Num != BattleCtrl.Instance.rh.mHex[0].Num && Battlerh.mHex[1].Num != BattleCtrl.Instance.rh.mHex[1].Num && target1Bad.Count > 0)
                {
                    HexID = 1;
                    return target1Bad[Random.Range(0, target1Bad.Count)];
                }
            }
            EmptyMap.Clear();
            EmptyMap2.Clear();
            // Walks rows 0 to Length*2-2, which is 9 rows when Length is 5, each row with its own
            // length.
            for (int i = 0; i < GameManager.Length * 2 - 1; i++)
            {
                for (int j = 0; j < GameManager.MapArray[i].Length; j++)
                {
                    if (GameManager.MapArray[i][j].Bo_Empty && GameManager.MapArray[i][j].FitStyle(Battlerh.CurrentStyle))
                    {
                        EmptyMap2.Add(GameManager.MapArray[i][j]);
                        if (!target0Bad.Contains(GameManager.MapArray[i][j]) && !target1Bad.Contains(GameManager.MapArray[i][j]))
                        {
                            EmptyMap.Add(GameManager.MapArray[i][j]);
                        }
                    }
                }
            }
            // From here on, the hex is picked at random for every return.
            HexID = Random.Range(0, 2);
            // Random.Range(1, 3) gives 1 or 2. At BPLevel 1 this always draws from all fitting
            // empty cells, Bad ones included. At level 2 it does so half the time, and at level 3
            // never.
            if(Random.Range(1, 3) >= BPLevel && EmptyMap2.Count > 0)
            {
                return EmptyMap2[Random.Range(0, EmptyMap2.Count)];
            }
            // Otherwise cells outside the Bad lists come first, with any fitting empty cell as the
            // fallback. Null, which makes Action discard, comes only when no empty cell fits.
            if(EmptyMap.Count == 0)
            {
                if (EmptyMap2.Count == 0)
                {
                    return null;
                }
                return EmptyMap2[Random.Range(0, EmptyMap2.Count)];
            }
            return EmptyMap[Random.Range(0, EmptyMap.Count)];
        }

        /// <summary>
        /// Scans for the opponent's numbers. When a number has exactly one cell, that cell is
        /// returned if the AI's own style fits there, and null (a discard) is returned if it
        /// doesn't. Optarget0 with 1 cell and Optarget1 with 3 returns the Optarget0 cell, and
        /// counts of 2 and 1 return the Optarget1 cell. Both counts zero, or no count of exactly
        /// one, falls back to GetRandomTarget.
        /// </summary>
        SixMap.Map CheckOpBest()
        {
            Optarget0.Clear();
            Optarget1.Clear();
            Optarget0Bad.Clear();
            Optarget1Bad.Clear();

            n0 = BattleCtrl.Instance.rh.mHex[0].Num;
            // A one-hex opponent piece gets n1 = 0, which keeps the second scan off.
            if(BattleCtrl.Instance.rh.CurrentNum == 2)
            {
                n1 = BattleCtrl.Instance.rh.mHex[1].Num;
            }
            else
            {
                n1 = 0;
            }
            if (n0 >= 4)
            {
                for (int i = 0; i < GameManager.Length * 2 - 1; i++)
                {
                    for (int j = 0; j < GameManager.MapArray[i].Length; j++)
                    {
                        // Both opponent scans pass the opponent's style and hex index 0.
                        GameManager.MapArray[i][j].CheckFitNum(n0, BattleCtrl.Instance.rh.CurrentStyle, 0, Optarget0, Optarget0Bad);
                    }
                }
            }
            // The second number is scanned only at 5 or more, while the first is scanned from 4.
            if (n1 > 4)
            {
                for (int i = 0; i < GameManager.Length * 2 - 1; i++)
                {
                    for (int j = 0; j < GameManager.MapArray[i].Length; j++)
                    {
                        GameManager.MapArray[i][j].CheckFitNum(n1, BattleCtrl.Instance.rh.CurrentStyle, 0, Optarget1, Optarget1Bad);
                    }
                }
            }

            //既沒有0也沒有1
            if (Optarget0.Count == 0 && Optarget1.Count == 0)
            {
                return GetRandomTarget();
            }

            //0和1只有一格
            if (Optarget0.Count == 1 && Optarget1.Count == 1)
            {
                // When each number has one cell, the larger number's cell is used, and ties go to
                // the first.
                if(n0 >= n1)
                {
                    if (Optarget0[0].FitStyle(Battlerh.CurrentStyle))
                    {
                        return Optarget0[0];
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    if (Optarget1[0].FitStyle(Battlerh.CurrentStyle))
                    {
                        return Optarget1[0];
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            else if (Optarget0.Count == 1)
            {
                if (Optarget0[0].FitStyle(Battlerh.CurrentStyle))
                {
                    return Optarget0[0];
                }
                else
                {
                    return null;
                }
            }
            else if (Optarget1.Count == 1)
            {
                if (Optarget1[0].FitStyle(Battlerh.CurrentStyle))
                {
                    return Optarget1[0];
                }
                else
                {
                    return null;
                }
            }

            //0和1兩個都釋放了才考慮最佳選項
            return GetRandomTarget();
        }

        //找出最適合的分數-座標
        SixMap.Map GetBestTarget()
        {
            //清除引數
            target0.Clear();
            // All four lists are emptied before the scan, because CheckFitNum is handed them to
            // collect into.
            target1.Clear();
            target0Bad.Clear();
            target1Bad.Clear();

            //確認當前有沒有出現能得分的塊塊
            for (int i = 0; i < GameManager.Length * 2 - 1; i++)
            {
                for (int j = 0; j < GameManager.MapArray[i].Length; j++)
                {
                    // A two-hex piece scans both hexes, passing index 0 and 1, and equal numbers
                    // add a trailing 1 to both calls. A one-hex piece scans hex 0 only.
                    if (Battlerh.CurrentNum == 2)
                    {
                        //第1和第2個數字相等
                        if (Battlerh.mHex[0].Num == Battlerh.mHex[1].Num)
                        {
                            GameManager.MapArray[i][j].CheckFitNum(Battlerh.mHex[0].Num, Battlerh.CurrentStyle, 0, target0, target0Bad, 1);
                            GameManager.MapArray[i][j].CheckFitNum(Battlerh.mHex[1].Num, Battlerh.CurrentStyle, 1, target1, target1Bad, 1);
                        }
                        //第1和第2個數字不相等
                        else
                        {
                            GameManager.MapArray[i][j].CheckFitNum(Battlerh.mHex[0].Num, Battlerh.CurrentStyle, 0, target0, target0Bad);
                            GameManager.MapArray[i][j].CheckFitNum(Battlerh.mHex[1].Num, Battlerh.CurrentStyle, 1, target1, target1Bad);
                        }
                    }
                    else
                    {
                        GameManager.MapArray[i][j].CheckFitNum(Battlerh.mHex[0].Num, Battlerh.CurrentStyle, 0, target0, target0Bad);
                    }
                }
            }

            //如果不容易計分
            if (Battlerh.mHex[0].Num < 3 || target0.Count == 0)
            {
                if (Battlerh.mHex[1].Num < 3 || target1.Count == 0)
                {
                    // Reached only when neither hex has a scoring cell with a number of 3 or more.
                    // If the opponent holds a number above 4, the HP roll may switch to
                    // CheckOpBest.
                    if(BattleCtrl.Instance.rh.mHex[0].Num > 4 || BattleCtrl.Instance.rh.mHex[1].Num > 4)
                    {
                        // The random value never exceeds InitHP - P2Hp, so this can only pass once
                        // P2Hp is below 60% of InitHP, and it gets likelier as P2Hp falls.
                        if (Random.Range(0, BattleCtrl.InitHP - BattleCtrl.Instance.P2Hp) > BattleCtrl.InitHP * 0.4f)
                        {
                            target0.Clear();
                            target1.Clear();
                            return CheckOpBest();
                        }
                    }
                }
            }

            //都算不出0或1適合的分數值
            if (target0.Count == 0 && target1.Count == 0)
            {
                //有機會採取不好的選項
                if(Random.Range(0, 3) >= BPLevel)
                {
                    // Same odds as the bad-cell branch in GetRandomTarget, and hex 0's Bad cells
                    // are tried first.
                    if (target0Bad.Count > 0)
                    {
                        HexID = 0;
                        return target0Bad[Random.Range(0, target0Bad.Count)];
                    }
                    if (target1Bad.Count > 0)
                    {
                        HexID = 1;
                        return target1Bad[Random.Range(0, target1Bad.Count)];
                    }
                }
                //沒必要冒棄不然死了
                if (BattleCtrl.Instance.p1hp < 10 && BattleCtrl.Instance.p2hp < 10 && UseRubbishNum < 4 + BPLevel)
                {
                    // When both players are under 10 HP, the piece is discarded for as long as the
                    // discard budget lasts.
                    return null;
                }
                //如果血量不足
                if (Random.Range(0, BattleCtrl.InitHP - BattleCtrl.Instance.P2Hp) > BattleCtrl.InitHP * 0.4f && UseRubbishNum < 4 + BPLevel)
                {
                    // The same HP roll as above, also capped by the discard budget.
                    return null;
                }
                // At BPLevel 2, CheckOpBest runs whenever P2Hp is below 60 and otherwise on 2 of 4
                // rolls. At level 3 the figures are 90 and 3 of 4.
                if(BattleCtrl.Instance.P2Hp < 30 * BPLevel || Random.Range(0,4) < BPLevel)
                {
                    return CheckOpBest();
                }
                else
                {
                    return GetRandomTarget();
                }
            }

            // a and b hold the best FitLevel0 and FitLevel1 seen, starting at 0, so a stays 0
            // unless some cell scores above 0.
            int a = 0, b = 0;
            //從剛剛得到的0或1上面的分數陣列中取得最適合的一個
            if (target0.Count > 0)
            {
                foreach (var r in target0)
                {
                    if (r.FitLevel0 > a)
                    {
                        bm0 = r;
                        a = r.FitLevel0;
                    }
                    //同分時隨機交換
                    else if(r.FitLevel0 == a)
                    {
                        // Coin-flip ties favour later cells. With three equal cells, the first is
                        // kept only if both later flips fail, so the odds are 1/4, 1/4 and 1/2.
                        if (Random.Range(0, 2) == 0)
                        {
                            bm0 = r;
                            a = r.FitLevel0;
                        }
                    }
                }
            }
            //單手時的個數
            if (Battlerh.CurrentNum == 1)
            {
                // A one-hex piece returns here before target1 is looked at.
                HexID = 0;
                return bm0;
            }
            if (target1.Count > 0)
            {
                foreach (var r in target1)
                {
                    if (r.FitLevel1 > b)
                    {
                        bm1 = r;
                        b = r.FitLevel1;
                    }
                    else if(r.FitLevel1 == b)
                    {
                        if (Random.Range(0, 2) == 0)
                        {
                            bm1 = r;
                            b = r.FitLevel1;
                        }
                    }
                }
            }
            //是否有0最佳點, 否則1
            if (a == 0)
            {
                // If only one hex has a positive score, that hex's pick is used.
                HexID = 1;
                return bm1;
            }
            else
            {
                if (b == 0)
                {
                    HexID = 0;
                    return bm0;
                }
            }
            //回傳0或1或隨機
            if (Battlerh.mHex[0].Num > Battlerh.mHex[1].Num)
            {
                // When both hexes score, the larger number decides: numbers 5 and 3 use hex 0's
                // cell, and equal numbers flip a coin.
                HexID = 0;
                return bm0;
            }
            else if (Battlerh.mHex[0].Num < Battlerh.mHex[1].Num)
            {
                HexID = 1;
                return bm1;
            }
            else
            {
                if (Random.Range(0, 2) == 0)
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

        //移動並check計分
        void RhSetTo(SixMap.Map targetMap, int hexID, float speed)
        {
            // Does nothing once BattleCtrl.bo_Start is false, and this also ends any pending
            // rotation retry.
            if (!BattleCtrl.bo_Start)
            {
                return;
            }
            // Only two states are told apart: a z angle of exactly 0, and anything else.
            if (Battlerh.mHex[hexID].transform.localEulerAngles.z == 0)
            {
                bo_isRotation = false;
            }
            else
            {
                bo_isRotation = true;
            }
            offset = Vector3.zero;
            // A cell that doesn't fit the piece's style is dropped without moving the piece.
            if (targetMap.FitStyle(Battlerh.CurrentStyle))
            {
                if (hexID == 0)
                {
                    // Hex 0 needs FitStyle with direction 1 when unrotated and -1 when rotated,
                    // and hex 1 uses the opposite signs. On a mismatch the piece is snapped home
                    // and rotated. After 0.5 s RhSetTo runs again with the Target and HexID
                    // fields, and this repeats until the orientation passes.
                    if ((!bo_isRotation && !targetMap.FitStyle(Battlerh.CurrentStyle, 1)) || (bo_isRotation && !targetMap.FitStyle(Battlerh.CurrentStyle, -1)))
                    {
                        RhBack();
                        RhRotation();
                        StartCoroutine(MyFunction.DelayDo(() =>
                        {
                            RhSetTo(Target, HexID, SetSpeed);
                        }, 0.5f));
                        return;
                    }
                }
                else
                {
                    if ((!bo_isRotation && !targetMap.FitStyle(Battlerh.CurrentStyle, -1)) || (bo_isRotation && !targetMap.FitStyle(Battlerh.CurrentStyle, 1)))
                    {
                        RhBack();
                        RhRotation();
                        StartCoroutine(MyFunction.DelayDo(() =>
                        {
                            RhSetTo(Target, HexID, SetSpeed);
                        }, 0.5f));
                        return;
                    }
                }
            }
            else
            {
                return;
            }
            // Each offset is about half a Clearance long. For style 2 with Clearance 1, the
            // unrotated offset is (0.25, -0.4275), about 0.495 long, and rotation flips its sign.
            if (Battlerh.CurrentStyle == 1)
            {
                if (bo_isRotation == false)
                    offset = new Vector3(GameManager.Clearance / 2, 0, 0);
                else
                    offset = new Vector3(-GameManager.Clearance / 2, 0, 0);
            }
            else if (Battlerh.CurrentStyle == 2)
            {
                if (bo_isRotation == false)
                    offset = new Vector3(GameManager.Clearance / 4, -GameManager.Clearance / 4 * 1.71f, 0);
                else
                    offset = new Vector3(-GameManager.Clearance / 4, GameManager.Clearance / 4 * 1.71f, 0);
            }
            else if (Battlerh.CurrentStyle == 3)
            {
                if (bo_isRotation == false)
                    offset = new Vector3(GameManager.Clearance / 4, GameManager.Clearance / 4 * 1.71f, 0);
                else
                    offset = new Vector3(-GameManager.Clearance / 4, -GameManager.Clearance / 4 * 1.71f, 0);
            }
            // Hex 1 flips the sign again, so hex 1 of a rotated piece gets the same offset as hex
            // 0 of an unrotated one.
            if (hexID == 1)
                offset *= -1;
            // Passing true makes the tween call RhSet when it ends.
            RhMoveTo(targetMap.transform.position + offset, speed, true);//格子在地圖上的座標
        }

        //移動六角板
        Vector3 tm;
        /// <summary>
        /// Keeps the target in tm for RhSet. The piece and the target both get z -1, so the tween
        /// moves only in x and y.
        /// </summary>
        void RhMoveTo(Vector3 target, float speed, bool bo_set = false)
        {
            tm = target;
            DateSetting.SetLocalPositionZ(Battlerh.transform, -1f);
            tm.z = -1f;
            if (!bo_set)
            {
                iTween.MoveTo(Battlerh.gameObject, iTween.Hash("position", tm, "speed", speed, "easetype", iTween.EaseType.easeOutQuad));
            }
            else
            {
                // The "oncomplete" name is looked up as a string on this object, so renaming RhSet
                // would silently stop the placement finishing.
                iTween.MoveTo(Battlerh.gameObject, iTween.Hash("position", tm, "speed", speed, "easetype", iTween.EaseType.easeOutQuad, "oncompletetarget", gameObject, "oncomplete", "RhSet"));
            }
        }

        //旋轉六角板
        void RhRotation()
        {
            Battlerh.Rotation();
        }

        //丟棄六角板
        void RhChange()
        {
            // Raises both the game-wide rubbish count and UseRubbishNum, so each discard uses up
            // the budget checked in GetBestTarget.
            GameEggsCtrl.instance.AddRubbishNum();
            UseRubbishNum += 1;
            Battlerh.CheckStyle(true);
        }

        void RhSet()
        {
            // The placement is done once Battlerh.chooseMap holds one cell per hex.
            if (Battlerh.chooseMap.Count == Battlerh.CurrentNum)
            {
                Battlerh.Initial();
            }
            else
            {
                RhMoveTo(tm, SetSpeed, true);
                RhBack();
            }
        }

        void RhBack()
        {
            iTween.Stop(Battlerh.gameObject);
            // Stopping the tween first keeps it from pulling the piece away from StartPos again.
            Battlerh.transform.localPosition = Battlerh.StartPos;
        }
    }
}
