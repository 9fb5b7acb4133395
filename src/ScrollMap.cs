/*
 * Drags content with smoothing. Begin-drag records the content's start position and the pointer,
 * drag and end-drag update the target pointer, and each fixed step moves a smoothed pointer toward
 * the target. The content is then placed at its start plus the pointer offset, turned from screen
 * pixels into game-resolution units.
 */
using UnityEngine;
using UnityEngine.EventSystems;
namespace BubbleGo {

public class ScrollMap :
    EXMonoBehaviour,
    IDragHandler, IBeginDragHandler, IEndDragHandler
{

    public RectTransform Content;
    public bool horizontal = true;
    public bool vertical = true;

    Vector3 zeroPos;
    Vector2 startPos;
    Vector2 endPos;

    Vector2 currentPos;
    /// <summary>
    /// Never cleared, so smoothing goes on after release until the smoothed pointer reaches the
    /// last pointer.
    /// </summary>
    bool dragStarted;

    public void OnBeginDrag(PointerEventData eventData)
    {
        zeroPos = Content.transform.localPosition;
        // Reads Input.mousePosition rather than eventData for the pointer.
        currentPos = endPos = startPos = Input.mousePosition;
        dragStarted = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        endPos = Input.mousePosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        endPos = Input.mousePosition;
    }

    public override void EXFixedUpdate()
    {
        base.EXFixedUpdate();
        if (!dragStarted)
        {
            return;
        }

        // Each step covers 30% of the remaining gap between the smoothed pointer and the target.
        currentPos = Vector2.Lerp(currentPos, endPos, 0.3f);
        Vector2 dis = currentPos - startPos;
        // Converts pixels to game units. For example, a 1080-pixel-wide screen with a game width
        // of 720 turns a 540-pixel drag into 360 units.
        Vector3 pos = new Vector2(dis.x / Screen.width * ViewRoot.GameResolution.x, dis.y / Screen.height * ViewRoot.GameResolution.y);
        if (!horizontal)
        {
            // For a locked axis, the offset from zeroPos is kept, so the content does not move
            // along it.
            pos.x = Content.transform.localPosition.x - zeroPos.x;
        }
        if (!vertical)
        {
            pos.y = Content.transform.localPosition.y - zeroPos.y;
        }
        Content.transform.localPosition = zeroPos + pos;
    }

}
}
