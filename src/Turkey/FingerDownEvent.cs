namespace Turkey
{
    using UnityEngine;

    /// <summary>
    /// A down event that can be used in a sequence to do actions on finger down and up events
    /// </summary>
    public class FingerDownEvent : FingerEvent
    {        
    }
}
