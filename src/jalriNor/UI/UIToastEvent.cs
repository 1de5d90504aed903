/*
 * Carries a toast message as an IEvent: the text, an optional icon, a UIToastType that defaults to
 * Queue, and a display time that defaults to 5.
 */
namespace jalriNor.UI
{
    using jalriNor.Legion.Events;

    public class UIToastEvent : IEvent
    {
        public string content;
        public string icon;
        public UIToastType toastType = UIToastType.Queue;
        public float time = 5f;

        public UIToastEvent(string content, string icon = null, UIToastType toastType = UIToastType.Queue, float time = 5)
        {
            this.content = content;
            this.icon = icon;
            this.toastType = toastType;
            this.time = time;
        }
    }
}
