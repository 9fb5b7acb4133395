/*
 * Smash booster that splits bricks into smaller bricks of the same color while a smasher prefab
 * flies from the booster button over each target in turn. A brick's width is encoded in its id as
 * id % 4, with 0 meaning 4, and new ids are built as counter * 4 + width to keep that rule.
 * identifyTargetBlockIds picks the targets, getSmashedBlockPattern picks a random split whose
 * widths add up to the original, and ExecuteAnimation rewrites the board matrix and feature list
 * at once. The visible swap happens later in WaitAndExecuteReplace, timed to the smasher's
 * arrival, and Wait ends the sequence by destroying the prefab, unregistering and resuming the
 * timer.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Turkey
{
    public class AnimSmashBlocks : AnimBoosterBase, IAnim

    {
        /// <summary>
        /// Per target the smasher travels 0.8 s and stays 0.2 s; the first target only starts after
        /// timeInitial + timeStarEffect = 2 s.
        /// </summary>
        public float timeIntervalInterBrick = 0.8f;
        public float timeOnBrick = 0.2f;
        public float timeInitial = 1.5f;
        public float timeStarEffect = .5f;

        /// <summary>
        /// Lists of piece widths that each add up to the original width: five options for width 4,
        /// three for 3 and one for 2.
        /// </summary>
        public List<List<int>> smashed4Block;
        public List<List<int>> smashed3Block;
        public List<List<int>> smashed2Block;

        public AnimSmashBlocks()
        {
            List<List<int>> temp = new List<List<int>>();
            temp.Add(new List<int>() {1, 1, 2});
            temp.Add(new List<int>() {1, 2, 1});
            temp.Add(new List<int>() {2, 1, 1});
            temp.Add(new List<int>() {2, 2});
            temp.Add(new List<int>() { 1,1,1,1});
            smashed4Block = temp;

            List<List<int>> temp2 = new List<List<int> >();

            temp2.Add(new List<int>() {1, 2});
            temp2.Add(new List<int>() {2, 1});
            temp2.Add(new List<int>() { 1,1,1});
            smashed3Block = temp2;

            List<List<int>> temp3 = new List<List<int> >();

            temp3.Add(new List<int>() {1,1});
            smashed2Block  = temp3;
        }

        /// <summary>
        /// The int overload of Random.Range excludes its upper bound, so each listed pattern is
        /// equally likely; widths other than 2 to 4 give an empty list and therefore no replacement
        /// pieces. The returned list is the stored instance itself, so callers must not modify it.
        /// </summary>
        private List<int> getSmashedBlockPattern(int blockWidth)
        {
            List<int> result = new List<int>();

            switch (blockWidth)
            {
                case 4:
                    result = smashed4Block[UnityEngine.Random.Range(0, smashed4Block.Count)];
                    break;
                case 3:
                    result = smashed3Block[UnityEngine.Random.Range(0, smashed3Block.Count)];
                    break;
                case 2:
                    result = smashed2Block[UnityEngine.Random.Range(0, smashed2Block.Count)];
                    break;
                default:
                    break;
            }

            return result;
        }


        /// <summary>
        /// Scans row by row, adding each qualifying id once; e.g. id 23 has width 3 and id 24 has
        /// width 4 (24 % 4 = 0), while id 22 has width 2. The feature lookup expects an entry for
        /// every nonzero id on the board.
        /// </summary>
        private List<int> identifyTargetBlockIds()
        {
            var brickIdList = new List<int>();

            // 1. smash the blocks which is larger than 2 and not on shipping
            for (int i = 0; i < GameData.SingleInstance.boardMatrix.GetLength(0); i++)
            {
                for (int j = 0; j < GameData.SingleInstance.boardMatrix.GetLength(1); j++)
                {
                    var blockId = GameData.SingleInstance.boardMatrix[i, j];
                    if (blockId != 0
                        && !brickIdList.Contains(GameData.SingleInstance.boardMatrix[i, j])
                        && (blockId % 4 == 3 || blockId % 4 == 0)
                        && GameData.SingleInstance.CurrentLevelBrickFeatureList[blockId.ToString()].BrickType ==
                        BrickTypeEnum.Normal)
                    {
                        brickIdList.Add(blockId);
                    }
                }
            }

            // The second pass runs only when the first found nothing, so width-2 bricks are
            // smashed only when no Normal brick of width 3 or 4 exists.
            if (brickIdList.Count == 0)
            {
                // 2. smash the blocks which is 2 and not on shipping
                for (int i = 0; i < GameData.SingleInstance.boardMatrix.GetLength(0); i++)
                {
                    for (int j = 0; j < GameData.SingleInstance.boardMatrix.GetLength(1); j++)
                    {
                        var blockId = GameData.SingleInstance.boardMatrix[i, j];
                        if (blockId != 0
                            && !brickIdList.Contains(GameData.SingleInstance.boardMatrix[i, j])
                            && (blockId % 4 == 2)
                            && GameData.SingleInstance.CurrentLevelBrickFeatureList[blockId.ToString()].BrickType ==
                            BrickTypeEnum.Normal)
                        {
                            brickIdList.Add(blockId);
                        }
                    }
                }
            }

            return brickIdList;
        }

        /// <summary>
        /// Joins the values with a trailing comma, e.g. [1, 2] becomes "1,2,".
        /// </summary>
        string DebugListInt(List<int> source)
        {
            string content = string.Empty;
            foreach (var i in source)
                content = content + i + ",";

            return content;
        }

        public void ExecuteAnimation()
        {
            // Registered before the target search, so the empty branch below must remove it again.
            AnimTimingManager.SingleInstance.AddBoosterAnimation(AnimTypeEnum.BoosterSmashBlocks);
            List<int> targetBlockId = identifyTargetBlockIds();
            GameObject boosterButton = GameObject.Find("btnBoosterSmashBlocks");
            Vector3 tempPos = boosterButton.transform.position;
            Vector3 sourcePos = tempPos;
            sourcePos.z = -5;

            if (targetBlockId.Count > 0)
            {
                BoosterManager.SingleInstance.UseBooster(BoosterName.CleanBoard);
				SingletonManager.Instance.GameEngineTimeBased.PauseTimer();

				Transform instantiatedBoosterPrefab = Instantiate(
                    SingletonManager.Instance.SkinManager.GetCurrentSkin().GetBoosterPrefab(BoosterName.CleanBoard),
                    sourcePos, Quaternion.identity);
				instantiatedBoosterPrefab.name = "instantiatedBoosterPrefab";
                // The Animator stays off during the first flight and is switched back on by
                // WaitForAnimationStart at 2 s.
                instantiatedBoosterPrefab.GetComponent<Animator>().enabled = false;
                instantiatedBoosterPrefab.GetComponent<SmasherPrefab>().Effect_Softstar.gameObject.SetActive(false);

                iTween.MoveTo(instantiatedBoosterPrefab.gameObject, iTween.Hash(
                    "position", new Vector3(6.2f, 4.2f, -5),
                    "time", timeInitial));

                instantiatedBoosterPrefab.GetComponent<SmasherPrefab>().Effect_Softstar.gameObject.SetActive(true);

                SingletonManager.Instance.SoundTrigger.PlaySmasherBooster();
                iTween.ScaleTo(instantiatedBoosterPrefab.gameObject, iTween.Hash(
                    "scale", new Vector3(0.6f, 0.6f, 1f),
                    "time", timeInitial,
                    "oncomplete", (System.Action<object>) ((object obj) =>
                    {
                    })
                ));

                // 1.5 + 0.5 = 2 s; every per-target tween and coroutine below is offset from this
                // start.
                var timeStartAfter = timeInitial + timeStarEffect;

                SingletonManager.Instance.BoosterEvent.StartCoroutine(
                    WaitForAnimationStart(timeStartAfter, instantiatedBoosterPrefab.gameObject));

                // Shrinking to 0.2 and the rotation reset both begin when the first target's
                // flight starts.
                iTween.ScaleTo(instantiatedBoosterPrefab.gameObject, iTween.Hash(
                    "scale", new Vector3(0.2f, 0.2f, 1f),
                    "time", timeIntervalInterBrick,
                    "delay", timeStartAfter));

                iTween.RotateTo(instantiatedBoosterPrefab.gameObject, iTween.Hash(
                    "rotation", new Vector3(0, 0f, 0f),
                    "time", timeInitial,
                    "delay", timeStartAfter));

                GameLogic.SingleInstance.printMatrix(string.Empty);
                for (int targetIdx = 0; targetIdx < targetBlockId.Count; targetIdx++)
                {
                    // Each target runs in its own try, so a failure is logged and the remaining
                    // targets still go ahead; matrix and feature changes made for that target
                    // before the failure stay in place.
                    try
                    {
                        int targetId = targetBlockId[targetIdx];

                        // E.g. id 27 gives width 3 and id 28 gives 0, which becomes 4.
                        int blockWidth = targetId % 4;
                        blockWidth = (blockWidth != 0) ? blockWidth : 4;
                        List<int> smashedBlockPattern = getSmashedBlockPattern(blockWidth);

                        BrickFeature targetBrickFeature =
                            GameData.SingleInstance.CurrentLevelBrickFeatureList[targetId.ToString()];

                        string originalBrickId = targetId.ToString();
                        // If no object has this name, the transform access just below throws and
                        // the catch skips this target before any data is changed.
                        GameObject originalBrick = GameObject.Find(originalBrickId);

                        // Get row index of the original brick
                        int rowIndex = -1;
                        // rowIndex ends as the last row in which the id appears.
                        for (int r = 0; r < GameData.SingleInstance.boardMatrix.GetLength(0); r++)
                        {
                            for (int c = 0; c < GameData.SingleInstance.boardMatrix.GetLength(1); c++)
                            {
                                if (targetId == GameData.SingleInstance.boardMatrix[r, c])
                                {
                                    rowIndex = r;
                                }
                            }
                        }

                        // This world x is also cast to a matrix column below, so a brick's x must
                        // equal its leftmost column; e.g. x 2 split [1, 2] fills column 2, then
                        // columns 3 and 4.
                        float startX = originalBrick.transform.position.x;


                        // block creation based on given formula
                        List<Transform> colorPrefabList = SingletonManager.Instance
                            .Main.gameEngine.brickList[targetBrickFeature.BrickColorId];
                        var replacingPrefabList = new List<Transform>();
                        var replacingPrefabListPos = new List<Vector3>();
                        var replacingPrefabListBrickIdList = new List<string>();
                        for (int i = 0; i < smashedBlockPattern.Count; i++)
                        {
                            var pattern = smashedBlockPattern[i];

                            // Prefabs of the brick's color are indexed by width minus one.
                            Transform replacingPrefab = colorPrefabList[pattern - 1];

                            // Takes the current counter and then advances it; e.g. counter 10 with
                            // width 2 gives id 42, whose % 4 gives back width 2.
                            int newBrickId = GameData.SingleInstance.brickIdCounter++;
                            newBrickId = newBrickId * 4 + pattern;
                            string newBlockIdString = newBrickId.ToString();
                            replacingPrefabListBrickIdList.Add(newBlockIdString);
                            replacingPrefabList.Add(replacingPrefab);
                            // Each piece is placed at the current startX before it advances, so
                            // pieces line up left to right.
                            replacingPrefabListPos.Add(new Vector3(startX, originalBrick.transform.localPosition.y,
                                originalBrick.transform.localPosition.z));

                            // update logic data
                            GameData.SingleInstance.CurrentLevelBrickFeatureList.Add(newBlockIdString,
                                new BrickFeature(targetBrickFeature.BrickColor,
                                    BrickTypeEnum.Normal,
                                    targetBrickFeature.BrickColorId));

                            // Writes the new id into columns startX through startX + pattern - 1
                            // of the brick's row.
                            for (int c = (int)startX; c < (startX + pattern); c++)
                            {
                                GameData.SingleInstance.boardMatrix[rowIndex, c] = int.Parse(newBlockIdString);
                            }

                            startX += pattern;
                        }

                        // Target k's flight starts at k * (0.8 + 0.2) + 2 s, e.g. 2 s for the
                        // first and 3 s for the second.
                        iTween.MoveTo(instantiatedBoosterPrefab.gameObject, iTween.Hash(
                            "position", new Vector3(
                                originalBrick.transform.localPosition.x + 1.5f +
                                originalBrick.GetComponent<BoxCollider>().size.x / 2,
                                originalBrick.transform.localPosition.y + .2f, -5),
                            "time", timeIntervalInterBrick,
                            "delay", targetIdx * (timeIntervalInterBrick + timeOnBrick) + timeStartAfter
                        ));
                        // Fires when that flight ends: 0.8 * (k + 1) + 0.2 * k + 2, e.g. 2.8 s for
                        // k = 0 and 3.8 s for k = 1.
                        SingletonManager.Instance.BoosterEvent.StartCoroutine(
                            WaitAndExecuteReplace(
                                timeIntervalInterBrick * (targetIdx + 1) + timeOnBrick * (targetIdx) + timeStartAfter,
                                replacingPrefabList, replacingPrefabListPos,
                                replacingPrefabListBrickIdList, originalBrick, instantiatedBoosterPrefab));
                    }
                    catch (System.Exception ex)
                    {
                        Debug.Log(ex.ToString());
                    }
                }

                // Ends at n * (0.8 + 0.2) + 2, e.g. 5 s for three targets, 0.2 s after the last
                // hit at 4.8 s.
                SingletonManager.Instance.BoosterEvent.StartCoroutine(Wait(
                    timeIntervalInterBrick * targetBlockId.Count + timeOnBrick * targetBlockId.Count +
                    timeStartAfter,
                    instantiatedBoosterPrefab.gameObject));
            }
            else
            {
                AnimTimingManager.SingleInstance.RemoveBoosterAnimation(AnimTypeEnum.BoosterSmashBlocks);
            }
        }

        public IEnumerator WaitAndExecuteReplace(float seconds, List<Transform> replacingPrefabList,
            List<Vector3> replacingPrefabPosition,
            List<string> brickIdList, GameObject gameObjectToDelete, Transform instantiatedBoosterPrefab)
        {
            yield return new WaitForSeconds(seconds);
            // Turning the hit effect off and on again restarts it on every hit.
            instantiatedBoosterPrefab.gameObject.GetComponent<SmasherPrefab>().Effect_Hit.SetActive(false);
            instantiatedBoosterPrefab.gameObject.GetComponent<SmasherPrefab>().Effect_Hit.SetActive(true); 
            SingletonManager.Instance.SoundTrigger.PlaySmasherBoosterHit();
            // The original brick is removed before its pieces appear at the same spot.
            Destroy(gameObjectToDelete);
            for (int i = 0; i < replacingPrefabList.Count; i++)
            {
                Transform tempPrefab =
                    Instantiate(replacingPrefabList[i], replacingPrefabPosition[i], Quaternion.identity);
                // Each piece is named with its new id so later lookups by GameObject name find it.
                tempPrefab.gameObject.AddComponent<TBDragToMoveCustom>();
                tempPrefab.gameObject.name = brickIdList[i];
            }
        }
        /// <summary>
        /// Runs after the final stay, so no replacement coroutine is still pending when the timing
        /// entry is released and the timer resumes.
        /// </summary>
        public IEnumerator Wait(float seconds, GameObject instantiatedBoosterPrefab)
        {
            yield return new WaitForSeconds(seconds);
            Destroy(instantiatedBoosterPrefab);

            AnimTimingManager.SingleInstance.RemoveBoosterAnimation(AnimTypeEnum.BoosterSmashBlocks);
            SingletonManager.Instance.GameEngineTimeBased.ResumeTimer();
        }

        /// <summary>
        /// Re-enables the Animator switched off at spawn, once the 2 s opening has passed.
        /// </summary>
        public IEnumerator WaitForAnimationStart(float seconds, GameObject instantiatedBoosterPrefab)
        {
            yield return new WaitForSeconds(seconds);
            instantiatedBoosterPrefab.GetComponent<Animator>().enabled = true;
        }
    }
}
