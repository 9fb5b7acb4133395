// Stand-in for the FingerGestures library: only the bases that the game's own gestures and
// recognizers build on. A recognizer follows the engine's mouse (one finger): press starts its
// gesture on the object under the pointer, moving keeps it in progress, release ends it; each
// change of state goes to OnStateChanged, and RaiseEvent sends "On" + the gesture's name (DragGesture
// -> OnDrag) to the selected object.
using UnityEngine;

public enum GestureRecognitionState { Ready, Started, InProgress, Failed, Ended }

public enum ContinuousGesturePhase { None, Started, Updated, Ended }

public class FingerEvent
{
}

public class Gesture
{
    public GestureRecognitionState State { get; internal set; }
    public GestureRecognitionState PreviousState { get; internal set; }
    public Vector2 Position { get; internal set; }
    public Vector2 StartPosition { get; internal set; }
    public GameObject Selection { get; internal set; }
}

public class TapGesture : Gesture
{
}

public abstract class GestureRecognizerTS<T> : MonoBehaviour where T : Gesture, new()
{
    readonly T gesture = new T();

    protected virtual void Reset(T gesture)
    {
        gesture.Selection = null;
    }

    protected virtual void OnStateChanged(Gesture sender)
    {
    }

    protected void RaiseEvent(T gesture)
    {
        if (gesture.Selection != null)
            gesture.Selection.SendMessage("On" + typeof(T).Name.Replace("Gesture", ""), gesture, SendMessageOptions.DontRequireReceiver);
    }

    void SetState(GestureRecognitionState state)
    {
        gesture.PreviousState = gesture.State;
        gesture.State = state;
        OnStateChanged(gesture);
    }

    protected virtual void Update()
    {
        Vector2 pos = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            Reset(gesture);
            gesture.State = GestureRecognitionState.Ready;
            gesture.StartPosition = gesture.Position = pos;
            var cam = Camera.main;
            RaycastHit hit;
            var ray = cam != null ? cam.ScreenPointToRay(pos) : default(Ray);
            if (cam != null && Physics.Raycast(ray.origin, ray.direction, out hit, float.MaxValue))
                gesture.Selection = hit.collider.gameObject;
            SetState(GestureRecognitionState.Started);
        }
        else if (gesture.State == GestureRecognitionState.Started || gesture.State == GestureRecognitionState.InProgress)
        {
            gesture.Position = pos;
            if (Input.GetMouseButton(0)) SetState(GestureRecognitionState.InProgress);
            else SetState(GestureRecognitionState.Ended);
        }
    }
}
