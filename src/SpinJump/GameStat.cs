/*
 * On Start, asks the SceneManager singleton set up in its Awake to open the Game panel.
 */
using UnityEngine;
namespace SpinJump
{
    public class GameStat : MonoBehaviour
    {
        void Start()
        {

            SceneManager.instance.OpenScene(SceneManager.SceneName.Game);
        }
    }

}
