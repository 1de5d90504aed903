/*
 * Singleton MonoBehaviour that switches between UI states registered by key and tracks the one on
 * screen in CurrentState. Awake runs the base singleton setup and then Init, where a subclass
 * fills uiStates. Next moves forward with PushOut on the old state and PushIn on the new one. Last
 * moves back with PopOut and PopIn, and the Escape key calls Last with no key to return to the
 * current state's LastState. A switch is dropped while IsLocked is set, when the target is already
 * current, or while either state has IsAvailable false, that is, while a transition is still
 * running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jalriNor.UI
{
    /// <summary>
    /// 页面管理器，
    /// </summary>
    public abstract class AbsUIManager<T> : jalriNor.Unity.SingletonScript<T>, IUIManager where T : AbsUIManager<T>
    {
        protected bool isLocked = false;
        protected IUIState currentState;
        /// <summary>
        /// Not created here. Init must assign it before GetState, Next or Last are used.
        /// </summary>
        protected Dictionary<string, IUIState> uiStates;

        public abstract void Init();

        public virtual bool IsLocked
        {
            get
            {
                return isLocked;
            }
            set
            {
                isLocked = value;
            }
        }

        public virtual IUIState CurrentState
        {
            get
            {
                return currentState;
            }
            set
            {
                currentState = value;
            }
        }

        /// <summary>
        /// Throws NullReferenceException while no state is current.
        /// </summary>
        public virtual string CurrentStateKey
        {
            get
            {
                return currentState.Key();
            }
        }

        public override void Awake()
        {
            base.Awake();
            Init();
        }

        public virtual void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                // Back navigation: with no key, Last goes to CurrentState.LastState.
                Last(null, new object[0]);
            }
        }

        public virtual IUIState GetState(string key)
        {
            IUIState state = null;
            // A null or empty key returns null without a lookup, because Dictionary throws on a
            // null key. An unknown key also returns null.
            if (string.IsNullOrEmpty(key))
                return state;
            uiStates.TryGetValue(key, out state);
            return state;
        }

        public virtual void Next(string key, params object[] messages)
        {
            if (IsLocked)
                return;
            IUIState state = null;
            // An unknown key is silently ignored. This overload always uses parallel mode with no
            // callbacks.
            if (uiStates.TryGetValue(key, out state))
            {
                Next(state, null, null, null, null, true, messages);
            }
        }

        public virtual void Next(string key, Action onLastStart, Action onLastFinish, Action onStart, Action onFinish, bool isParallel, params object[] messages)
        {
            if (IsLocked)
                return;
            IUIState state = null;
            if (uiStates.TryGetValue(key, out state))
            {
                Next(state, onLastStart, onLastFinish, onStart, onFinish, isParallel, messages);
            }
        }

        /// <summary>
        /// The incoming state always receives the state it replaces, and uses it to set its
        /// LastState. When isParallel is false, the new state's PushIn starts only from the old
        /// state's onFinish callback. With coroutine states, the outgoing animation therefore
        /// completes before the incoming one begins, and CurrentState changes only at that point.
        /// </summary>
        public virtual void Next(IUIState uiState, Action onLastStart = null, Action onLastFinish = null, Action onStart = null, Action onFinish = null, bool isParallel = true, params object[] messages)
        {
            if (IsLocked)
                return;
            if (currentState != uiState)
            {
                // The current state must be idle and the target must be idle, so calls made during
                // a running transition are dropped.
                if (currentState == null || currentState.IsAvailable)
                {
                    if (uiState != null && uiState.IsAvailable)
                    {
                        if (!isParallel)
                        {
                            if (currentState != null)
                            {
                                currentState.PushOut(uiState, onLastStart, () =>
                                {
                                    if (onLastFinish != null)
                                        onLastFinish();
                                    if (uiState != null)
                                    {
                                        // The outgoing state is captured before CurrentState is
                                        // reassigned, so the incoming state receives the state it
                                        // replaced rather than itself.
                                        IUIState lastState = CurrentState;
                                        CurrentState = uiState;
                                        uiState.PushIn(lastState, onStart, onFinish, messages);
                                    }

                                }, messages);
                            }
                            else if (uiState != null)
                            {
                                // With nothing on screen, PushIn receives null, and the entering
                                // state keeps whatever LastState it already had.
                                AbsUIState lastState = null;
                                CurrentState = uiState;
                                uiState.PushIn(lastState, onStart, onFinish, messages);
                            }

                        }
                        else
                        {
                            // Parallel mode starts PushOut and PushIn back to back and changes
                            // CurrentState immediately. With coroutine states both animate at
                            // once, and onLastFinish and onFinish can arrive in either order.
                            if (CurrentState != null)
                            {
                                CurrentState.PushOut(uiState, onLastStart, onLastFinish, messages);
                            }
                            if (uiState != null)
                            {
                                IUIState lastState = CurrentState;
                                CurrentState = uiState;
                                uiState.PushIn(lastState, onStart, onFinish, messages);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Example: Next from A to B gives B.LastState = A. Escape then calls Last(A): B pops out
        /// and A pops in with B as its argument. Because B.LastState is already A, A keeps its own
        /// LastState.
        /// </summary>
        public virtual void Last(string key = null, params object[] messages)
        {
            if (IsLocked)
                return;
            if (string.IsNullOrEmpty(key))
            {
                if (CurrentState != null && CurrentState.LastState != null)
                {
                    Last(CurrentState.LastState, null, null, null, null, true, messages);
                }
            }
            else
            {
                IUIState state = null;
                if (uiStates.TryGetValue(key, out state))
                {
                    Last(state, null, null, null, null, true, messages);
                }
            }
        }

        public virtual void Last(string key, Action onLastStart, Action onLastFinish, Action onStart, Action onFinish, bool isParallel, params object[] messages)
        {
            if (IsLocked)
                return;
            IUIState state = null;
            if (uiStates.TryGetValue(key, out state))
            {
                Last(state, onLastStart, onLastFinish, onStart, onFinish, isParallel, messages);
            }
        }

        /// <summary>
        /// Mirror of the state-based Next, using PopOut and PopIn, with the same lock, availability
        /// and sequential-versus-parallel rules.
        /// </summary>
        public virtual void Last(IUIState uiState, Action onLastStart = null, Action onLastFinish = null, Action onStart = null, Action onFinish = null, bool isParallel = true, params object[] messages)
        {
            if (IsLocked)
                return;
            if (CurrentState != uiState)
            {
                if (CurrentState == null || CurrentState.IsAvailable)
                {
                    if (uiState != null && uiState.IsAvailable)
                    {
                        if (!isParallel)
                        {
                            if (CurrentState != null)
                            {
                                CurrentState.PopOut(uiState, onLastStart, () =>
                                {
                                    if (onLastFinish != null)
                                        onLastFinish();
                                    if (uiState != null)
                                    {
                                        IUIState lastState = CurrentState;
                                        CurrentState = uiState;
                                        uiState.PopIn(lastState, onStart, onFinish, messages);
                                    }

                                }, messages);
                            }
                            else if (uiState != null)
                            {
                                IUIState lastState = null;
                                CurrentState = uiState;
                                uiState.PopIn(lastState, onStart, onFinish, messages);
                            }

                        }
                        else
                        {
                            if (CurrentState != null)
                            {
                                CurrentState.PopOut(uiState, onLastStart, onLastFinish, messages);
                            }
                            if (uiState != null)
                            {
                                IUIState lastState = CurrentState;
                                CurrentState = uiState;
                                uiState.PopIn(lastState, onStart, onFinish, messages);
                            }
                        }
                    }
                }
            }
        }
    }

}
