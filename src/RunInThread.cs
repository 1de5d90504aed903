/*
 * Base for work that ThreadHandler runs on a new thread, returning its result as an object.
 */
using jalriNor.Devs;

public abstract class RunInThread
{
	public abstract object Run();
}
