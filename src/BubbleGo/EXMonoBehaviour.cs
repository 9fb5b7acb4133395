using UnityEngine;

namespace BubbleGo
{
    /// <summary>
    /// Base of the game's scripts: the engine's messages call the EX methods, which the scripts
    /// override. An instance made while Preloading is set (the loading screen's warm-up copies)
    /// runs none of them.
    /// </summary>
    public class EXMonoBehaviour : MonoBehaviour
    {
        public static bool Preloading = false;

        private bool preloaded;

        private void Awake()
        {
            preloaded = Preloading;
            if (!preloaded) EXAwake();
        }

        private void Start()
        {
            if (!preloaded) EXStart();
        }

        private void Update()
        {
            if (!preloaded) EXUpdate();
        }

        private void FixedUpdate()
        {
            if (!preloaded) EXFixedUpdate();
        }

        private void LateUpdate()
        {
            if (!preloaded) EXLateUpdate();
        }

        private void OnDestroy()
        {
            if (!preloaded) EXOnDestroy();
        }

        public virtual void EXAwake() { }
        public virtual void EXStart() { }
        public virtual void EXUpdate() { }
        public virtual void EXFixedUpdate() { }
        public virtual void EXLateUpdate() { }
        public virtual void EXOnDestroy() { }
    }
}
