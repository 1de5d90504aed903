/*
 * Adapts a Func to RunInThread so that its result is returned boxed as an object.
 */
using System;

public class FuncRunInThread<T> : RunInThread
{
	private Func<T> func;
	
	public FuncRunInThread(Func<T> func)
	{
		this.func = func;
	}

	public override object Run()
	{
		return func();
	}
}
