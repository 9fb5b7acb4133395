/*
 * Holds the Turkey scene names as constants; Home is the enum name "MainScene".
 */
using UnityEngine;

public class TurkeyScreenName : MonoBehaviour
{
    public const string LevelCommonScene = "TurkeyLevelCommonScene";
    public const string LevelLoader = "TurkeyLevelLoader";

    public static string Home = UIMain.GameScreenNameEnum.MainScene.ToString();
}
