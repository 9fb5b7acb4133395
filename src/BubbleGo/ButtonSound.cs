using UnityEngine.EventSystems;

namespace BubbleGo
{
    public class ButtonSound : EXMonoBehaviour, IPointerClickHandler
    {
        public string soundType = "new/click.ogg";
        public void OnPointerClick(PointerEventData eventData)
        {
            // Plays the click sound configured in soundType.
            SoundManager.Play(soundType);
        }
    }
}
