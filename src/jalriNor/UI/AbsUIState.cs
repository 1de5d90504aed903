/*
 * Base for a UI screen state. It keeps the state it was entered from in LastState for back
 * navigation, plus an IsAvailable flag that AbsUIManager checks before switching. Key, Prepare and
 * the four transitions are left to subclasses. IsAvailable starts true, so a new state can be
 * entered right away.
 */
using System;
using UnityEngine;
using jalriNor.Cs;

namespace jalriNor.UI
{
    /// <summary>
    /// 可根据逻辑需求在state中嵌套state，以实现state切换时的系列过渡效果。
    /// </summary>
    public abstract class AbsUIState : IUIState
    {
        protected AbsUIState lastState;
        protected bool isAvailable = true;

        public abstract void Prepare();
        public abstract string Key();
        public abstract void PushIn(IUIState state, Action onStart, Action onFinish, params object[] messages);
        public abstract void PushOut(IUIState state, Action onStart, Action onFinish, params object[] messages);

        /// <summary>
        /// UIManager进入自身前，进行的流程，前为自身上一state，后为null
        /// </summary>
        public abstract void PopIn(IUIState state, Action onStart, Action onFinish, params object[] messages);

        /// <summary>
        /// UIManager离开自身后，进行的流程，前为null，后为自身下一state
        /// </summary>
        public abstract void PopOut(IUIState state, Action onStart, Action onFinish, params object[] messages);

        public virtual IUIState LastState
        {
            get
            {
                return lastState;
            }
            set
            {
                // A null value is stored as null; any IUIState that does not derive from
                // AbsUIState throws InvalidCastException.
                lastState = (AbsUIState)value;
            }
        }

        public virtual bool IsAvailable
        {
            get
            {
                return isAvailable;
            }
            set
            {
                isAvailable = value;
            }
        }
    }
}
