/*
 * Builds and tracks the tower of boards and holds the game's static events. GameInit, run on every
 * enable and by GameScene.Restart, resets the flags, score and floor counter, empties BoardList
 * and spawns five boards. Each board cleared later calls CreatBoard again, so the list stays at
 * five, with index 0 being the board the ball is on. GameOver saves the score as the record when
 * it is higher.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SpinJump
{
    public class GameCtrl : MonoBehaviour
    {


        public static GameCtrl instance;


        public Board[] PrefBoard;
        public Transform Cylinder;
        public Material NormalBoardM;

        public static Board CurrentBoard
        {
            get
            {
                // The oldest board still in the list; throws if the list is empty.
                return BoardList[0];
            }
        }
        public ParticleSystem BGEF;

        /// <summary>
        /// Whether a revive is still allowed in this run; set back to true in GameInit.
        /// </summary>
        public static bool Bo_revive = true; 
        public static int FloorCount;
        public static List<Board> BoardList = new List<Board>();

        /// <summary>
        /// Plain static delegates that other classes invoke directly, so invoking one with no
        /// subscribers throws NullReferenceException.
        /// </summary>
        public static System.Action GameStartEvent;
        public static System.Action GameOverEvent;
        public static System.Action GameRestartEvent;
        public static System.Action GameReviveEvent;

        void Awake()
        {
            instance = this;
        }
        void OnEnable()
        {
            GameInit();
            GameOverEvent += GameOver;

        }
        void OnDisable()
        {
            GameOverEvent -= GameOver;
        }
        public void GameInit()
        {
            BGEF.Stop();
            BGEF.Play();

            Bo_revive = true;
            Sphere.Bo_alive = true;
            DateSetting.SetEulerAnglesY(Cylinder, 0);
            GameManager.Score = 0;
            FloorCount = 0;
            // Old Board objects are not destroyed here; in Restart they destroy themselves through
            // GameRestartEvent before this runs.
            BoardList.Clear();
            for (int i = 0; i < 5; i++)
            {
                CreatBoard();
            }
        }

        void GameOver()
        {
            if (GameManager.ScoreRecord < GameManager.Score)
            {
                GameManager.ScoreRecord = GameManager.Score;
            }
        }

        //生成板子
        int RandomBoardID
        {
            get
            {
                // The range of prefab indices moves upward as the score grows, e.g. score 45 picks
                // 4 to 11. Integer Random.Range excludes its upper bound, so PrefBoard needs at
                // least 16 entries.
                if(GameManager.Score < 20)
                {
                    return UnityEngine.Random.Range(0,8);
                }
                else if (GameManager.Score < 40)
                {
                    return UnityEngine.Random.Range(0,12);
                }
                else if (GameManager.Score < 60)
                {
                    return UnityEngine.Random.Range(4, 12);
                }
                else if (GameManager.Score < 80)
                {
                    return UnityEngine.Random.Range(4, 16);
                }
                else
                {
                    return UnityEngine.Random.Range(8, 16);
                }
            }
        }

        public void CreatBoard()
        {
            FloorCount++;
            // Floors are spaced 4 units apart going down: floor 1 sits at y 1.5 and floor 2 at
            // -2.5. The first floor always uses PrefBoard[0].
            Board board = Instantiate(PrefBoard[FloorCount == 1?0: RandomBoardID], new Vector3(0, 5.5f - FloorCount * 4, 0), Quaternion.identity);
            board.transform.SetParent(Cylinder);
            BoardList.Add(board);
        }






    }
}
