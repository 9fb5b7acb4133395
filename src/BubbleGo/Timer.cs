/*
 * Keeps a lazily created Timer object that survives scene loads, counts unscaled time and runs
 * delayed actions on coroutines. The counter leaves out the time the app spends paused. DelayToDo
 * starts work either on that object or on a caller's MonoBehaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BubbleGo.MiniJSON;
using UnityEngine;

namespace BubbleGo {
    public class Timer : MonoBehaviour {
        static Timer _Timer;
        static Timer Instance {
            get {
                // AddComponent runs Awake at once, which sets _Timer before it is returned.
                if (!_Timer)
                {
                    new GameObject("Timer").AddComponent<Timer>();
                }
                return _Timer;
            }

        }
        float time;
        float pausePoint;
        void Awake(){
            _Timer = this;
            DontDestroyOnLoad(_Timer);
        }

        private void Update()
        {
            time += Time.unscaledDeltaTime;
        }
        /// <summary>
        /// On resume, the gap since the recorded pause point is taken off time; for example,
        /// pausing at 100 s and resuming at 130 s subtracts 30.
        /// </summary>
        IEnumerator OnApplicationPause(bool pause) {
            if (pause) {
                yield return new WaitForEndOfFrame();
                pausePoint = Time.unscaledTime;
            } else {
                yield return new WaitForEndOfFrame();
                time -= Time.unscaledTime - pausePoint;
            }
        }

        public static float TimePoint {
            get {
                return Instance.time;
            }
        }

        static IEnumerator delayToDo(Action todo, float t) {
            if (t > 0)
                yield return new WaitForSeconds(t);
            if (todo != null)
                todo();
        }

        public static Coroutine DelayToDo(Action todo, float t = 0) {
            return Instance.StartCoroutine(delayToDo(todo, t));
        }

        /// <summary>
        /// The coroutine lives on mb and stops if mb is destroyed or deactivated; a null mb falls
        /// back to the Timer object.
        /// </summary>
        public static Coroutine DelayToDo(MonoBehaviour mb, Action todo, float t = 0) {
            if (mb != null)
            {
                return mb.StartCoroutine(delayToDo(todo, t));
            }
            else
            {
                return DelayToDo(todo,t);
            }
        }
    }
}
