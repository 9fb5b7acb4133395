using UnityEngine;

namespace Turkey
{
	/// <summary>
	/// Raised when the finger stops pressing down on the gesture surface.
	/// </summary>
	public class FingerUpEvent : FingerEvent
	{
        /// <summary>
        /// Seconds that the finger was held down
        /// </summary>
		private float timeHeldDown = 0;
        /// <summary>
        /// Gets the time that the finger was held down on the gesture surface in seconds.
        /// </summary>
        /// <value>The time the finger was held down in seconds.</value>
	    public float TimeHeldDown
		{
           get
         {
			  return timeHeldDown;
		   }
			
           // Only this assembly can set the duration, so callers see it read-only.
           internal set
           {
		      timeHeldDown = value;
          }
          
	   }
	}
}
