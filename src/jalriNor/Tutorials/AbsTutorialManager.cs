/*
 * Unity component that owns the tutorial steps and tracks which one is running. GetOrNew returns a
 * step of the requested type from its list, or builds one with the parameterless constructor,
 * binds it to this manager and keeps it. StartTutorials links the given steps in argument order
 * through NextTutorial and starts the first one; each step sets CurrentTutorial itself when it
 * starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jalriNor.Tutorials
{
    public abstract class AbsTutorialManager : MonoBehaviour, ITutorialManager
    {
        public ITutorial currentTutorial;
        public List<ITutorial> tutorials = new List<ITutorial>();

        public ITutorial CurrentTutorial
        {
            get
            {
                return currentTutorial;
            }
            set
            {
                currentTutorial = value;
            }
        }

        /// <summary>
        /// Returns false when no step is current or when the current step has already been saved as
        /// done.
        /// </summary>
        public virtual bool IsRunning()
        {
            if (currentTutorial == null)
                return false;
            if (currentTutorial.IsDone)
                return false;
            return true;
        }

        /// <summary>
        /// If several stored steps are of type T, the loop keeps the last match.
        /// </summary>
        public T GetOrNew<T>() where T : ITutorial
        {
            T tutorial = default(T);
            for (int i = 0; i < tutorials.Count; i++)
            {
                ITutorial t = tutorials[i];
                if (t is T)
                    tutorial = (T)t;
            }

            if (tutorial == null)
            {
                tutorial = Activator.CreateInstance<T>();
                tutorial.TutorialManager = this;
                tutorials.Add(tutorial);
            }
            return tutorial;
        }

        public void StartTutorials(params ITutorial[] tutorials)
        {
            for (int i = 0; i < tutorials.Length; i++)
            {
                ITutorial tutorial = tutorials[i];
                tutorial.TutorialManager = this;
                // The last step gets no NextTutorial here, so it keeps whatever link it already
                // had.
                if (i < tutorials.Length - 1)
                {
                    tutorial.NextTutorial = tutorials[i + 1];
                }
            }
            if (tutorials != null && tutorials.Length > 0)
            {
                tutorials[0].StartTutorial();
            }
        }
    }

}
