/*
 * Lowers the camera to follow the ball until it sits 3.5 units above the current board, never
 * raising it during play; a restart puts it back at height 6.
 */
using UnityEngine;

namespace SpinJump
{
    public class CameraFollow : MonoBehaviour
    {


        public Rigidbody sphere;


        void OnEnable()
        {
            GameCtrl.GameRestartEvent += GameRestart;
        }
        void OnDisable()
        {
            GameCtrl.GameRestartEvent -= GameRestart;
        }
        void GameRestart()
        {
            DateSetting.SetPositionY(transform,6);
        }

        // Update is called once per frame
        void Update()
        {
            // After death the camera settles at a fixed 5 units per second; while alive it moves
            // at the ball's vertical speed, so it keeps pace with a fall.
            if(!Sphere.Bo_alive)
            {
                if (transform.position.y > GameCtrl.CurrentBoard.transform.position.y + 3.5f)
                {
                    transform.Translate(Vector3.down * Time.deltaTime * 5, Space.World);
                }
                return;
            }

            if (transform.position.y > GameCtrl.CurrentBoard.transform.position.y + 3.5f)
            {
                transform.Translate(Vector3.down * Time.deltaTime * Mathf.Abs(sphere.velocity.y), Space.World);
            }
        }
    }
}
