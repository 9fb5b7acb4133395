/*
 * Maps a gesture's recognition state to a simpler phase: Started stays Started, InProgress becomes
 * Updated, Failed and Ended both become Ended, and anything else becomes None.
 */
namespace Turkey {
	public abstract class ContinuousGesture : Gesture {
		public ContinuousGesturePhase Phase {
			get {
				switch (State) {
					case GestureRecognitionState.Started:
						return ContinuousGesturePhase.Started;
					case GestureRecognitionState.InProgress:
						return ContinuousGesturePhase.Updated;
					case GestureRecognitionState.Failed:
					case GestureRecognitionState.Ended:
						return ContinuousGesturePhase.Ended;
					default:
						return ContinuousGesturePhase.None;
				}
			}
		}
	}
}
