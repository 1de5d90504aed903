/*
 * UI state whose transitions finish inside the call. Each callback overload runs onStart, clears
 * IsAvailable, calls the subclass's abstract transition, restores IsAvailable and then runs
 * onFinish. IsAvailable is therefore false only while the subclass method runs, and onFinish has
 * already run by the time the public method returns. So in AbsUIManager's sequential mode, the
 * next state's PushIn runs within the same call.
 */
using System;
using UnityEngine;
using jalriNor.Cs;

namespace jalriNor.UI
{
    /// <summary>
    /// 非Coroutine方式的State
    /// </summary>
    public abstract class AbsNormalUIState : AbsUIState
    {
        public override void PushIn(IUIState state, Action onStart, Action onFinish, params object[] messages)
        {
            if (onStart != null)
                onStart();
            IsAvailable = false;
            // Same back-link rule as the coroutine states: LastState is kept when the previous
            // state already points back to this one, which prevents A and B from becoming each
            // other's LastState.
            if (state != null && state.LastState != this)
                LastState = state;
            // If the subclass throws, IsAvailable stays false and onFinish does not run.
            PushIn(state, messages);
            IsAvailable = true;
            if (onFinish != null)
                onFinish();
        }

        public abstract void PushIn(IUIState state, params object[] messages);

        /// <summary>
        /// 新的State推出；
        /// </summary>
        public override void PushOut(IUIState state, Action onStart, Action onFinish, params object[] messages)
        {
            if (onStart != null)
                onStart();
            IsAvailable = false;
            PushOut(state, messages);
            IsAvailable = true;
            if (onFinish != null)
                onFinish();
        }

        public abstract void PushOut(IUIState state, params object[] messages);

        public override void PopIn(IUIState state, Action onStart, Action onFinish, params object[] messages)
        {
            if (onStart != null)
                onStart();
            IsAvailable = false;
            // Unlike PushIn, entering backwards does not update LastState here.
            PopIn(state, messages);
            IsAvailable = true;
            if (onFinish != null)
                onFinish();
        }

        public abstract void PopIn(IUIState state, params object[] messages);

        /// <summary>
        /// 自身推出。
        /// </summary>
        public override void PopOut(IUIState state, Action onStart, Action onFinish, params object[] messages)
        {
            if (onStart != null)
                onStart();
            IsAvailable = false;
            PopOut(state, messages);
            IsAvailable = true;
            if (onFinish != null)
                onFinish();
        }

        public abstract void PopOut(IUIState state, params object[] messages);
    }
}
