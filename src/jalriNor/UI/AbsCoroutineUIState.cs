/*
 * UI state whose four transitions (push in, push out, pop in and pop out) run as coroutines on the
 * shared Handler, so a subclass can animate over several frames. Each callback overload starts a
 * wrapper coroutine. The wrapper runs onStart, clears IsAvailable, re-yields every step of the
 * subclass's coroutine, then restores IsAvailable and runs onFinish. The public call returns
 * before the transition ends, so onFinish is the only signal of completion. AbsUIManager refuses
 * to switch while either state involved has IsAvailable false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;

namespace jalriNor.UI
{
    /// <summary>
    /// 可根据逻辑需求在state中嵌套state，以实现state切换时的系列过渡效果。
    /// </summary>
    public abstract class AbsCoroutineUIState : AbsUIState
    {

        public override void PushIn(IUIState state, Action onStart, Action onFinish, params object[] messages)
        {
            jalriNor.Unity.SingletonScript<global::Handler>.Instance.StartCoroutineCustom(PushInC(state, onStart, onFinish, messages));
        }

        /// <summary>
        /// The state passed in is the one being left. It becomes LastState so that going back can
        /// return to it.
        /// </summary>
        protected virtual IEnumerator PushInC(IUIState state, Action onStart, Action onFinish, params object[] messages)
        {
            if (onStart != null)
                onStart();
            // LastState is left alone when the previous state already points back here. For
            // example, A pushes to B and B.LastState becomes A. When B then pushes back to A,
            // B.LastState is A, so A keeps its own LastState and the back navigation does not
            // bounce between A and B.
            if (state != null && state.LastState != this)
                LastState = state;
            IsAvailable = false;
            // The subclass coroutine is stepped by hand and each value is re-yielded, so the
            // wrapper regains control right after the final step to restore IsAvailable.
            IEnumerator coroutine = PushIn(state, messages);
            while (coroutine.MoveNext())
            {
                yield return coroutine.Current;
            }
            // This line is reached only if the subclass coroutine ends without throwing; an
            // exception from MoveNext leaves IsAvailable false.
            IsAvailable = true;
            if (onFinish != null)
                onFinish();
        }

        public abstract IEnumerator PushIn(IUIState state, params object[] messages);

        /// <summary>
        /// 新的State推出；
        /// </summary>
        /// <param name="state">新的State；</param>
        public override void PushOut(IUIState nextState, Action onStart, Action onFinish, params object[] messages)
        {
            jalriNor.Unity.SingletonScript<global::Handler>.Instance.StartCoroutineCustom(PushOutC(nextState, onStart, onFinish, messages));
        }

        /// <summary>
        /// Leaving transitions do not touch LastState, so the outgoing state keeps its own back
        /// link.
        /// </summary>
        protected virtual IEnumerator PushOutC(IUIState nextState, Action onStart, Action onFinish, params object[] messages)
        {
            if (onStart != null)
                onStart();
            IsAvailable = false;
            IEnumerator coroutine = PushOut(nextState, messages);
            while (coroutine.MoveNext())
            {
                yield return coroutine.Current;
            }
            IsAvailable = true;
            if (onFinish != null)
                onFinish();
        }

        public abstract IEnumerator PushOut(IUIState state, params object[] messages);

        public override void PopIn(IUIState state, Action onStart, Action onFinish, params object[] messages)
        {
            jalriNor.Unity.SingletonScript<global::Handler>.Instance.StartCoroutineCustom(PopInC(state, onStart, onFinish, messages));
        }

        protected virtual IEnumerator PopInC(IUIState state, Action onStart, Action onFinish, params object[] messages)
        {
            if (onStart != null)
                onStart();
            // Same back-link rule as in PushInC, applied when this state is entered backwards.
            if (state != null && state.LastState != this)
                LastState = state;
            IsAvailable = false;
            IEnumerator coroutine = PopIn(state, messages);
            while (coroutine.MoveNext())
            {
                yield return coroutine.Current;
            }
            IsAvailable = true;
            if (onFinish != null)
                onFinish();
        }

        public abstract IEnumerator PopIn(IUIState state, params object[] messages);

        /// <summary>
        /// 自身推出。
        /// </summary>
        /// <param name="state">新的State</param>
        public override void PopOut(IUIState nextState, Action onStart, Action onFinish, params object[] messages)
        {
            jalriNor.Unity.SingletonScript<global::Handler>.Instance.StartCoroutineCustom(PopOutC(nextState, onStart, onFinish, messages));
        }

        protected virtual IEnumerator PopOutC(IUIState nextState, Action onStart, Action onFinish, params object[] messages)
        {
            if (onStart != null)
                onStart();
            IsAvailable = false;
            IEnumerator coroutine = PopOut(nextState, messages);
            while (coroutine.MoveNext())
            {
                yield return coroutine.Current;
            }
            IsAvailable = true;
            if (onFinish != null)
                onFinish();
        }

        public abstract IEnumerator PopOut(IUIState state, params object[] messages);
    }
}
