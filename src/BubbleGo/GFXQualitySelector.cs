using UnityEngine;

namespace BubbleGo
{
    /// <summary>
    /// Picks the graphics quality for a platform; GFXQuality drives it.
    /// </summary>
    public abstract class GFXQualitySelector : MonoBehaviour
    {
        public abstract void Initialize();

        public abstract GFXQuality.EQualityLevel InitQuality { get; }

        public abstract GFXQuality.EQualityLevel InitCorrentQuality { get; }

        public virtual void Tick() { }

        public virtual void OnAppPause(bool pause) { }

        public virtual void OnEnterGameMode() { }

        public virtual void OnExitGameMode(GFXQuality.Settings settings) { }
    }
}
