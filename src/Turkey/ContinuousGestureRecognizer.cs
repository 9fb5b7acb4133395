/*
 * Recognizer base for continuous gestures. It raises an event when a gesture starts or ends, and
 * when one fails only if it had already left Ready, so failures before the gesture began raise
 * nothing.
 */
namespace Turkey {
	public abstract class ContinuousGestureRecognizer<T> : GestureRecognizerTS<T> where T : ContinuousGesture, new() {
		protected override void Reset(T gesture) {
			base.Reset(gesture);
		}

		protected override void OnStateChanged(Gesture sender) {
			base.OnStateChanged(sender);

			T gesture = (T)sender;

			switch (gesture.State) {
				case GestureRecognitionState.Started:
					RaiseEvent(gesture);
					break;
				case GestureRecognitionState.Ended:
					RaiseEvent(gesture);
					break;
				case GestureRecognitionState.Failed:
					if (gesture.PreviousState != GestureRecognitionState.Ready) {
						RaiseEvent(gesture);
					}
					break;
			}
		}
	}
}
