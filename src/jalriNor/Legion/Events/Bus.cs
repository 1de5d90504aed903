/*
 * An in-memory event bus that keeps one listener list per event type in a Hashtable keyed by
 * typeof(T). GetEventListeners creates a list on first use, so registering, posting or clearing an
 * unseen type allocates an empty list. Every public method catches exceptions and logs them
 * through Logger.E instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using jalriNor.Devs;


namespace jalriNor.Legion.Events
{
    public class Bus : IBus
    {
        /// <summary>
        /// Maps each Type to a List&lt;Action&lt;T&gt;&gt; of that same T. Entries are removed only
        /// by ClearAll, since Clear&lt;T&gt; empties a list but keeps it.
        /// </summary>
        private Hashtable eventsTable;

        public Bus()
        {
            eventsTable = new Hashtable();
        }

        public void Register<T>(Action<T> eventListener)
        {
            try
            {
                List<Action<T>> eventListeners = this.GetEventListeners<T>();
                this.Register<T>(eventListener, eventListeners);
            }
            catch (Exception ex)
            {
                Logger.E(ex);
            }
        }

        public void Unregister<T>(Action<T> eventListener)
        {
            try
            {
                List<Action<T>> eventListeners = this.GetEventListeners<T>();
                this.Unregister<T>(eventListener, eventListeners);
            }
            catch (Exception ex)
            {
                Logger.E(ex);
            }
        }

        private void Register<T>(Action<T> eventListener, List<Action<T>> eventListeners)
        {
            try
            {
                // Delegate equality is used, so registering the same method on the same target
                // twice keeps a single entry.
                if (!eventListeners.Contains(eventListener))
                {
                    eventListeners.Add(eventListener);
                }
            }
            catch (Exception ex)
            {
                Logger.E(ex);
            }
        }

        private void Unregister<T>(Action<T> eventListener, List<Action<T>> eventListeners)
        {
            try
            {
                if (eventListeners.Contains(eventListener))
                {
                    eventListeners.Remove(eventListener);
                }
            }
            catch (Exception ex)
            {
                Logger.E(ex);
            }
        }

        public void Post<T>(T theEvent)
        {
            try
            {
                List<Action<T>> eventListeners = this.GetEventListeners<T>();
                // Listeners run newest first. Iterating backwards lets a listener remove itself:
                // with [A, B, C], C runs at i=2 and may unregister, leaving [A, B], and i=1 still
                // runs B. Listeners added during a post land past i and wait for the next post.
                for (int i = eventListeners.Count - 1; i >= 0; i--)
                {
                    // The per-listener try lets the remaining listeners still run after one
                    // throws.
                    try
                    {
                        Action<T> @delegate = eventListeners[i];
                        @delegate(theEvent);
                    }
                    catch (Exception ex)
                    {
                        Logger.E(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.E(ex);
            }
        }

        private List<Action<T>> GetEventListeners<T>()
        {
            try
            {
                if (this.eventsTable[typeof(T)] == null)
                {
                    List<Action<T>> list = new List<Action<T>>();
                    this.eventsTable[typeof(T)] = list;
                    return list;
                }
                return (List<Action<T>>)this.eventsTable[typeof(T)];
            }
            catch (Exception ex)
            {
                Logger.E(ex);
            }
            // Reached only after an exception. Callers then throw NullReferenceException inside
            // their own try, which is logged.
            return null;
        }

        public void Clear<T>()
        {
            try
            {
                List<Action<T>> eventListeners = this.GetEventListeners<T>();
                eventListeners.Clear();
            }
            catch (Exception ex)
            {
                Logger.E(ex);
            }
        }

        public void ClearAll()
        {
            try
            {
                // Drops every type's list, so later calls start from freshly created empty lists.
                this.eventsTable.Clear();
            }
            catch (Exception ex)
            {
                Logger.E(ex);
            }
        }
    }
}
