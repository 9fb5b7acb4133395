// Stand-in for the store-rating plugin: opening the store's rating page is only logged.
using UnityEngine;

public static class RateApp
{
    public static void RateGame() { Debug.Log("RateApp.RateGame: open the store's rating page"); }
}
