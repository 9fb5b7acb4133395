/*
 * Makes bricks blink. On start, a Brick-tagged object schedules WaitAndStartWink to repeat after a
 * random delay and at a random interval of 2 to 10 seconds. It also looks up its color id in the
 * current level's brick list by its object name. Each blink shows every sprite under the first
 * child with the skin's eye sprite, then a coroutine hides each one after a short random time.
 */
using System.Collections;
using UnityEngine;

namespace Turkey
{
    public class WinkAnimation : MonoBehaviour
    {
        public bool worksForMe = true;
        private int colorId = -1;

        private Every checkWink;
        private float actionTime;
        private Transform oneSprite;

        private void Start()
        {
            if (this.tag != "Brick")
            {
                worksForMe = false;
                return;
            }

            oneSprite = this.transform.GetChild(0);

            // Delay and interval are drawn once per brick, so bricks blink out of step. The method
            // is invoked by name, so renaming it stops the blinking.
            InvokeRepeating("WaitAndStartWink", Random.Range(2f, 10f), Random.Range(2f, 10f));

            // bosluk brick icin id bulma
            BrickFeature brickColor = null;
            GameData.SingleInstance.CurrentLevelBrickFeatureList.TryGetValue(this.name, out brickColor);
            if (brickColor != null)
            {
                colorId = brickColor.BrickColorId;
            }
        }

        IEnumerator WaitAndCloseEye(float waitSeconds, GameObject eyeToBeClosed)
        {
            yield return new WaitForSeconds(waitSeconds);
            eyeToBeClosed.gameObject.SetActive(false);
        }

        public void WaitAndStartWink()
        {
            bool work = true;

            // No blink happens when the brick has no color entry or the level is over.
            if (!worksForMe || colorId == -1 || GameLogic.SingleInstance.levelOver != null)
                work = false;

            if (!work) return;

            // Includes inactive renderers, since the eyes are hidden between blinks.
            SpriteRenderer[] allSprites = oneSprite.GetComponentsInChildren<SpriteRenderer>(true);

            bool is1024Stair = false;
            int rand = Random.Range(0, 3);
            // Outside challenge mode, bricks at local y of 6 or higher use the is1024Stair eye
            // sprite and the longer blink time.
            if (!GameData.SingleInstance.GameChallengeMode && this.transform.localPosition.y >= 6f)
            {
                is1024Stair = true;
            }
            else
            {
                is1024Stair = false;
            }
            Sprite eyeSprite = SingletonManager.Instance.SkinManager.GetCurrentSkin().GetEyeSprite(is1024Stair, colorId, 0, BrickTypeEnum.Empty, 0);

            if (is1024Stair)
            {
                actionTime = Random.Range(0.3f, 0.5f);
            }
            else
            {
                actionTime = Random.Range(0.2f, 0.4f);
            }
            for (int i = 0; i < allSprites.Length; i++)
            {
                var element = allSprites[i];
                element.gameObject.SetActive(true);
                if (eyeSprite != null)
                {
                    element.gameObject.GetComponent<SpriteRenderer>().sprite = eyeSprite;
                }

                StartCoroutine(WaitAndCloseEye(actionTime, element.gameObject));
            }
        }
    }
}
