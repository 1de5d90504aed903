/*
 * Marker event derived from AbsSniperEvent, carrying no data.
 */
namespace jalriNor.Sniper.Messages
{
	public class HidePlayingEvent : AbsSniperEvent
	{
	}
}
