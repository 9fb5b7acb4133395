/*
 * Sends one collector prefab from the clean-color booster button to each brick in
 * TargetBrickGameObjectList, turns on each collector's magic effect, then replaces every target
 * with a poof effect, removes its id from the board matrix and destroys the collectors.
 * ExecuteAnimation consumes the booster and pauses the timed-mode timer only when there is at
 * least one target; otherwise it just unregisters the animation again. One
 * WaitForEffectInstantiate coroutine runs per collector, and a single Wait finishes the batch at
 * floatingTime + waitOnBlockTime + animationTime (2 + 0.5 + 1.5 = 4 s by default), releases
 * AnimTimingManager and resumes the timer.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Turkey
{
    public class AnimCleanColors : AnimBoosterBase, IAnim
    {
        /// <summary>
        /// Filled by the caller; every name must parse as an int because it is the brick's id.
        /// </summary>
        public List<GameObject> TargetBrickGameObjectList;
        public int indexDominantColor;
        /// <summary>
        /// Timings in seconds: every collector arrives by floatingTime, its effect turns on
        /// waitOnBlockTime later, and cleanup follows animationTime after that.
        /// </summary>
        public float floatingTime = 2.0f;
        public float waitOnBlockTime = .5f;
        public float animationTime = 1.5f;


        public void ExecuteAnimation()
        {
            // Registered before the target check, which is why the empty branch must remove it
            // again.
            AnimTimingManager.SingleInstance.AddBoosterAnimation(AnimTypeEnum.BoosterCleanColor);
            GameObject btnCleanColor = GameObject.Find("btnBoosterCleanColor");

            Vector3 sourcePos = new Vector3(btnCleanColor.transform.position.x, btnCleanColor.transform.position.y,
                -5);

            // With no targets, no booster is consumed and the timer is left running.
            if (TargetBrickGameObjectList.Count > 0)
            {
                BoosterManager.SingleInstance.UseBooster(BoosterName.CleanColor);
                SingletonManager.Instance.GameEngineTimeBased.PauseTimer();

                List<int> cleanedObjectIdList = new List<int>();
                List<GameObject> instantiatedGameObjectList = new List<GameObject>();

                int index = 0;
                foreach (GameObject t in TargetBrickGameObjectList)
                {
                    // Ids are collected here for the matrix cleanup in Wait; a name that is not an
                    // integer throws at this parse.
                    cleanedObjectIdList.Add(int.Parse(t.name));
                    Transform instantiatedBoosterPrefab = Instantiate(
                        SingletonManager.Instance.SkinManager.GetCurrentSkin()
                            .GetBoosterPrefab(BoosterName.CleanColor),
                        sourcePos, Quaternion.identity);
                    // The index suffix gives each collector a distinct name within the batch.
                    instantiatedBoosterPrefab.name = "instantiatedBoosterPrefab" + index++;

                    Vector3 pos = t.transform.position;
                    // Aims at the horizontal middle of the brick's collider shifted one unit left,
                    // e.g. brick x 3 with collider width 4 gives 4 / 2 + 3 - 1 = 4; y is lifted
                    // 0.5 and z set to -2.5.
                    float x = t.GetComponent<BoxCollider>().size.x / 2 + pos.x - 1;
                    Vector3 destinationPos = new Vector3(x, pos.y + 0.5f, -2.5f);

                    // Because the move time is floatingTime minus this delay, every collector
                    // still lands at exactly floatingTime, e.g. delay 0.3 gives a 1.7 s move.
                    float delayTime = Random.Range(0, floatingTime * 0.5f); // start each blocks with different timing
                    iTween.MoveTo(instantiatedBoosterPrefab.gameObject, iTween.Hash(
                        "position", destinationPos,
                        "time", floatingTime - delayTime,
                        "delay", delayTime,
                        "easetype", iTween.EaseType.easeOutSine
                    ));

                    // Fires at 2.5 s, after every collector has landed, since no flight ends later
                    // than floatingTime.
                    SingletonManager.Instance.BoosterEvent.StartCoroutine(
                        WaitForEffectInstantiate(floatingTime + waitOnBlockTime, instantiatedBoosterPrefab.gameObject));
                    instantiatedGameObjectList.Add(instantiatedBoosterPrefab.gameObject);
                }

                SingletonManager.Instance.SoundTrigger.PlayColloectorEffect();

                // One cleanup coroutine for the whole batch, receiving the collected ids and
                // collector list.
                SingletonManager.Instance.BoosterEvent.StartCoroutine(
                    Wait(floatingTime + waitOnBlockTime + animationTime, cleanedObjectIdList,
                        instantiatedGameObjectList, TargetBrickGameObjectList));
            }
            else
            {
                AnimTimingManager.SingleInstance.RemoveBoosterAnimation(AnimTypeEnum.BoosterCleanColor);
            }
        }

        /// <summary>
        /// The prefab must carry a CollectorPrefab component; its MagicEffect child is activated
        /// here.
        /// </summary>
        public IEnumerator WaitForEffectInstantiate(float seconds, GameObject go)
        {
            yield return new WaitForSeconds(seconds);
            go.GetComponent<CollectorPrefab>().MagicEffect.SetActive(true);
        }

        /// <summary>
        /// The poof goes at the brick's position plus half its collider width to the right and 0.1
        /// toward -z.
        /// </summary>
        public IEnumerator Wait(float seconds, List<int> cleanedObjectIdList,
            List<GameObject> instantiatedBoosterPrefab, List<GameObject> targetBlocks)
        {
            Debug.Log("Clean Color Wait started");
            yield return new WaitForSeconds(seconds);
            Debug.Log("Clean Color Wait ended");
            foreach (GameObject targetBlock in TargetBrickGameObjectList)
            {
                Instantiate(SingletonManager.Instance.BoosterEvent.CleanColorsPoofEffect,
                    targetBlock.transform.position + targetBlock.GetComponent<BoxCollider>().size.x / 2 * Vector3.right + (Vector3.back * .1f),
                    Quaternion.identity);
                // DestroyImmediate removes each brick at once rather than at the end of the frame.
                DestroyImmediate(targetBlock);
            }

            // Only cells whose id is in the cleaned list are zeroed; all other bricks keep their
            // cells.
            for (int r = 0; r < GameData.SingleInstance.boardMatrix.GetLength(0); r++)
            {
                for (int c = 0; c < GameData.SingleInstance.boardMatrix.GetLength(1); c++)
                {
                    if (cleanedObjectIdList.Contains(GameData.SingleInstance.boardMatrix[r, c]))
                    {
                        GameData.SingleInstance.boardMatrix[r, c] = 0;
                    }
                }
            }

            foreach (GameObject gameOb in instantiatedBoosterPrefab)
            {
                DestroyImmediate(gameOb);
            }


            // The timing entry is released before the timer resumes, both only after all objects
            // are gone.
            AnimTimingManager.SingleInstance.RemoveBoosterAnimation(AnimTypeEnum.BoosterCleanColor);

            SingletonManager.Instance.GameEngineTimeBased.ResumeTimer();
        }
    }
}
