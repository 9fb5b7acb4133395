// Stand-in for the FingerGestures library: only the bases that the game's own gestures and
// recognizers build on. A recognizer takes gestures on the whole screen: the engine's pointer events
// on any GestureTarget (what its screen raycast hits, such as a brick's collider) go to every active
// recognizer, one finger: pointer down starts its gesture on the pressed object, a drag keeps it in
// progress, pointer up ends it; each change of state goes to OnStateChanged, and RaiseEvent sends
// "On" + the gesture's name (DragGesture -> OnDrag) to the selected object.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>The pointer input of a recognizer that takes gestures on the whole screen.</summary>
public interface IScreenGestures : IPointerDownHandler, IDragHandler, IPointerUpHandler
{
}

/// <summary>An object that the recognizers' screen raycast hits, wherever it stands.</summary>
public class GestureTarget : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    static IScreenGestures[] Recognizers()
    {
        return FindObjectsOfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).OfType<IScreenGestures>().ToArray();
    }

    // Written for the interfaces alone, so that the selection's OnDrag message doesn't reach them.
    void IPointerDownHandler.OnPointerDown(PointerEventData data) { foreach (var r in Recognizers()) r.OnPointerDown(data); }

    void IDragHandler.OnDrag(PointerEventData data) { foreach (var r in Recognizers()) r.OnDrag(data); }

    void IPointerUpHandler.OnPointerUp(PointerEventData data) { foreach (var r in Recognizers()) r.OnPointerUp(data); }
}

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

public abstract class GestureRecognizerTS<T> : MonoBehaviour, IScreenGestures where T : Gesture, new()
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

    public void OnPointerDown(PointerEventData data)
    {
        Reset(gesture);
        gesture.State = GestureRecognitionState.Ready;
        gesture.StartPosition = gesture.Position = data.position;
        gesture.Selection = data.pointerPress;
        SetState(GestureRecognitionState.Started);
    }

    public void OnDrag(PointerEventData data)
    {
        gesture.Position = data.position;
        SetState(GestureRecognitionState.InProgress);
    }

    public void OnPointerUp(PointerEventData data)
    {
        gesture.Position = data.position;
        SetState(GestureRecognitionState.Ended);
    }
}
