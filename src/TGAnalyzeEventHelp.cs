/*
 * Static helpers that wrap TJGsa calls. Each one builds a fresh Param with id set to the given
 * name and forwards it to the matching event or level call.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TGAnalyzeEventHelp : MonoBehaviour
{
    public static void AnalyzeEvent(string name, Dictionary<string, string> dict = null)
    {
        TJGsa.Param param = new TJGsa.Param();
        param.id = name;
        // A null dict leaves param.dic as the new Param set it, so callers with no extra fields
        // need not pass an empty dictionary.
        if (dict != null)
        {
            param.dic = dict;
        }
        TJGsa.Event(param);
    }

    public static void AnalyzeEventBegin(string name, Dictionary<string, string> dict = null)
    {
        TJGsa.Param param = new TJGsa.Param();
        param.id = name;
        if (dict != null)
        {
            param.dic = dict;
        }
        TJGsa.EventBegin(param);
    }
    public static void AnalyzeEventEnd(string name, Dictionary<string, string> dict = null)
    {
        TJGsa.Param param = new TJGsa.Param();
        param.id = name;
        if (dict != null)
        {
            param.dic = dict;
        }
        TJGsa.EventEnd(param);
    }


    /// <summary>
    /// The level calls carry only the id and never a dictionary.
    /// </summary>
    public static void AnalyzeLevelStart(string name)
    {
        TJGsa.LevelStart(new TJGsa.Param()
        {
            id = name
        });
    }

    public static void AnalyzeLevelFinish(string name)
    {
        TJGsa.LevelFinish(new TJGsa.Param()
        {
            id = name
        });
    }

    public static void AnalyzeLevelFail(string name)
    {
        TJGsa.LevelFail(new TJGsa.Param()
        {
            id = name
        });
    }
}
