using System;

namespace jalriNor.UI
{
    /// <summary>
    /// A screen of the UI manager: it is prepared once, known by its key, and pushed or popped in and
    /// out with callbacks around each transition.
    /// </summary>
    public interface IUIState
    {
        void Prepare();
        string Key();
        void PushIn(IUIState state, Action onStart, Action onFinish, params object[] messages);
        void PushOut(IUIState state, Action onStart, Action onFinish, params object[] messages);
        void PopIn(IUIState state, Action onStart, Action onFinish, params object[] messages);
        void PopOut(IUIState state, Action onStart, Action onFinish, params object[] messages);
        IUIState LastState { get; set; }
        bool IsAvailable { get; set; }
    }

    public interface IUIManager
    {
    }

    public interface IUISelector<T>
    {
    }

    /// <summary>
    /// The action a UIEvent hands to the UIActionHandler.
    /// </summary>
    public enum UIAction
    {
        None
    }

    public enum UIToastType
    {
        Now,
        Queue
    }
}
