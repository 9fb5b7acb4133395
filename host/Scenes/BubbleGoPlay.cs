// The BubbleGo play prefabs: the game view and its parts (GameControl with the wheel, the cannon and
// the aim tips; beads; props; the result, fail, lottery, shop and gift views).
using System;
using System.Collections.Generic;
using BubbleGo;
using UnityEngine;
using UnityEngine.UI;
using B = Host.Scenes.Build;
using static Host.Scenes.BubbleGoPrefabs;

namespace Host.Scenes
{
    public static class BubbleGoPlay
    {
        public static void Prefabs(Dictionary<string, GameObject> prefabs)
        {
        }
    }
}
