using UnityEngine.EventSystems;

namespace BubbleGo
{
    public class ButtonSound : EXMonoBehaviour, IPointerClickHandler
    {
        public string soundType = "new/click.ogg";
        public void OnPointerClick(PointerEventData eventData)
        {
            // Plays the fixed click sound; soundType is not read here.
            SoundManager.Play("new/click.ogg");
        }
    }
}
