/*
 * Puts a Bus behind the router. The singleton EventProvider implements IBus by forwarding each
 * call to its private Bus, and it registers three actions that unpack routed data and call back
 * into it. Each action implements IAction_Void_1 only, so it must be reached through Route<T>,
 * which supplies the event type used to cast data[0].
 */
using System;
using jalriNor.Cs;
using jalriNor.Legion.Events;

namespace jalriNor.Legion.Routers.Common
{
    public class EventProvider : AbsSingletonProvider<EventProvider>, IBus
    {
        public const string PROVIDER_EVENT = "PROVIDER_EVENT";
        public const string ACTION_EVENT_REGISTER = "ACTION_EVENT_REGISTER";
        public const string ACTION_EVENT_UNREGISTER = "ACTION_EVENT_UNREGISTER";
        public const string ACTION_EVENT_POST = "ACTION_EVENT_POST";
        
        private IBus bus;
        public EventProvider()
        {
            bus = new Bus();
            // Called here because the AbsSingletonProvider constructor does not register actions.
            RegisterActions();
        }
        
        protected override void RegisterActions()
        {
            RegisterAction(ACTION_EVENT_REGISTER,new EventRegisterAction(this));
            RegisterAction(ACTION_EVENT_UNREGISTER,new EventUnregisterAction(this));
            RegisterAction(ACTION_EVENT_POST,new EventPostAction(this));
        }

        public void Register<T>(Action<T> eventListener)
        {
            bus.Register<T>(eventListener);
        }

        public void Unregister<T>(Action<T> eventListener)
        {
            bus.Unregister<T>(eventListener);
        }

        public void Post<T>(T theEvent)
        {
            bus.Post<T>(theEvent);
        }

        public void Clear<T>()
        {
            bus.Clear<T>();
        }

        public void ClearAll()
        {
            bus.ClearAll();
        }
    }

    public abstract class AbsEventAction
    {
        protected EventProvider provider;
        public AbsEventAction(EventProvider provider)
        {
            this.provider = provider;
        }
    }

    public class EventRegisterAction : AbsEventAction, Action.IAction,Action.IAction_Void_1
    {
        public EventRegisterAction(EventProvider provider) : base(provider)
        {  
        }

        public void Act<T1>(params object[] data)
        {
            // data[0] must be exactly an Action<T1>; a delegate of another type throws
            // InvalidCastException, and empty data throws IndexOutOfRangeException.
            provider.Register((Action<T1>)data[0]);
        }
    }
    
    
    public class EventUnregisterAction : AbsEventAction, Action.IAction,Action.IAction_Void_1
    {
        public EventUnregisterAction(EventProvider provider) : base(provider)
        {  
        }

        public void Act<T1>(params object[] data)
        {
            // Removal works only with a delegate equal to the registered one, because Bus finds it
            // with List.Contains.
            provider.Unregister((Action<T1>)data[0]);
        }
    }
    
    public class EventPostAction : AbsEventAction, Action.IAction,Action.IAction_Void_1
    {
        public EventPostAction(EventProvider provider) : base(provider)
        {  
        }

        public void Act<T1>(params object[] data)
        {
            // T1 picks the listener list. For EventPost<int>(5), data is [5] boxed, (int) unboxes
            // it, and the Action<int> listeners run.
            provider.Post((T1)data[0]);
        }
    }
}
