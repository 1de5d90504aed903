/*
 * Base for one tutorial step whose completion is saved in PlayerPrefs under "T_" plus the concrete
 * class name, so a finished step stays finished across sessions. Steps chain through NextTutorial.
 * Starting a step that is already done jumps straight to EndTutorial, so starting the first step
 * walks past every finished step until it reaches one that is not done. After the last step ends,
 * the manager's CurrentTutorial is cleared.
 */
using UnityEngine;

namespace jalriNor.Tutorials
{
    public abstract class AbsTutorial : ITutorial
    {
        protected ITutorialManager tutorialManager;
        protected ITutorial nextTutorial;

        public abstract void OnStart();
        public abstract void OnEnd();

        public virtual void StartTutorial()
        {
            if (IsDone)
            {
                EndTutorial();
            }
            else
            {
                if (TutorialManager != null)
                {
                    TutorialManager.CurrentTutorial = this;
                }
                OnStart();
            }
        }

        public virtual void EndTutorial()
        {
            if (!IsDone)
            {
                // IsDone is set before OnEnd, so if OnEnd calls EndTutorial again, the guard stops
                // OnEnd from running a second time.
                IsDone = true;
                OnEnd();
            }

            if (NextTutorial != null)
            {
                NextTutorial.StartTutorial();
            }
            else if (TutorialManager != null)
            {
                TutorialManager.CurrentTutorial = null;
            }
        }

        public virtual ITutorial NextTutorial
        {
            get
            {
                return nextTutorial;
            }
            set
            {
                nextTutorial = value;
            }
        }

        public ITutorialManager TutorialManager
        {
            get
            {
                return tutorialManager;
            }
            set
            {
                tutorialManager = value;
            }
        }

        public virtual string Key
        {
            get { return "T_" + GetType().Name; }
        }

        public virtual bool IsDone
        {
            get
            {
                // A key that was never saved reads as 0, so a new step counts as not done.
                return PlayerPrefs.GetInt(Key, 0) == 1;
            }
            set
            {
                PlayerPrefs.SetInt(Key, value ? 1 : 0);
            }
        }
    }
}
