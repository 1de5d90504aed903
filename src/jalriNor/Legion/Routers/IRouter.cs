namespace jalriNor.Legion.Routers
{
    /// <summary>
    /// Routes an action name to the provider that holds the action, with or without a result.
    /// </summary>
    public interface IRouter
    {
        void RegisterProvider(string providerName, IProvider provider);
        void Route(string actionName, params object[] data);
        void Route<T1>(string actionName, params object[] data);
        TResult RouteWithResult<TResult>(string actionName, params object[] data);
        TResult RouteWithResult<TResult, T1>(string actionName, params object[] data);
    }

    /// <summary>
    /// Holds actions by name.
    /// </summary>
    public interface IProvider
    {
        void RegisterAction(string actionName, Action.IAction action);
        void UnregisterAction(string actionName);
        Action.IAction GetAction(string actionName);
    }
}
