/*
 * Shows frames per second by keeping each frame's unscaled timestamp for one second and displaying
 * the queue length minus one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SpinJump
{
    public class FPS : MonoBehaviour
    {
        private GUIText fpsShow;
        Queue<float> updatePoints = new Queue<float>();
        void Awake()
        {   
            fpsShow = GetComponent<GUIText>();
        }
        void Update()
        {
            transform.SetAsLastSibling();
            // Drops timestamps older than one second; at a steady 60 fps about 61 remain, so the
            // text reads 60, and the first frame reads 0.
            while (updatePoints.Count > 0)
            {
                if (Time.unscaledTime - updatePoints.Peek() > 1)
                {
                    updatePoints.Dequeue();
                }
                else
                {
                    break;
                }
            }
            updatePoints.Enqueue(Time.unscaledTime);
            fpsShow.text = (updatePoints.Count - 1) + " fps";
        }
    }
}
