using UnityEngine;

namespace BubbleGo
{
    /// <summary>
    /// The level's star bar: the three stars (StarEF) wait on their slots and fly to their targets
    /// as the score earns them; achievenum counts the stars earned in this run.
    /// </summary>
    public class Mtest : EXMonoBehaviour
    {
        public static Mtest Instance;

        public StarEF[] Star;

        public Transform[] Target;

        public float RotateSpeed = 180f;

        public int achievenum;

        public int AchieveNum
        {
            get { return achievenum; }
            set { achievenum = value; }
        }

        public override void EXAwake()
        {
            base.EXAwake();
            Instance = this;
        }

        public void MoveStar(int i)
        {
            Star[i].MoveStar(Target[i]);
        }

        /// <summary>
        /// The level is won: each earned star pops, one after another.
        /// </summary>
        public void SetSuccess()
        {
            for (int i = 0; i < achievenum && i < Star.Length; i++)
            {
                if (Star[i] != null) Star[i].End(0.2f * i);
            }
        }

        /// <summary>
        /// A star's closing spiral is done: it spins on its place.
        /// </summary>
        public void SetSuccess1()
        {
            foreach (var star in Star)
            {
                if (star != null && star.State == StarEF.state._state3) star.State = StarEF.state._state4;
            }
        }
    }
}
