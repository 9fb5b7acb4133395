/*
 * An empty MonoBehaviour whose Start and Update have no body.
 */
using UnityEngine;

namespace BubbleGo
{
    public class init : MonoBehaviour
    {
        void Start()
        {

        }

        void Update()
        {

        }
    }
}
