/*
 * Singleton component that shows toast messages one at a time from a list. Start registers
 * OnToastEvent for UIToastEvent and OnDestroy removes it. A Queue toast is appended to the list. A
 * Now toast stops the running ProcessC, hides the toast on screen and goes to the head of the
 * list. CheckAndProcess starts ProcessC for the head only when nothing is showing. ProcessC shows
 * the toast, waits its time, hides it (removing it from the list) and then checks again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion;

namespace jalriNor.UI
{
    public abstract class AbsUIToaster<T> : jalriNor.Unity.SingletonScript<T> where T : AbsUIToaster<T>
    {
        /// <summary>
        /// The toast currently on screen, or null when none is. CheckAndProcess uses it as the
        /// gate.
        /// </summary>
        protected UIToastEvent uiToastEvent;
        /// <summary>
        /// Pending toasts, plus the one on screen until it is hidden; index 0 is always the next
        /// toast to process.
        /// </summary>
        protected List<UIToastEvent> uiToastEvents = new List<UIToastEvent>();

        public virtual void Start()
        {
            Singleton<DoodleLegion>.Instance.EventRegister<UIToastEvent>(OnToastEvent);
        }

        public virtual void OnDestroy()
        {
            Singleton<DoodleLegion>.Instance.EventUnregister<UIToastEvent>(OnToastEvent);
        }

        public virtual void Show(UIToastEvent ute)
        {
            try
            {
                uiToastEvent = ute;
                OnShow(ute);
            }
            catch (Exception e)
            {
                jalriNor.Devs.Logger.D(e);
            }
        }

        public virtual void Hide(UIToastEvent ute)
        {
            try
            {
                OnHide(ute);
                if (uiToastEvent == ute)
                {
                    uiToastEvent = null;
                }
                // Removes the first matching entry and does nothing if the toast is absent.
                uiToastEvents.Remove(ute);
            }
            catch (Exception e)
            {
                jalriNor.Devs.Logger.D(e);
            }
        }

        private void CheckAndProcess()
        {
            if (uiToastEvents.Count > 0 && uiToastEvent == null)
            {
                UIToastEvent ute = uiToastEvents[0];
                // Started by name, because Unity's StopCoroutine with a string only stops
                // coroutines that were started by that string.
                StartCoroutine("ProcessC", ute);
            }
        }

        public virtual IEnumerator ProcessC(UIToastEvent ute)
        {
            Show(ute);
            yield return new WaitForSeconds(ute.time);
            Hide(ute);
            CheckAndProcess();
        }

        public abstract void OnShow(UIToastEvent uiToastEvent);

        public abstract void OnHide(UIToastEvent uiToastEvent);

        public void OnToastEvent(UIToastEvent ute)
        {
            lock (uiToastEvents)
            {
                switch (ute.toastType)
                {
                    case UIToastType.Now:
                        // When nothing is showing, Hide receives null, so OnHide must accept null.
                        StopCoroutine("ProcessC");
                        Hide(uiToastEvent);
                        // The interrupted toast was removed by Hide, so inserting at index 0 makes
                        // the new toast the next one CheckAndProcess picks up.
                        uiToastEvents.Insert(0, ute);
                        break;
                    case UIToastType.Queue:
                        uiToastEvents.Add(ute);
                        break;
                    default:
                        break;
                }
            }
            // Also runs for unknown toast types, which adds nothing to the list but can still
            // start the next queued toast.
            CheckAndProcess();
        }
    }
}
