using UnityEngine;

namespace BubbleGo
{
    /// <summary>
    /// The clouds over the play field, shown in laser mode (GameView turns them on and off).
    /// </summary>
    public class CloudAnimation : MonoBehaviour
    {
    }
}
