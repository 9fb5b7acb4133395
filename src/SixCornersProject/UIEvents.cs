using UnityEngine;
using UnityEngine.EventSystems;

namespace SixCornersProject
{
    /// <summary>
    /// The touch area of the player's piece (RandomHex.BtnCtrl): a tap rotates the piece, a drag
    /// carries it over the board, and the drop places it when every tile is over an empty cell it
    /// fits; otherwise the piece goes back. Its collider being off (while a piece is checked, or in
    /// the opponent's turn) lets no touch through, and the tutorial's tap step (stage 3) takes no drag.
    /// </summary>
    public class UIEvents : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
    {
        /// <summary>The player's piece, set by the piece as it is enabled.</summary>
        public static RandomHex UICtrl;
        /// <summary>True while the piece is dragged.</summary>
        public static bool bo_move;
        /// <summary>Whether a drop may place the piece; an easter egg turns it off while it spins.</summary>
        public static bool bo_Set = true;
        public static UIEvents Instance;

        void OnEnable()
        {
            Instance = this;
        }

        bool Ready { get { return UICtrl != null && GetComponent<Collider>().enabled; } }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Ready && !bo_move) UICtrl.Rotation();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!Ready || GameManager.isNew && TeachCtrl.Stage == 3) return;
            bo_move = true;
            // In front of the board, so the tiles' rays reach the cells.
            DateSetting.SetPositionZ(UICtrl.transform, -1f);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!bo_move) return;
            Camera cam = Camera.main;
            Vector3 now = cam.ScreenToWorldPoint(eventData.position);
            Vector3 before = cam.ScreenToWorldPoint(eventData.position - eventData.delta);
            now.z = before.z = 0f;
            UICtrl.transform.position += now - before;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (!bo_move) return;
            bo_move = false;
            if (bo_Set && UICtrl.chooseMap.Count == UICtrl.CurrentNum)
            {
                UICtrl.Initial();
            }
            else
            {
                Back();
            }
        }

        /// <summary>Ends a drag at once and sends the piece back.</summary>
        public void Cancel()
        {
            bo_move = false;
            Back();
        }

        void Back()
        {
            foreach (var map in UICtrl.chooseMap)
            {
                map.Bo_choose = false;
            }
            UICtrl.chooseMap.Clear();
            UICtrl.transform.position = UICtrl.StartPos;
        }
    }
}
