/*
 * Lazily created, lock-guarded singleton holding a FIFO queue of IAnim animations. ProcessAnimList
 * does nothing while AnimTimingManager reports an animation in progress; otherwise it drains the
 * whole queue in one call, starting each animation in order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Turkey
{
    public class AnimManager
    {
        private static AnimManager _singleInstance = null;
        private static readonly object padlock = new object();

        public static AnimManager SingleInstance
        {
            get
            {
                lock (padlock)
                {
                    if (_singleInstance == null)
                    {
                        _singleInstance = new AnimManager();
                    }

                    return _singleInstance;
                }
            }
        }

        public Queue<IAnim> AnimQueue;

        private AnimManager()
        {
            AnimQueue = new Queue<IAnim>();
        }

        public void ProcessAnimList()
        {
            // Checked once before draining, so entries registered by animations started in this
            // loop do not stop later ones in the same queue from starting.
            if (AnimTimingManager.SingleInstance.AnimationInProgress()) return;
            while (AnimQueue.Count > 0)
            {
                var anim = AnimQueue.Dequeue();
                anim.ExecuteAnimation();
            }
        }
    }
}
