/*
 * Plain holder pairing a target x position with an instantiated prefab GameObject; the constructor
 * just stores both values.
 */
using UnityEngine;

namespace Turkey
{
    public class AnimCleanColorsContainer
    {
        public float TargetPosX;
        public GameObject InstantiatedPrefab;

        public AnimCleanColorsContainer(float targetPosX, GameObject instantiatedPrefab)
        {
            TargetPosX = targetPosX;
            InstantiatedPrefab = instantiatedPrefab;
        }
    }
}
