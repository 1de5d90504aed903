/*
 * Exposes a singleton IContainer that forwards every call unchanged to the container SetContainer
 * last supplied. SetContainer must run before any other call, because until then the field is null
 * and each forward throws NullReferenceException.
 */
using System.Runtime.InteropServices;
using jalriNor.Cs;

namespace jalriNor.Ioc
{
    public class ContainerGlobal : Singleton<ContainerGlobal>, IContainer
    {
        private IContainer container;

        /// <summary>
        /// Passing a new container later replaces the whole store, and nothing registered in the
        /// old one carries over.
        /// </summary>
        public void SetContainer(IContainer container)
        {
            this.container = container;
        }

        public void Register<TInterface, TInstance>([Optional] TInstance instance, string key = null) where TInstance : TInterface
        {
            container.Register<TInterface, TInstance>(instance,key);
        }

        public void Unregister<TInterface>(string key = null)
        {
            container.Unregister<TInterface>(key);
        }

        public TInterface GetInstance<TInterface>(string key = null)
        {
            return container.GetInstance<TInterface>(key);
        }

        public void SetIntance<TInterface>(TInterface instance, string key = null)
        {
            container.SetIntance(instance,key);
        }
    }
}
