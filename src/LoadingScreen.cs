/*
 * Loads the scene named by UIMain.NextEnterGameScreenNameEnum asynchronously, holding activation
 * back until loading reaches 0.9 and then releasing it so Unity switches scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{

    private float progressValue;
    private Slider slider;
    AsyncOperation async;
    private AsyncOperation operation;


    private void Start()
    {
        StartCoroutine(LoadNextScene());
    }
    IEnumerator LoadNextScene()
    {
        // NullScreen only logs an error; the load is still attempted with that enum's name.
        if (UIMain.NextEnterGameScreenNameEnum == UIMain.GameScreenNameEnum.NullScreen)
        {
            Debug.LogError("跳入场景名错误");
        }
        operation = SceneManager.LoadSceneAsync(UIMain.NextEnterGameScreenNameEnum.ToString());
        if (operation != null)
        {
            ///progressValue代表是进度条的值
            float progressValue = 0;
            /// 此处禁止跳转，如果progress等于0.9的时候，allowSceneActivation为true的时候会直接跳转。否则不跳转
            operation.allowSceneActivation = false;
            ///progress的进度值只能达到0.9， 当准备完成的时候，progress会变成isDone，此时的值为1，跳出
            while (!operation.isDone)
            {
                // While activation is held, Unity's progress stops at 0.9, so this branch normally
                // copies it through. At 0.9 the check below releases activation, and isDone turns
                // true a frame or more later, ending the loop.
                if (operation.progress < 0.99f)
                {
                    progressValue = operation.progress;
                }
                else
                {
                    progressValue = 1;
                }
                Debug.Log("-----progressValue--------" + progressValue);
                ///当进度条值达到了0.9， 跳转场景， 注意progress的值只能达到0.9
                if (progressValue >= 0.9f)
                {
                    /// 跳转场景
                    operation.allowSceneActivation = true;
                }
                yield return null;
            }

        }
    }
}
