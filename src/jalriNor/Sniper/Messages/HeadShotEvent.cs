/*
 * Head-shot marker event derived from AbsSniperEvent, carrying no data.
 */
namespace jalriNor.Sniper.Messages
{
	public class HeadShotEvent : AbsSniperEvent
	{
	}
}
