// Stand-in for the IMGUI FileBrowser plug-in: a picker over a screen rectangle that hands the chosen
// path to its callback. The stand-in engine draws no IMGUI, so OnGUI shows nothing and nothing is
// chosen.
using System;
using UnityEngine;

public class FileBrowser
{
    protected Rect screenRect;
    protected string name;
    protected Action<string> callback;

    public FileBrowser(Rect screenRect, string name, Action<string> callback)
    {
        this.screenRect = screenRect;
        this.name = name;
        this.callback = callback;
    }

    public void OnGUI() { }
}
