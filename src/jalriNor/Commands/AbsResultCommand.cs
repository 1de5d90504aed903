/*
 * Command that Commander runs synchronously, returning its result straight to the caller.
 */
namespace jalriNor.Commands
{
	public abstract class AbsResultCommand<T>
	{
		public abstract T Execute(Commander commander, object obj);
	}
}
