/*
 * Shows a hint prompt at the laser prop button every four seconds of fixed time while an instance
 * exists. EXAwake registers the instance under the main view root, Pass destroys it and counts one
 * more in GameData.LaserLeadCount, and Create spawns it through PrefabManager.
 */
using UnityEngine;

namespace BubbleGo
{
    public class LaserLead : EXMonoBehaviour
    {
        public static LaserLead Instance;
        private float time;
        
        public override void EXAwake()
        {
            base.EXAwake();
            Instance = this;
            transform.SetParent(ViewRoot.Main.transform, false);
        }

        public override void EXFixedUpdate()
        {
            base.EXFixedUpdate();
            time += Time.fixedDeltaTime;
            if (time > 4f)
            {
                time = 0;
                PromptBox.Create(
                    PropButton.LaserInstance.transform.position, 
                    LanguageManager.Get("Using laster to make game easy"), 
                    null, 
                    "hlddd/未标题-2-恢复的_0005_图层-38.png");
            }
        }

        public static void Pass()
        {
            // Does nothing without an instance, so the count rises only when a hint is actually
            // shown.
            if (Instance != null)
            {
                Destroy(Instance.gameObject);
                GameData.LaserLeadCount++;
            }
        }
        
        public static void Create()
        {
            PrefabManager.New("LaserLead");
        }
    }
}
