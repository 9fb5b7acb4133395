/*
 * Tints a set of extra images together with a Button. On pointer down it copies the Button's
 * pressed colour from its ColorBlock onto every image in the list, and on pointer up it copies the
 * normal colour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace BubbleGo
{

    public class TJButton : EXMonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public List<Image> images;
        private ColorBlock colorBlock;

        public override void EXStart()
        {
            base.EXStart();
            // Requires a Button on the same object; the colours are read only once here, so later
            // edits to the Button's colours are not picked up.
            colorBlock = GetComponent<Button>().colors;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            Debug.Log("鼠标按下");
            ChangeState("down"); 
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Debug.Log("鼠标抬起");
            ChangeState("up"); 
        }

        /// <summary>
        /// Any eventName other than "down" or "up" leaves the images unchanged.
        /// </summary>
        public void ChangeState(string eventName)
        {
            foreach (Image img in images)
            {
                if (eventName.Equals("down"))
                {
                    img.color = colorBlock.pressedColor;
                }
                else if (eventName.Equals("up"))
                {
                    img.color = colorBlock.normalColor;
                }
            }

        }

    }
}
