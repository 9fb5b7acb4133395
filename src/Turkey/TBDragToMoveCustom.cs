using UnityEngine;

namespace Turkey
{
    /// <summary>
    /// Drags a brick along its row: the brick follows the finger's horizontal move within the free
    /// cells that FingerManager.getMoveSpace gives, and on release it snaps to whole cells and the
    /// board is told through GameLogic.ObjectDragged.
    /// </summary>
    public class TBDragToMoveCustom : MonoBehaviour
    {
        /// <summary>Screen pixels per board cell.</summary>
        public static float PixelsPerCell = 80f;

        Vector3 startPosition;
        int[] moveSpace;

        void OnDrag(DragGesture gesture)
        {
            if (!GameData.SingleInstance.GameCanRun || !FingerManager.SingleInstance.AllowTap) return;
            int id = int.Parse(name);
            if (gesture.Phase == ContinuousGesturePhase.Started)
            {
                if (!SingletonManager.Instance.Main.GameIdle) { moveSpace = null; return; }
                startPosition = transform.position;
                moveSpace = FingerManager.SingleInstance.getMoveSpace(id);
                SingletonManager.Instance.Main.GameIdle = false;
            }
            if (moveSpace == null) return;
            float dx = Mathf.Clamp(gesture.TotalMove.x / PixelsPerCell, -moveSpace[0], moveSpace[1]);
            transform.position = startPosition + new Vector3(dx, 0, 0);
            if (gesture.Phase == ContinuousGesturePhase.Ended)
            {
                Vector3 snapped = startPosition + new Vector3(Mathf.Round(dx), 0, 0);
                transform.position = snapped;
                moveSpace = null;
                if (snapped.x != startPosition.x)
                {
                    GameLogic.SingleInstance.ObjectDragged(id, startPosition, snapped);
                    SingletonManager.Instance.Main.SendMessage("OnBrickMoved", SendMessageOptions.DontRequireReceiver);
                }
                else SingletonManager.Instance.Main.GameIdle = true;
            }
        }
    }

    /// <summary>Feeds DragGesture to the brick under the finger (FingerGestures' drag recognizer).</summary>
    public class DragRecognizer : ContinuousGestureRecognizer<DragGesture>
    {
        protected override void OnStateChanged(Gesture sender)
        {
            DragGesture gesture = (DragGesture)sender;
            gesture.DeltaMove = gesture.Position - gesture.LastPos;
            gesture.LastPos = gesture.Position;
            base.OnStateChanged(sender);
            if (gesture.State == GestureRecognitionState.InProgress) RaiseEvent(gesture);
        }
    }

    /// <summary>A present's icon flying between the board, the popup, the panel and the bottom bar.</summary>
    public class PresentIcon : MonoBehaviour
    {
        public void InitiateFromPanelToBottomUI(PresentObject presentObject, float time)
        {
            iTween.MoveTo(gameObject, iTween.Hash("position", SingletonManager.Instance.CanvasManager.GemsIconInGame.transform.position, "time", time, "oncomplete", (System.Action<object>)(v => Destroy(gameObject))));
        }

        public void InitiateFromPopupToPanel(PresentObject presentObject, float time)
        {
            iTween.MoveTo(gameObject, iTween.Hash("position", SingletonManager.Instance.CanvasManager.pnlPresentBlockContainer.transform.position, "time", time, "oncomplete", (System.Action<object>)(v => Destroy(gameObject))));
        }
    }

    /// <summary>The panel that holds a present until its countdown gives it.</summary>
    public class PresentBlockPanel : MonoBehaviour
    {
        public float CountDownSeconds = 3f;

        public void InitiateBlockPanel() { gameObject.SetActive(true); }

        public void InitiateCountDown() { Invoke("GivePresent", CountDownSeconds); }

        void GivePresent()
        {
            if (GameData.SingleInstance.currentPresentObject != null)
                GUIManager.SingleInstance.PopPresentGemAnimationFromPresentPanel(GameData.SingleInstance.currentPresentObject, "panel");
            gameObject.SetActive(false);
        }
    }
}
