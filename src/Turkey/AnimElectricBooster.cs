/*
 * Turns the brick in TargetBrickGameObject into a blowing brick through an electric booster
 * sequence. Without a target it shows a localized error and unregisters at once; otherwise it
 * pauses the timer, consumes the booster and spawns the prefab at the booster button. The prefab
 * moves to a fixed point while growing to 1.2 over firstAnim (1 s), shakes for shakeTime (2 s),
 * then flies to the brick while shrinking to 0.6 over lastAnim (1 s). Wait fires at 4 s,
 * electrifies the brick and shrinks the prefab to zero over 0.5 s; Wait2 then unregisters,
 * destroys the prefab and resumes the timer.
 */
using System.Collections;
using UnityEngine;
using BubbleGo;

namespace Turkey
{
    public class AnimElectricBooster : AnimBoosterBase, IAnim
    {
        public void ExecuteAnimation()
        {
            // Registered before the null check, so the early return has to remove it again.
            AnimTimingManager.SingleInstance.AddBoosterAnimation(AnimTypeEnum.BoosterBlowing);
            GameObject targetBrickGameObject1 = TargetBrickGameObject;
            if (targetBrickGameObject1 == null)
            {
                SingletonManager.Instance.CanvasManager.ShowGameMessage(
                    MonoSingleton<LocalizationService>.Instance.GetTextByKey("txt_ChargerError"));
                AnimTimingManager.SingleInstance.RemoveBoosterAnimation(AnimTypeEnum.BoosterBlowing);
                return;
            }

			// Pause and booster use happen only once a target is known; the timer resumes in
			// Wait2.
			SingletonManager.Instance.GameEngineTimeBased.PauseTimer();
            BoosterManager.SingleInstance.UseBooster(BoosterName.BlowingBrick);

            GameObject boosterButton = GameObject.Find("btnBoosterBlowing");
            
            float xPos = boosterButton.transform.position.x;
            Vector3 tempPos = boosterButton.transform.position;
            Vector3 boosterButtonPos = new Vector3(xPos, tempPos.y, -5);

            GameObject bg1 = GameObject.Find("imgInGameBg1");

            Transform instantiatedBoosterPrefab = Instantiate(
				SingletonManager.Instance.SkinManager.GetCurrentSkin().GetBoosterPrefab(BoosterName.BlowingBrick),
                boosterButtonPos, Quaternion.identity);


            float firstAnim = 1;
            float shakeTime = 2;
            float lastAnim = 1;
            SingletonManager.Instance.SoundTrigger.PlayBlowingBooster();
            // Electricity turns on after firstAnim, when the prefab has reached the centre point.
            SingletonManager.Instance.BoosterEvent.StartCoroutine(
                WaitForElectricBgActivation(firstAnim, instantiatedBoosterPrefab.gameObject));

			//0. scale Down first
			instantiatedBoosterPrefab.gameObject.GetComponent<ElectricBoosterPrefab>().scaleElectricEffectDown(firstAnim,shakeTime/4);
			
            //1.prefab is moved to center of screen 
            //2.scale is changed to 1.2
            iTween.MoveTo(instantiatedBoosterPrefab.gameObject, iTween.Hash(
                "position", new Vector3(3.5f, 4.5f, -4f),
                "time", firstAnim,
                "easeType", iTween.EaseType.easeInOutQuart
            ));
            // Runs alongside the MoveTo above with the same duration, so both finish together at 1
            // s.
            iTween.ScaleTo(instantiatedBoosterPrefab.gameObject, iTween.Hash(
                "scale", new Vector3(1.2f, 1.2f, 1f),
                "time", firstAnim,
                "easeType", "easeInCirc"
            ));
            //3.prefab is shook
            iTween.ShakeRotation(instantiatedBoosterPrefab.gameObject, iTween.Hash(
                "delay", firstAnim,
                "time", shakeTime,
                "amount", new Vector3(10, 10, 10)
            ));


            //4.prefab is moved to targetBrick
            //5.scale is changed to 0.6
            iTween.MoveTo(instantiatedBoosterPrefab.gameObject, iTween.Hash(
                "position",
                targetBrickGameObject1.transform.position +
                targetBrickGameObject1.GetComponent<BoxCollider>().size.x / 2 * Vector3.right,
                "time", lastAnim,
                "delay", firstAnim + shakeTime,
                "easeType", "easeInCirc"
            ));
            // Delayed by firstAnim + shakeTime = 3 s so the final shrink starts as the shake ends
            // and finishes at 4 s, in step with the move to the brick's position plus half its
            // collider width to the right.
            iTween.ScaleTo(instantiatedBoosterPrefab.gameObject, iTween.Hash(
                "scale", new Vector3(0.6f, 0.6f, 1f),
                "time", lastAnim,
                "delay", firstAnim + shakeTime,
                "easeType", "easeInCirc"
            ));
            //6.targetBrick is blasted
            SingletonManager.Instance.BoosterEvent.StartCoroutine(Wait(firstAnim + shakeTime + lastAnim,
                instantiatedBoosterPrefab));
        }

        /// <summary>
        /// The prefab must carry an ElectricBoosterPrefab component.
        /// </summary>
        public IEnumerator WaitForElectricBgActivation(float seconds, GameObject instantiatedBoosterPrefab)
        {
            yield return new WaitForSeconds(seconds);
            instantiatedBoosterPrefab.gameObject.GetComponent<ElectricBoosterPrefab>().ActivateElectricity();
        }

        public IEnumerator Wait(float seconds, Transform instantiatedBoosterPrefab)
        {
            yield return new WaitForSeconds(seconds);
			// The brick is converted before the prefab starts shrinking away.
			ElectrifyTargetBrick();

            iTween.ScaleTo(instantiatedBoosterPrefab.gameObject, iTween.Hash(
                "scale", new Vector3(0f, 0f, 1f),
                "time", .5f
            ));
            // Delay matches the 0.5 s shrink, so Wait2 runs once the prefab has reached zero
            // scale.
            SingletonManager.Instance.BoosterEvent.StartCoroutine(Wait2(.5f, instantiatedBoosterPrefab));
        }

        public IEnumerator Wait2(float seconds, Transform instantiatedBoosterPrefab)
        {
            yield return new WaitForSeconds(seconds);
            AnimTimingManager.SingleInstance.RemoveBoosterAnimation(AnimTypeEnum.BoosterBlowing);
            Destroy(instantiatedBoosterPrefab.gameObject);
			SingletonManager.Instance.GameEngineTimeBased.ResumeTimer();
	}

        /// <summary>
        /// Reads the width from local x scale cast to int, which truncates, e.g. 2.9 becomes 2.
        /// </summary>
        public void ElectrifyTargetBrick()
        {
            int targetWidth = (int)TargetBrickGameObject.transform.localScale.x;
            
            SingletonManager.Instance.SkinManager.GetCurrentSkin().GetBlowingBrick(targetWidth);
            // The feature list is keyed by the brick's name string; the type is set to Blowing
            // before the engine call receives the same name parsed as an int.
            GameData.SingleInstance.CurrentLevelBrickFeatureList[TargetBrickGameObject.name].BrickType =
	            BrickTypeEnum.Blowing;
            
            SingletonManager.Instance.Main.gameEngine.RemoveOneBlowingBrick(int.Parse((TargetBrickGameObject.name)));
        }
    }
}
