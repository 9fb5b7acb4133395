/*
 * Shows a full-screen file picker on its own GameObject: CreateDialog builds the FileBrowser, and
 * this component's OnGUI draws it on each GUI pass until the chosen path is handed to the caller.
 */
using System;
using UnityEngine;

namespace BubbleGo {
    public class FileBrowserDialog : MonoBehaviour {
        FileBrowser file;
        void OnGUI() {
            if (file != null)
                file.OnGUI();
        }

        public static void CreateDialog(Action<string> callback) {
            GameObject go = new GameObject("FileBrowserDialog");
            FileBrowserDialog fbd = go.AddComponent<FileBrowserDialog>();
            fbd.file = new FileBrowser(new Rect(0, 0, Screen.width, Screen.height), "选择文件",
                (path) => {
                    // With a null callback this code never destroys the dialog object.
                    if (callback != null) {
                        callback.Invoke(path);
                        Destroy(go, 1);
                    }
                }
            );
        }
    }
}
