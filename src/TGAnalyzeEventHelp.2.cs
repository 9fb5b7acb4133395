/*
 * Forwards analytics events to TJGsa. Each method builds a Param with the event or level name as
 * its id; the event methods also attach the optional string dictionary. The level methods send
 * only the name.
 */
using UnityEngine;
using TJGsa;
using System.Collections.Generic;

public class TGAnalyzeEventHelp : MonoBehaviour {
	public static void AnalyzeEvent(string name, Dictionary<string, string> dict=null)
    {
        Param param = new Param();
        param.id = name;
        // A null dictionary leaves param.dic at whatever default Param gives it.
        if (dict!=null)
        {
            param.dic = dict;
        }
        TJGsa.TJGsa.Event(param);
    }
    public static void AnalyzeEventBegin(string name, Dictionary<string, string> dict = null)
    {
        Param param = new Param();
        param.id = name;
        if (dict != null)
        {
            param.dic = dict;
        }
        TJGsa.TJGsa.EventBegin(param);
    }
    public static void AnalyzeEventEnd(string name, Dictionary<string, string> dict = null)
    {
        Param param = new Param();
        param.id = name;
        if (dict != null)
        {
            param.dic = dict;
        }
        TJGsa.TJGsa.EventEnd(param);
    }
    public static void AnalyzeLevelStart(string name)
    {
        TJGsa.TJGsa.LevelStart(new Param(){ id = name });
    }
    public static void AnalyzeLevelFinish(string name)
    {
        TJGsa.TJGsa.LevelFinish(new Param() { id = name });
    }
    public static void AnalyzeLevelFail(string name)
    {
        TJGsa.TJGsa.LevelFail(new Param() { id = name });
    }
}
