/*
 * Drives a star effect through a state machine run from EXUpdate. MoveStar sends the star homing
 * onto a target, where it then spins. In _state3 it either drags its target toward target2 or
 * spirals the target outward until Mtest.SetSuccess1 is called. MoveStar2 moves the target along a
 * path toward the point set by targetradian and targetradius, and End plays a delayed burst that
 * ends in slow spinning.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BubbleGo
{
    public class StarEF : EXMonoBehaviour
    {
        public enum state
        {
            _state0,
            _state1,
            _state2,
            _state3,
            _state4,
            _state5
        }

        public state State;

        public ParticleSystem Ps;

        public Transform target;

        public Transform target2;

        /// <summary>
        /// Static, so all stars share it; the distances below are multiples of it.
        /// </summary>
        public static float Scale = 24f;

        private Vector3 targetdirection;

        private Vector2 direction;

        private float distance;

        public Vector3 targetPos;

        public float radius;

        public float radian;

        public float targetradius;

        public float targetradian;

        public Text starNumText;

        public override void EXUpdate()
        {
            base.EXUpdate();
            if (State == state._state2 || State == state._state4)
            {
                base.transform.Rotate(new Vector3(0f, 0f, Mtest.Instance.RotateSpeed * Time.deltaTime));
                return;
            }
            if (State == state._state1)
            {
                distance = MyFunction.Distance(target.position, base.transform.position);
                // Heading eases toward the target at rate 2 per second and speed is 1.7 times the
                // remaining distance, so the star curves in and slows as it closes.
                if (distance > 0.2f)
                {
                    targetdirection = target.position - base.transform.position;
                    targetdirection.z = 0f;
                    targetdirection = targetdirection.normalized;
                    direction.x += (targetdirection.x - direction.x) * Time.deltaTime * 2f;
                    direction.y += (targetdirection.y - direction.y) * Time.deltaTime * 2f;
                    base.transform.Translate(direction.normalized * Time.deltaTime * distance * 1.7f);
                }
                else
                {
                    // Within 0.2 units the star attaches to the target and tweens to its centre
                    // over one second.
                    base.transform.SetParent(target);
                    base.transform.DOLocalMove(Vector3.zero, 1f);
                    State = state._state2;
                }
                // Spin grows with distance but never drops below the base speed.
                base.transform.Rotate(new Vector3(0f, 0f, Mtest.Instance.RotateSpeed * Time.deltaTime * Mathf.Max(1f, distance)));
                return;
            }
            if (State == state._state3)
            {
                if (target2 != null)
                {
                    // Reparents only once; after that the target itself moves toward target2, with
                    // a sharper heading rate of 15 and a speed of 8 times the gap.
                    if (base.transform.parent != target)
                    {
                        base.transform.SetParent(target);
                        base.transform.DOLocalMove(Vector3.zero, 1f);
                    }
                    distance = MyFunction.Distance(target2.position, target.position);
                    targetdirection = target2.position - target.position;
                    targetdirection.z = 0f;
                    targetdirection = targetdirection.normalized;
                    direction.x += (targetdirection.x - direction.x) * Time.deltaTime * 15f;
                    direction.y += (targetdirection.y - direction.y) * Time.deltaTime * 15f;
                    target.Translate(direction.normalized * Time.deltaTime * distance * 8f);
                    return;
                }
                // The spiral runs until the radius reaches 6*Scale (144 at the default 24) and the
                // angle has wrapped below 15 degrees. Radius grows by (6*Scale - radius/2) per
                // second, and the angular speed 15 - radius/Scale falls to 9 rad/s at that radius.
                if (radius < 6f * Scale || (int)(radian * 57.29578f) >= 15)
                {
                    targetPos = new Vector3(Mathf.Cos(radian), Mathf.Sin(radian), 0f) * radius;
                    target.localPosition = targetPos;
                    radian = Mathf.Repeat(radian + Time.deltaTime * (15f - radius / Scale), (float)Math.PI * 2f);
                    radius += Time.deltaTime * (6f * Scale - radius / 2f);
                    return;
                }
                Mtest.Instance.SetSuccess1();
            }
            else if (State == state._state5)
            {
                base.transform.Rotate(new Vector3(0f, 0f, Mtest.Instance.RotateSpeed / 2f * Time.deltaTime));
            }
        }

        public void MoveStar(Transform t)
        {
            Mtest.Instance.AchieveNum++;
            Ps.Play();
            target = t;
            // Random start heading with y in [-1,0], so the star first swings downward or
            // sideways.
            direction = new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 0f));
            State = state._state1;
        }

        public void MoveStar2(float v)
        {
            // v is absolute progress from the stored radian and radius, which are not updated
            // here; the angle ends a full turn plus pi/60 past targetradian, and the radius ends
            // 1.5*Scale inside targetradius.
            float f = Mathf.Lerp(radian, targetradian + (float)Math.PI * 2f, v) + (float)Math.PI / 60f;
            float num = Mathf.Lerp(radius, targetradius - 1.5f * Scale, v);
            targetPos = new Vector3(Mathf.Cos(f), Mathf.Sin(f), 0f) * num;
            target.localPosition = targetPos;
            // Only an exact 1 triggers the final OutBack tween onto the target point.
            if (v == 1f)
            {
                targetPos = new Vector3(Mathf.Cos(targetradian), Mathf.Sin(targetradian), 0f) * targetradius;
                target.transform.DOLocalMove(targetPos, 2f).SetEase(Ease.OutBack);
            }
        }

        public void End(float _delay)
        {
            StartCoroutine(MyFunction.DelayDo(delegate
            {
                Ps.transform.localScale = Vector3.one * 2f;
                Ps.GetComponentInChildren<Transform>().localScale = Vector3.one * 2f;
                Ps.Play();
                base.transform.DOScale(Vector3.one * 1f, 0.3f).SetEase(Ease.OutBack).OnComplete(delegate
                {
                    State = state._state5;
                });
            }, _delay));
        }

        public void SetNum(int num)
        {
            // Negative numbers blank the label.
            if (num < 0)
            {
                starNumText.text = "";
            }
            else
            {
                starNumText.text = num + "";
            }
        }
    }
}
