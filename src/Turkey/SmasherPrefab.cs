/*
 * Plays the smasher booster's hit sound through the shared SingletonManager when PlayHitEffect is
 * called.
 */
using UnityEngine;

namespace Turkey
{
    public class SmasherPrefab : MonoBehaviour
    {
        public GameObject Effect_Softstar;
        public GameObject Effect_Hit;

        void Start()
        {
        }

        void Update()
        {
        }

        public void PlayHitEffect()
        {
            SingletonManager.Instance.SoundTrigger.PlaySmasherBoosterHit();
        }
    }
}
