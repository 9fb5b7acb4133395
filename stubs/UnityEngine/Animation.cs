// Stand-in for the Unity engine: Animation, Animator and ParticleSystem, which remember the state
// that was set or played and animate nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationState
    {
        public float speed { get; set; } = 1f;
    }

    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name]
        {
            // Creates a state for an unknown name, where Unity returns null.
            get { if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState(); return s; }
        }
        public string clipPlaying { get; private set; }
        public WrapMode wrapMode { get; set; }
        public bool Play() { clipPlaying = "default"; return true; }
        /// <summary>
        /// Always true; Unity returns false when no clip has that name.
        /// </summary>
        public bool Play(string animation) { clipPlaying = animation; return true; }
        public void Stop() { clipPlaying = null; }
    }

    public class Animator : Behaviour
    {
        public string state { get; private set; }
        public void Play(string stateName) { state = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
    }

    public partial class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public Color startColor { get; set; } = Color.white;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public interface ICanvasRaycastFilter
    {
    }
}
