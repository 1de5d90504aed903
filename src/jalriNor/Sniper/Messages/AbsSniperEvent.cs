/*
 * Empty abstract base that the sniper event classes in this namespace derive from.
 */
namespace jalriNor.Sniper.Messages
{
	public abstract class AbsSniperEvent
	{
	}
}
