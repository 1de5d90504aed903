// Stand-in for the Unity player's coroutine scheduler: a coroutine runs at once up to its first yield, then resumes
// as Unity 4 resumes it for what it yielded (a frame, scaled seconds, the end of the frame, another
// coroutine, a download or a scene load). Nested IEnumerators are not run: they wait one frame, as any unknown value.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngineInternal
{
    public static class Scheduler
    {
        public enum Phase { Update, EndOfFrame }

        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Clear() { running.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var c in running.ToArray())
                if (c.owner == (object)owner && match(c)) Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more) { Finish(c); return; }
            c.waitFor = c.routine.Current;
            c.yieldFrame = Time.frameCount;
            var seconds = c.waitFor as WaitForSeconds;
            if (seconds != null) c.resumeTime = Time.time + seconds.seconds;
        }

        static bool Ready(Coroutine c, Phase phase)
        {
            var wait = c.waitFor;
            if (wait is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (phase != Phase.Update) return false;
            if (wait is WaitForSeconds) return Time.time >= c.resumeTime;
            if (wait is Coroutine) return ((Coroutine)wait).done;
            if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
            if (wait is WWW) return ((WWW)wait).isDone;
            return Time.frameCount > c.yieldFrame;
        }

        internal static void Resume(Phase phase)
        {
            foreach (var c in running.ToArray())
            {
                if (c.done || !Ready(c, phase)) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Finish(c); continue; }
                Step(c);
            }
        }
    }
}

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object waitFor;
        internal int yieldFrame;
        internal float resumeTime;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        int frames;
        public bool isDone { get; private set; }
        public float progress { get { return isDone ? 1f : Mathf.Min(0.9f, frames * 0.3f); } }

        /// <summary>A scene load takes a few frames, as a background load does, before it is activated.</summary>
        internal bool ReadyToActivate() { return ++frames > 3; }
        internal void Finish() { isDone = true; }
    }
}
