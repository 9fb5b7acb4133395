/*
 * Shows or hides a lightning ground effect object: hidden on Start, shown by ActivateElectricity.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Turkey
{
    public class ElectricBoosterPrefab : MonoBehaviour
    {
        public GameObject prefabElectricGround;

        void Start()
        {
            prefabElectricGround.SetActive(false);
        }

        public void ActivateElectricity()
        {
            prefabElectricGround.SetActive(true);
        }
        public void scaleElectricEffectDown(float delay, float time)
        {
        }
        /// <summary>
        /// newVal must hold a boxed Vector3; otherwise the cast throws InvalidCastException.
        /// </summary>
        void SetElectricGroundScale(object newVal)
        {
            prefabElectricGround.transform.localScale = (Vector3)newVal;
        }
    }
}
