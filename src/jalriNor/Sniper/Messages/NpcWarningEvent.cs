/*
 * Warning event whose id, content text and show flag are all set by the constructor; C_UNDERATTACK
 * is a ready-made content string.
 */
namespace jalriNor.Sniper.Messages
{
	public class NpcWarningEvent : AbsSniperEvent
	{
		public const string C_UNDERATTACK = "Your are under attack!";

		public string id;

		public string content;

		public bool show;

		public NpcWarningEvent(string id, string content, bool show)
		{
			this.id = id;
			this.content = content;
			this.show = show;
		}
	}
}
