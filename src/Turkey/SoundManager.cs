using System;
using UnityEngine;

namespace Turkey
{
    /// <summary>
    /// Turkey's sound player. The main menu calls DestorySoundManagerEvent, when it is set, to remove
    /// the Turkey sound player that outlives its scenes.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        public static Action DestorySoundManagerEvent;
    }
}
