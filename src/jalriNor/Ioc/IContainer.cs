/*
 * Maps an interface type plus an optional string key to an instance; the [Optional] instance of
 * Register may be left out, which passes default(TInstance).
 */
using System.Runtime.InteropServices;

namespace jalriNor.Ioc
{
    public interface IContainer
    {
        void Register<TInterface, TInstance>([Optional] TInstance instance, string key = null) where TInstance : TInterface;
        void Unregister<TInterface>(string key = null);
        TInterface GetInstance<TInterface>(string key = null);
        void SetIntance<TInterface>(TInterface instance, string key = null);
    }
}
