/*
 * Runs the shaman power on TargetBrickGameObject: plays its sound, pauses the timer only in Timed
 * mode, shows the shaman effect and restarts the MagicAnim1 clip on the "shamanOnGame" object when
 * that object exists. It attaches an effect instance to the brick, pulls the brick to z -5 and
 * then lifts it to y 15. The ShamanDestroy entry is registered with AnimTimingManager at the
 * start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Turkey
{
    public class AnimShamanMagic : AnimBoosterBase, IAnim
    {
        /// <summary>
        /// time1 is the delay before the lift and time2 its duration, so the brick reaches y 15 at
        /// 0.5 + 3.5 = 4 s.
        /// </summary>
        private float time1 = .5f;
        private float time2 = 3.5f;

        public void ExecuteAnimation()
        {
            AnimTimingManager.SingleInstance.AddBoosterAnimation(AnimTypeEnum.ShamanDestroy);
            SingletonManager.Instance.SoundTrigger.PlayShamanPower();
            if (GameData.SingleInstance.GameMode == GameModeEnum.Timed)
            {
	            SingletonManager.Instance.GameEngineTimeBased.PauseTimer();
            }
          
            Debug.Log("AnimShaman Executing");
            SingletonManager.Instance.ShamanRanking.phShamanEffect.SetActive(true);
            GameObject ShamanOnGame = GameObject.Find("shamanOnGame");
            if (ShamanOnGame != null)
            {
                // Stopping first makes MagicAnim1 start from its beginning even if a clip is
                // already playing.
                ShamanOnGame.GetComponent<Animation>().Stop();
                ShamanOnGame.GetComponent<Animation>().Play("MagicAnim1");
            }


            // Spawned at the origin, then parented and placed at local (0, 0, -1), so it sits on
            // the brick slightly toward -z and moves with it.
            GameObject spwanEffect = GameObject.Instantiate(SingletonManager.Instance.Main.phShamanEffectOnBlock,
                Vector3.zero, Quaternion.identity);
            spwanEffect.transform.SetParent(TargetBrickGameObject.transform);
            spwanEffect.transform.localPosition = new Vector3(0, 0, -1);

            //first make it on front
            TargetBrickGameObject.transform.localPosition = new Vector3(
                TargetBrickGameObject.transform.localPosition.x,
                TargetBrickGameObject.transform.localPosition.y, -5);
            TargetBrickGameObject.GetComponent<WinkAnimation>().worksForMe = false;

            // Only y is tweened; x and the z of -5 set above are kept.
            iTween.MoveTo(TargetBrickGameObject, iTween.Hash(
                "y", 15f,
                "time", time2,
                "delay", time1,
                "easetype", iTween.EaseType.easeInCirc
            ));

            SingletonManager.Instance.Main.StartCoroutine(Wait(time1 + time2));
        }

        public IEnumerator Wait(float seconds)
        {
            yield return new WaitForSeconds(seconds);
        }

        public IEnumerator WaitForMusic(float seconds)
        {
            yield return new WaitForSeconds(seconds);
        }
    }
}
