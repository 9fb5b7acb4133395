/*
 * Tracks how far a continuous touch drag has moved, both since the last update and since it began.
 */
namespace Turkey
{
    using UnityEngine;

    /// <summary>
    /// A drag gesture is a continuous gesture that moves objects around or performs other continuous actions.
    /// In the simplest setup, only one finger must be down to perform this gesture.
    /// A more advanced setup set the RequiredFingerCount and the AllowAnyFinger options
    /// to allow for multiple fingers to trigger this gesture.
    /// You use drag gestures to move game objects around, drag between objects, drag to pan, etc.
    /// </summary>
    public class DragGesture : ContinuousGesture // inherit from ContinuousGesture is EASIER (Position)
    {        
        /// <summary>
        /// The delta of how far this gesture has moved since last update
        /// </summary>
        public Vector2 DeltaMove
        {
            get
            {
                return deltaMove;
            }
            // Only code in the same assembly can set this, so other code can read the delta but
            // cannot overwrite it.
            internal set
            {
                deltaMove = value;
            }
        }

        private Vector2 deltaMove = Vector2.zero;     // Delta move since the last update       
        /// <summary>
        /// Worked out on each read rather than stored: a drag that started at (100, 50) and is now
        /// at (130, 20) gives (30, -30).
        /// </summary>
        public Vector2 TotalMove
        {
            get
            {
                // Total move is given by how far away we are now, from where this gesture started
                // This is the sum of all movement since this gesture started
                return Position - StartPosition;
            }
        }

        /// <summary>
        /// Internal, so only code in the same assembly can update these two fields.
        /// </summary>
        internal Vector2 LastPos  = Vector2.zero;       // Last gesture's position
        internal Vector2 LastDelta = Vector2.zero;      // The Delta vector
    }
}
