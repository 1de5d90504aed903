// Stand-in for Unity 4's legacy Animation and AnimationState: any clip name has a state (clips are art, 1 s long); states advance lazily by scaled time and stop at the clip's end; poses are not drawn.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        float lastTime = -1f;

        /// <summary>
        /// Any name gets a state; Unity returns null for a clip it lacks.
        /// </summary>
        public AnimationState this[string name] { get { Advance(); return State(name); } }

        AnimationState State(string name)
        {
            var state = states.Find(s => s.stateName == name);
            if (state == null) states.Add(state = new AnimationState(this, name));
            return state;
        }

        /// <summary>
        /// Always true here; Unity returns false when the clip cannot be played.
        /// </summary>
        public bool Play(string animation)
        {
            CrossFade(animation);
            return true;
        }

        public void CrossFade(string animation) { CrossFade(animation, 0.3f); }
        /// <summary>
        /// fadeLength is ignored: weight jumps to 1 at once; Unity blends over that time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength)
        {
            Advance();
            var target = State(animation);
            foreach (var s in states)
                if (s != target && s.layerValue == target.layerValue) s.Halt();
            target.on = true;
            target.weightValue = 1f;
        }

        public void Stop() { Advance(); foreach (var s in states) s.Halt(); }
        public void Stop(string name)
        {
            Advance();
            var state = states.Find(s => s.stateName == name);
            if (state != null) state.Halt();
        }

        public IEnumerator GetEnumerator() { Advance(); return new List<AnimationState>(states).GetEnumerator(); }

        internal void Advance()
        {
            float now = Time.time;
            float dt = lastTime < 0f || now < lastTime ? 0f : now - lastTime;
            lastTime = now;
            bool running = !destroyed && enabled && gameObjectRef != null && gameObjectRef.activeInHierarchy;
            foreach (var s in states)
            {
                if (!s.on) continue;
                if (running) s.timeValue += dt * s.speedValue;
                if (s.timeValue >= AnimationState.ClipLength || s.timeValue < 0f) s.Halt();
            }
        }
    }

    public class AnimationState
    {
        internal const float ClipLength = 1f;
        readonly Animation owner;
        internal readonly string stateName;
        internal bool on;
        internal float timeValue, speedValue = 1f, weightValue;
        internal int layerValue;

        internal AnimationState(Animation owner, string name)
        {
            this.owner = owner;
            stateName = name;
        }

        internal void Halt()
        {
            on = false;
            timeValue = 0f;
        }

        public string name { get { return stateName; } }
        public float length { get { return ClipLength; } }
        public bool enabled { get { owner.Advance(); return on; } set { owner.Advance(); on = value; } }
        public float time { get { owner.Advance(); return timeValue; } set { owner.Advance(); timeValue = value; } }
        public float speed { get { return speedValue; } set { owner.Advance(); speedValue = value; } }
        public float weight { get { return weightValue; } set { weightValue = value; } }
        public int layer { get { return layerValue; } set { layerValue = value; } }

        /// <summary>
        /// Empty, unlike Unity, which limits the state to that transform.
        /// </summary>
        public void AddMixingTransform(Transform mix) { }
    }
}
