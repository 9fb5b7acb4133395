/*
 * Six static methods, each taking one string and having an empty body, so calling any of them has
 * no effect.
 */
using UnityEngine;

namespace SixCornersProject
{
public class LORMEMEX : MonoBehaviour
{
    public static void Event(string _s)
    {
    }

    public static void FailLevel(string _s)
    {
    }

    public static void FinishLevel(string _s)
    {
    }

    public static void StartLevel(string _s)
    {
    }

    public static void AnalyzeEventBegin(string _s)
    {
    }

    public static void AnalyzeEventEnd(string _s)
    {
    }
}
}
