/*
 * Runs one queued animation step on the target object: when EffectCommand is set it first spawns a
 * particle effect chosen by animType.effectTypeEnum, then it starts one iTween call chosen by
 * itweenCommand. Every iTween call receives ITweenHash unchanged. The caller must fill all fields
 * before calling ExecuteAnimation, because the method reads them without checks. The punch
 * commands reparent the target under a new wrapper object and animate the wrapper instead of the
 * target.
 */
using System.Collections;
using UnityEngine;

namespace Turkey
{
    public class Anim : IAnim
    {
        public GameObject Go;
        /// <summary>
        /// Passed as-is to whichever iTween method itweenCommand selects.
        /// </summary>
        public Hashtable ITweenHash;
        /// <summary>
        /// Only read when EffectCommand is true, and only for its effectTypeEnum.
        /// </summary>
        public AnimType animType;
        public ItweenCommand itweenCommand;
        public bool EffectCommand;
        /// <summary>
        /// Used as the spawn point by the RowDestroy and RowHighlight effects; the electric effect
        /// computes its own start point.
        /// </summary>
        public Vector3 EffectPosition;
        /// <summary>
        /// Becomes the effect's x scale, and also sets its particle count or emission rate.
        /// </summary>
        public float EffectWidth;

        public void ExecuteAnimation()
        {
            if (EffectCommand)//调用特效的标志
            {
                EffectTypeEnum effectTypeEnum = animType.effectTypeEnum;

                if (effectTypeEnum == EffectTypeEnum.RowDestroy)
                {
                    // The RowDestroy prefab comes from the current skin, so each skin can supply
                    // its own effect.
                    Transform effectObj = GameObject.Instantiate(SingletonManager.Instance.SkinManager.GetCurrentSkin().GetRowDestroyEffect(), EffectPosition, Quaternion.identity);
                    Vector3 scale = Vector3.one;
                    scale.x = EffectWidth;
                    var shape = effectObj.GetComponent<ParticleSystem>().emission;
                    // One burst at time 0 with half the width as its particle count, truncated to
                    // short: a width of 7 emits 3 particles, and a width below 2 emits none.
                    shape.SetBursts(new[] { new ParticleSystem.Burst(0.0f, (short)(EffectWidth / 2.0f)) });
                    effectObj.transform.localScale = scale;

                }
                else if (effectTypeEnum == EffectTypeEnum.CFXM_ElectricGroundBlowing)
                {
                    // Starts at the right edge of the target's box collider: a collider size.x of
                    // 4 puts the start 2 units to the right. size.x is in collider-local units, so
                    // the target's scale is not applied.
                    Vector3 startpos = Go.transform.position + (Go.GetComponent<BoxCollider>().size.x / 2.0f) * Vector3.right;
                    // Depth is fixed at -0.5, whatever the target's z is.
                    startpos.z = -0.5f;
                    Transform effectObj = GameObject.Instantiate(SingletonManager.Instance.Main.Effect_ElectricGroundBlowing, startpos, Quaternion.identity);
                    Vector3 scale = Vector3.one;
                    scale.x = EffectWidth;
                    effectObj.transform.localScale = scale;
                    var shape1 = effectObj.GetComponent<ParticleSystem>().emission;
                    // Emission rate grows with width: a width of 5 gives 200 particles per second.
                    shape1.rateOverTime = new ParticleSystem.MinMaxCurve((EffectWidth * 40.0f));

                    SingletonManager.Instance.SoundTrigger.PlayBlowingBurn();
                }
                else if (effectTypeEnum == EffectTypeEnum.RowHighlight)
                {
                    // The highlight is spawned at EffectPosition and is not stretched, unlike the
                    // other two effects.
                    Transform effectObj = GameObject.Instantiate(SingletonManager.Instance.SkinManager.GetCurrentSkin().GetRowHighlightEffect(), EffectPosition, Quaternion.identity).transform;
                    Vector3 scale = Vector3.one;
                }
            }

            // The tween runs whether or not an effect was spawned above; ValueTo and any unlisted
            // command start no tween.
            switch (itweenCommand)
            {

                case ItweenCommand.MoveBy:
                    iTween.MoveBy(Go, ITweenHash);
                    break;
                case ItweenCommand.FadeTo:
                    iTween.FadeTo(Go, ITweenHash);
                    break;
                case ItweenCommand.ColorTo:
                    iTween.ColorTo(Go, ITweenHash);
                    break;
                case ItweenCommand.ShakePosition:
                    iTween.ShakePosition(Go, ITweenHash);
                    break;
                case ItweenCommand.ScaleTo:
                    iTween.ScaleTo(Go, ITweenHash);
                    break;
                case ItweenCommand.ScaleBy:
                    iTween.ScaleBy(Go, ITweenHash);
                    break;
                case ItweenCommand.ShakeRotation:
                    iTween.ShakeRotation(Go, ITweenHash);
                    break;

                case ItweenCommand.PunchPosition:
                    {
                        // The wrapper is created at the scene root, so the target's local position
                        // and scale become the wrapper's world values.
                        var idleWrapper = new GameObject();
                        idleWrapper.name = Go.name + "_idleWrapper";

                        idleWrapper.transform.localPosition = Go.transform.localPosition;
                        idleWrapper.transform.localScale = Go.transform.localScale;
                        idleWrapper.AddComponent<AnimTimingManagerProxy>();

                        // SetParent keeps the target's world pose by default. The punch then moves
                        // the wrapper and the target follows. Nothing in this method removes the
                        // wrapper or restores the old parent.
                        Go.transform.SetParent(idleWrapper.transform);

                        iTween.PunchPosition(idleWrapper, ITweenHash);
                    }
                    break;
                case ItweenCommand.PunchRotation:
                    {
                        var idleWrapper = new GameObject();
                        idleWrapper.name = Go.name + "_idleWrapper";

                        idleWrapper.transform.localPosition = Go.transform.localPosition;
                        idleWrapper.transform.localScale = Go.transform.localScale;
                        idleWrapper.AddComponent<AnimTimingManagerProxy>();

                        Go.transform.SetParent(idleWrapper.transform);

                        iTween.PunchRotation(idleWrapper, ITweenHash);
                    }
                    break;
                case ItweenCommand.PunchScale:
                    {
                        // Same wrapper setup as the other punch cases, but with a different name
                        // suffix.
                        var winkWrapper = new GameObject();
                        winkWrapper.name = Go.name + "_winkWrapper";

                        winkWrapper.transform.localPosition = Go.transform.localPosition;
                        winkWrapper.transform.localScale = Go.transform.localScale;

                        winkWrapper.AddComponent<AnimTimingManagerProxy>();

                        Go.transform.SetParent(winkWrapper.transform);

                        iTween.PunchScale(winkWrapper, ITweenHash);
                    }
                    break;
                case ItweenCommand.ValueTo:
                    break;
            }
        }
    }
}
