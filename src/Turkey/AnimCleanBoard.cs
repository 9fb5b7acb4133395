/*
 * Plays the clean-board booster: a booster prefab flies along a fixed path from the booster
 * button, each brick found by its id name shakes near the end of that flight, and afterwards the
 * whole board matrix is zeroed. ExecuteAnimation registers the animation with AnimTimingManager,
 * starts the tweens and hands two delayed coroutines to the BoosterEvent object. Wait2 mirrors the
 * prefab partway through the flight, and Wait clears the matrix, unregisters the animation and
 * destroys the prefab. The shared state is GameData.SingleInstance.boardMatrix, where zero marks
 * an empty cell and any other value is a brick id that also names that brick's GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Turkey
{
    public class AnimCleanBoard : AnimBoosterBase, IAnim
    {
        /// <summary>
        /// Total flight time in seconds; every other timing derives from it: shake delay 6 - 1.5 =
        /// 4.5 s, mirror at 6 * 0.6 = 3.6 s, cleanup at 6 + 0.5 = 6.5 s.
        /// </summary>
        private float duckAnimationTime = 6;

        public void ExecuteAnimation()
        {
            // Registered first so AnimManager.ProcessAnimList holds back queued animations until
            // Wait removes the entry.
            AnimTimingManager.SingleInstance.AddBoosterAnimation(AnimTypeEnum.BoosterCleanBoard);
            GameObject boosterButton = GameObject.Find("btnBoosterCleanBoard");
            float xPos = boosterButton.transform.position.x;
            Vector3 tempPos = boosterButton.transform.position;
            // Keeps the button's x and y but forces z to -5, the same depth the other booster
            // animations use for their prefabs.
            Vector3 boosterButtonPos = new Vector3(xPos, tempPos.y, -5);

            // The path starts at the button and then visits four fixed world points; the MoveTo
            // below spreads it over duckAnimationTime with linear easing.
            Vector3[] duckPath = new[]
            {
                boosterButtonPos,
                new Vector3(7.5f, 3.0f, -5),
                new Vector3(-0.2f, 3.0f, -5),
                new Vector3(-0.2f, 6.0f, -5),
                new Vector3(7.5f, 6.0f, -5)
            };

            Transform instantiatedBoosterPrefab = Instantiate(
                SingletonManager.Instance.SkinManager.GetCurrentSkin().GetBoosterPrefab(BoosterName.CleanBoard),
                boosterButtonPos, Quaternion.identity);

            iTween.MoveTo(instantiatedBoosterPrefab.gameObject, iTween.Hash(
                "path", duckPath,
                "time", duckAnimationTime,
                "easeType", iTween.EaseType.linear
            ));

            var shakableIdList = new List<int>();
            for (int i = 0; i < GameData.SingleInstance.boardMatrix.GetLength(0); i++)
            {
                // Rebuilt for each row; the Contains check makes a brick that covers several cells
                // of one row count once, e.g. row [0, 7, 7, 0] yields just 7.
                var brickIdList = new List<int>();
                for (int j = 0; j < GameData.SingleInstance.boardMatrix.GetLength(1); j++)
                {
                    if (GameData.SingleInstance.boardMatrix[i, j] != 0
                        && !brickIdList.Contains(GameData.SingleInstance.boardMatrix[i, j]))
                    {
                        brickIdList.Add(GameData.SingleInstance.boardMatrix[i, j]);
                        if (!shakableIdList.Contains(i))
                        {
                            shakableIdList.Add(i);
                        }
                    }
                }

                foreach (int brickId in brickIdList)
                {
                    // Bricks are looked up by a GameObject name equal to their id; ids with no
                    // matching object are skipped.
                    GameObject targetBrick = GameObject.Find(brickId.ToString());
                    if (targetBrick != null)
                    {
                        // With a 4.5 s delay and 1 s duration the shake ends at 5.5 s, before Wait
                        // clears the matrix at 6.5 s; iTween then sends DestroyGameObjectByName,
                        // with the brick's name, to the shaken brick itself.
                        iTween.ShakePosition(targetBrick, iTween.Hash(
                            "x", 0.4f,
                            "easetype", "easeOutBounce",
                            "time", 1f,
                            "delay", duckAnimationTime - 1.5f,
                            "oncomplete", "DestroyGameObjectByName",
                            "oncompleteparams", targetBrick.name
                        ));
                    }
                }
            }

            // Both coroutines run on the BoosterEvent object and are timed from this same moment.
            SingletonManager.Instance.BoosterEvent.StartCoroutine(
                Wait2(duckAnimationTime * 0.6f, instantiatedBoosterPrefab.gameObject));
            SingletonManager.Instance.BoosterEvent.StartCoroutine(
                Wait(duckAnimationTime + 0.5f, instantiatedBoosterPrefab.gameObject));
        }

        /// <summary>
        /// Zeroes every cell, so the board is empty in data only; the brick objects themselves go
        /// through the shake callbacks. Releasing the timing entry afterwards lets the next queued
        /// animation start.
        /// </summary>
        public IEnumerator Wait(float seconds, GameObject instantiatedBoosterPrefab)
        {
            yield return new WaitForSeconds(seconds);
            for (int r = 0; r < GameData.SingleInstance.boardMatrix.GetLength(0); r++)
            {
                for (int c = 0; c < GameData.SingleInstance.boardMatrix.GetLength(1); c++)
                {
                    GameData.SingleInstance.boardMatrix[r, c] = 0;
                }
            }


            AnimTimingManager.SingleInstance.RemoveBoosterAnimation(AnimTypeEnum.BoosterCleanBoard);
            Destroy(instantiatedBoosterPrefab);
        }

        /// <summary>
        /// Setting x scale to -1 mirrors the prefab horizontally partway through its flight.
        /// </summary>
        public IEnumerator Wait2(float seconds, GameObject instantiatedBoosterPrefab)
        {
            yield return new WaitForSeconds(seconds);
            instantiatedBoosterPrefab.transform.localScale = new Vector3(-1, 1, 1);
        }
    }
}
