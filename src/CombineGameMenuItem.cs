/*
 * Holds one menu entry as plain strings, sort and state included; OwnOnlineParam carries arrays of
 * them.
 */
using UnityEngine;

class CombineGameMenuItem
{
    public string id { get; set; }
    public string name { get; set; }
    public string type { get; set; }
    public string state { get; set; }
    public string sort { get; set; }
    public string tag { get; set; }
    public string des { get; set; }
    public string icon { get; set; }
}
