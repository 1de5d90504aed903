/*
 * Pairs a callback with a background result so ThreadHandler can queue it and invoke it later on
 * the main thread. ActionCallback casts the object result back to T for a typed Action.
 */
using System;

public abstract class ThreadCallback
{
	public abstract void Callback(object obj);
}

public class CallbackResult
{
	public ThreadCallback threadCallback;
	public object result;

	public CallbackResult(ThreadCallback threadCallback, object result)
	{
		this.threadCallback = threadCallback;
		this.result = result;
	}
}

public class ActionCallback<T> : ThreadCallback
{
	public Action<T> action;

	public ActionCallback(Action<T> action)
	{
		this.action = action;
	}

	public override void Callback(object obj)
	{
		action((T)obj);
	}
}
