/*
 * Applies game rules to GameData.boardMatrix, a grid whose cells hold block ids, with 0 meaning
 * empty. The highest row index is treated as the top, so printMatrix prints from it downward and
 * "lastRow" means row 0. ObjectDragged shifts a block sideways and sets AllowCreateRow.
 * CheckLevelOver reads the top row. In challenge mode ManageDangerZone clears the top row;
 * otherwise it tracks the highest occupied row to drive board alarms. levelOver, AllowCreateRow
 * and TopBlock live on the one lazily created instance and persist between calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Turkey
{
    public sealed class GameLogic
    {
        private static GameLogic _singleInstance = null;
        /// <summary>
        /// Null means undecided. Once CheckLevelOver sets it, that value is returned on every later
        /// call until something else resets it.
        /// </summary>
        public Boolean? levelOver;
        private static readonly object padlock = new object();

        public Boolean? isRevival;
        public Boolean AllowCreateRow;

        public int TopBlock;

        public static GameLogic SingleInstance
        {
            get // only a getter
            {
                // The lock makes the null check and creation atomic, so concurrent first calls
                // still create only one instance.
                lock (padlock) // singleton because must be thread safe
                {
                    if (_singleInstance == null)
                    {
                        _singleInstance = new GameLogic();
                    }
                    return _singleInstance;
                }
            }
        }

        private GameLogic()
        {
        }

        /*Based on the object Id, global design pattern*/
        public void ObjectDragged(int objectId, Vector3 oldObjectPosition, Vector3 newObjectPosition)
        {
            // The cast truncates toward zero, so a move of 2.7 gives 2 and -2.7 gives -2.
            int diff = (int)(newObjectPosition.x - oldObjectPosition.x);
            for (int i = 0; i < GameData.SingleInstance.boardMatrix.GetLength(0); i++)
            {
                for (int j = 0; j < GameData.SingleInstance.boardMatrix.GetLength(1); j++)
                {
                    // Columns are scanned left to right, so the first match is the block's
                    // leftmost cell in that row.
                    if (GameData.SingleInstance.boardMatrix[i, j] == objectId)
                    {
                        // br maps the id to 1..4 and is used as the block's cell span; id 7 gives
                        // 3 and id 8 gives 4. Example move right, j=1, br=3, diff=2: k=1 sets
                        // [3]=id and [1]=0, then k=2 sets [4]=id and [2]=0, leaving the block on
                        // columns 3..5.
                        int br = objectId % 4 == 0 ? 4 : objectId % 4;
                        if (diff < 0) // move left
                        {
                            // Example move left, j=3, br=2, diff=-2: k=2 sets [4]=0 and [2]=id,
                            // then k=1 sets [3]=0 and [1]=id, leaving the block on columns 1..2.
                            for (int k = j - 1; k >= j + diff; k--)
                            {
                                GameData.SingleInstance.boardMatrix[i, k + br] = 0;
                                GameData.SingleInstance.boardMatrix[i, k] = objectId;
                            }
                        }
                        else
                        {
                            for (int k = j; k < j + diff; k++)
                            {
                                GameData.SingleInstance.boardMatrix[i, k + br] = objectId;
                                GameData.SingleInstance.boardMatrix[i, k] = 0;
                            }
                        }

                        // Leaves only the column loop, so the block is shifted once per row it
                        // occupies and is not met again in the same row after moving right.
                        break;
                    }
                }
            }

            AllowCreateRow = true;
            // After any drag, new rows are allowed, the bonus multiplier restarts at 0, and either
            // the tutorial animation or the magic-destroy check runs.
            GameData.SingleInstance.CurrentBonusMultiplier = 0;
            if (GameData.SingleInstance.TutorialMode)
            {
                LevelManager.SingleInstance.DestroyTutorialAnimation();
            }
            else
            {
                CharacterManager.SingleInstance.CheckForMagicallyDestroyBlock();
            }
        }

        public void CheckNthRow(int n)
        {
            // The method only ever sets AllowCreateRow to true. If it is already true the row scan
            // is skipped; otherwise it becomes true only when row n is all zeros.
            bool status = false;
            if(!AllowCreateRow)
            {
                for (int j = 0; j < GameData.SingleInstance.boardMatrix.GetLength(1); j++)
                {
                    if (GameData.SingleInstance.boardMatrix[n, j] != 0)
                    {
                        status = true;
                        break;
                    }
                }
            }

            if(!status)
            {
                AllowCreateRow = true;
            }
        }

        public String printMatrix(String mode)
        {
            String res = String.Empty;
            // An empty mode dumps the whole grid, top row first, tab-separated. "lastRow" dumps
            // row 0. Any other mode returns an empty string.
            if (mode == String.Empty)
            { 
                for (int i = GameData.SingleInstance.boardMatrix.GetLength(0)-1; i >= 0; i--)
                {
                    for (int j = 0; j < GameData.SingleInstance.boardMatrix.GetLength(1); j++)
                    {
                        res += GameData.SingleInstance.boardMatrix[i, j] + "\t\t";
                    }
                    res += "\n";
                }
            }
            else if(mode == "lastRow")
            {
                for (int j = 0; j < GameData.SingleInstance.boardMatrix.GetLength(1); j++)
                {
                    res += GameData.SingleInstance.boardMatrix[0, j] + "\t\t";
                }
            }
            return res;
        }

        public Boolean? CheckLevelOver()
        {
            // A cached result short-circuits the scan.
            if (levelOver != null)
            {
                return levelOver;
            }

            if (!GameData.SingleInstance.GameChallengeMode)  // 在挖宝模式之下 不参与level是否Over的判定
            {
                // Any nonzero cell in the top row fixes levelOver to false. If none is found, the
                // current value, possibly null, is returned unchanged.
                for (int j = 0; j < GameData.SingleInstance.boardMatrix.GetLength(1); j++)
                {
                    if (GameData.SingleInstance.boardMatrix[GameData.SingleInstance.boardMatrix.GetLength(0) - 1, j] > 0)
                    {
                        levelOver = false;
                        return false;
                    }
                }
            }

            return levelOver;
        }

        public void ManageDangerZone()
        {
            if (GameData.SingleInstance.GameChallengeMode)  //只在挖宝模式下判断
            {
                // Collects each distinct block id in the top row. A block spanning several cells
                // is listed once.
                List<int> tmptiletDropList = new List<int>();
                for (int j = 0; j < GameData.SingleInstance.boardMatrix.GetLength(1); j++)
                {
                    var bn = GameData.SingleInstance.boardMatrix[GameData.SingleInstance.boardMatrix.GetLength(0) - 1, j];
                    if (bn != 0 && (!tmptiletDropList.Contains(bn)))
                        tmptiletDropList.Add(bn);
                }

                if (tmptiletDropList.Count > 0)
                {
                    Debug.Log("Found " + tmptiletDropList.Count + " blocks to clear on the top");
                    for (int j = 0; j < GameData.SingleInstance.boardMatrix.GetLength(1); j++)
                    {
                        // The whole top row is zeroed before the found blocks' feature entries and
                        // scene objects are removed by their id string.
                        GameData.SingleInstance.boardMatrix[GameData.SingleInstance.boardMatrix.GetLength(0) - 1, j] = 0;
                    }

                    foreach (int o in tmptiletDropList)
                    {
                        //已经找到的图标删除掉
                        GameData.SingleInstance.CurrentLevelBrickFeatureList.Remove(o.ToString());
                        var tmpObj = GameObject.Find(o.ToString());
                        // GameObject.Find returns null when no object has that name, so the
                        // destroy is skipped.
                        if (tmpObj != null) GameObject.Destroy(tmpObj);
                    }
                }
            }
            else
            {
                // Alarms are updated only when the highest occupied row changes. Example: a change
                // from 5 to 8 rebuilds the danger list and refreshes the alarm; a change from 8 to
                // 6 empties the list, refreshes the alarm and starts timed alarm 2.
                int previousTopBlock = SingleInstance.TopBlock;
                SingleInstance.TopBlock = SingleInstance.GetTopBlock();
                if (previousTopBlock != SingleInstance.TopBlock)
                {
                    /*start alarms*/
                    if (SingleInstance.TopBlock >= 8)
                    {
                        SingleInstance.GetDangerZoneList();
                        GUIManager.SingleInstance.ManageBoardAlarm();
                    }
                    else
                    {
                        GameData.SingleInstance.DangerZoneList = new List<int>();// 重置
                        GUIManager.SingleInstance.ManageBoardAlarm();

                        // Only the exact values 4 and 6 start a timed alarm; 5 or 7 just clear the
                        // danger list.
                        if (SingleInstance.TopBlock == 4)
                        {
                            GUIManager.SingleInstance.EnableBoardAlarmTimed(1);
                        }
                        else if (SingleInstance.TopBlock == 6)
                        {
                            GUIManager.SingleInstance.EnableBoardAlarmTimed(2);
                        }
                    }
                }
            }
        }

        public void GetDangerZoneList()
        {
            GameData.SingleInstance.DangerZoneList = new List<int>();
            // Covers the top three rows, indices GetLength(0)-3 through GetLength(0)-1, and keeps
            // each nonzero id once.
            for (int i = GameData.SingleInstance.boardMatrix.GetLength(0) - 3; i < GameData.SingleInstance.boardMatrix.GetLength(0); i++)
            {
                for (int j = 0; j < GameData.SingleInstance.boardMatrix.GetLength(1); j++)
                {
                    if (GameData.SingleInstance.boardMatrix[i, j] != 0 &&
                        !GameData.SingleInstance.DangerZoneList.Contains(GameData.SingleInstance.boardMatrix[i, j]))
                    {
                        GameData.SingleInstance.DangerZoneList.Add(GameData.SingleInstance.boardMatrix[i, j]);
                    }
                }
            }
        }

        public int GetTopBlock()
        {
            int result = 0;
            // Returns the highest row index containing any block. Row 0 is never scanned, so an
            // empty board and a board with blocks only in row 0 both yield 0.
            for (int i = GameData.SingleInstance.boardMatrix.GetLength(0) - 1; i > 0; i--)
            {
                for (int j = 0; j < GameData.SingleInstance.boardMatrix.GetLength(1); j++)
                {
                    if (GameData.SingleInstance.boardMatrix[i, j] != 0)
                    {
                        return i;
                    }
                }
            }

            return result;
        }

        public Boolean CanReviveInThisGame()
        {
            // True while 0 or 1 revivals have been used in this game.
            bool rlt = false;
            // 一局只有2次
            if (GameData.SingleInstance.RevivalsUsedInThisGame < 2)
            {
                rlt = true;
            }
            return rlt;
        }


    }

}
