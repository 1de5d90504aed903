using System;

namespace jalriNor.Legion.Events
{
    /// <summary>
    /// Posts an event to the listeners registered for its type.
    /// </summary>
    public interface IBus
    {
        void Register<T>(Action<T> eventListener);
        void Unregister<T>(Action<T> eventListener);
        void Post<T>(T theEvent);
        void Clear<T>();
        void ClearAll();
    }

    public interface IEvent
    {
    }
}
