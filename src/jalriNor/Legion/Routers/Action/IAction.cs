/*
 * IAction marks anything a provider may hold. The Void forms return nothing and the Result forms
 * return object, with IAction_Result grouping the latter. The digit is the number of type
 * parameters on Act or ActWithResult (0 to 4). Every form takes its arguments as params object[],
 * so an action casts each data element itself, and a cast fails at run time when the router passes
 * the wrong kind of value.
 */
namespace jalriNor.Legion.Routers.Action
{
    /// <summary>
    /// An action that a provider holds; the router casts it to the form it is routed in.
    /// </summary>
    public interface IAction
    {
    }

    public interface IAction_Void_0 : IAction
    {
        void Act(params object[] data);
    }

    public interface IAction_Void_1 : IAction
    {
        void Act<T1>(params object[] data);
    }

    public interface IAction_Void_2 : IAction
    {
        void Act<T1, T2>(params object[] data);
    }

    public interface IAction_Void_3 : IAction
    {
        void Act<T1, T2, T3>(params object[] data);
    }

    public interface IAction_Void_4 : IAction
    {
        void Act<T1, T2, T3, T4>(params object[] data);
    }

    public interface IAction_Result : IAction
    {
    }

    public interface IAction_Result_0 : IAction_Result
    {
        object ActWithResult(params object[] data);
    }

    public interface IAction_Result_1 : IAction_Result
    {
        object ActWithResult<T1>(params object[] data);
    }

    public interface IAction_Result_2 : IAction_Result
    {
        object ActWithResult<T1, T2>(params object[] data);
    }

    public interface IAction_Result_3 : IAction_Result
    {
        object ActWithResult<T1, T2, T3>(params object[] data);
    }

    public interface IAction_Result_4 : IAction_Result
    {
        object ActWithResult<T1, T2, T3, T4>(params object[] data);
    }
}
