/*
 * Contracts for tutorials that link to a following tutorial and to a manager holding the current
 * one.
 */
namespace jalriNor.Tutorials
{
    public interface ITutorial
    {
        void StartTutorial();
        void EndTutorial();
        ITutorial NextTutorial { get; set; }
        ITutorialManager TutorialManager { get; set; }
        bool IsDone { get; }
    }

    public interface ITutorialManager
    {
        ITutorial CurrentTutorial { get; set; }
    }
}
