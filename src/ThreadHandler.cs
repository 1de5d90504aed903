/*
 * Runs work on background threads and hands results back to the Unity main thread through three
 * static queues that Update drains: callback results, actions and Unity coroutines. Awake records
 * the main thread id, which the GotoBackgroundThread and GotoMainThread yield objects compare
 * against, so the component must be awake before thread coroutines run. A thread coroutine starts
 * on a pool thread. Yielding one of those objects moves the rest of it to the other thread;
 * yielding anything else hands that value to a Unity coroutine on the main thread, where the
 * coroutine then continues.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

using jalriNor.Unity;

public class ThreadHandler : SingletonScript<ThreadHandler>
{
	private static Queue<CallbackResult> sCallbackResults = new Queue<CallbackResult>();
	private static Queue<Action> sActions = new Queue<Action>();
	private static Queue<IEnumerator> sUnityCoroutines = new Queue<IEnumerator>();

	private static int sMainThreadId;

	public override void Awake()
	{
		base.Awake();
		sMainThreadId = Thread.CurrentThread.ManagedThreadId;
	}

	private void Update()
	{
		if (sCallbackResults != null && sCallbackResults.Count > 0)
		{
			StartCoroutine(RunCallbacks());
		}

		// Only one queued action and one queued Unity coroutine are taken per frame, so a backlog
		// of N entries needs N frames.
		if (sActions != null && sActions.Count > 0)
		{
			Action action;
			lock (sActions)
			{
				action = sActions.Dequeue();
			}
			action();
		}

		if (sUnityCoroutines != null && sUnityCoroutines.Count > 0)
		{
			IEnumerator enumerator;
			lock (sUnityCoroutines)
			{
				enumerator = sUnityCoroutines.Dequeue();
			}
			StartCoroutine(enumerator);
		}
	}

	/// <summary>
	/// Runs one callback per frame; a callback that throws is logged and the loop moves on to the
	/// next.
	/// </summary>
	private IEnumerator RunCallbacks()
	{
		while (sCallbackResults != null && sCallbackResults.Count > 0)
		{
			lock (sCallbackResults)
			{
				try
				{
					var callbackResult = sCallbackResults.Dequeue();
					callbackResult.threadCallback.Callback(callbackResult.result);
				}
				catch (Exception e)
				{
					jalriNor.Devs.Logger.E("ThreadHandler:" + e);
				}
			}
			yield return 0;
		}
	}

	private void Enqueue(ThreadCallback callback, object result)
	{
		lock (sCallbackResults)
		{
			sCallbackResults.Enqueue(new CallbackResult(callback, result));
		}
	}

	private CallbackResult Dequeue()
	{
		lock (sCallbackResults)
		{
			return sCallbackResults.Dequeue();
		}
	}

	public void Run(RunInThread runInThread, ThreadCallback callback)
	{
		var thread = new System.Threading.Thread(() =>
		{
			var result = runInThread.Run();
			Enqueue(callback, result);
		});

		thread.Start();
	}

	public void Run(Action runInThread)
	{
		Run<int>(() =>
		{
			runInThread();
			return 0;
		});
	}

	public void Run<T>(Func<T> runInThread)
	{
		Run(runInThread, null);
	}

	/// <summary>
	/// If func throws, the error is logged and the callback is still queued with a null result;
	/// with a null callback nothing is queued.
	/// </summary>
	public void Run<T>(Func<T> runInThread, Action<T> callback)
	{
		var thread = new System.Threading.Thread(() =>
		{
			object result = null;
			try
			{
				result = new FuncRunInThread<T>(runInThread).Run();
			}
			catch (Exception e)
			{
				jalriNor.Devs.Logger.E("ThreadHandler:" + e);
			}

			try
			{
				if (callback != null)
				{
					Enqueue(new ActionCallback<T>(callback), result);
				}
			}
			catch (Exception e)
			{
				jalriNor.Devs.Logger.E("ThreadHandler:" + e);
			}
		});
		thread.Start();
	}

	public void StartThreadCoroutine(IEnumerator coroutine)
	{
		ThreadPool.QueueUserWorkItem(state =>
		{
			MoveNext(coroutine);
		});
	}

	/// <summary>
	/// Takes the first step on the calling pool thread; CheckType then decides where each later
	/// step runs.
	/// </summary>
	private static void MoveNext(IEnumerator coroutine)
	{
		jalriNor.Devs.Logger.D("CurrentId:" + System.Threading.Thread.CurrentThread.ManagedThreadId);
		if (coroutine.MoveNext())
		{
			CheckType(coroutine, () =>
			{
				MoveNext(coroutine);
			});
		}
	}

	/// <summary>
	/// A Goto object takes over the stepping itself. Any other yielded value, including null, is
	/// queued so that a main-thread Unity coroutine waits on it before the next step.
	/// </summary>
	private static void CheckType(IEnumerator coroutine, Action onFinish)
	{
		var current = coroutine.Current;
		jalriNor.Devs.Logger.D(current + ":" + System.Threading.Thread.CurrentThread.ManagedThreadId);
		if (current is AbsGotoThread)
		{
			((AbsGotoThread)current).GotoThread(coroutine, onFinish);
		}
		else
		{
			lock (sUnityCoroutines)
			{
				sUnityCoroutines.Enqueue(ReturnUnityCoroutine(coroutine, onFinish));
			}
		}
	}

	private static IEnumerator ReturnUnityCoroutine(IEnumerator coroutine, Action onFinish)
	{
		// Yielding the value to Unity performs the wait on the main thread, so the following
		// MoveNext, and any steps up to the next Goto object, also run there.
		yield return coroutine.Current;
		if (coroutine.MoveNext())
		{
			try
			{
				CheckType(coroutine, onFinish);
			}
			catch (Exception e)
			{
				jalriNor.Devs.Logger.E(e);
			}
		}
		else
		{
			onFinish();
		}
	}

	public abstract class AbsThreadCoroutineState
	{
	}

	public abstract class AbsGotoThread : AbsThreadCoroutineState
	{
		public int timeoutMs;
		public const int DEFAULT_TIMEOUT_MS = 10000;
		public abstract void GotoThread(IEnumerator coroutine, Action onFinish);
	}
	
	public class GotoBackgroundThread : AbsGotoThread
	{
		public GotoBackgroundThread(int timeout = DEFAULT_TIMEOUT_MS)
		{
			this.timeoutMs = timeout;
		}

		public override void GotoThread(IEnumerator coroutine, Action onFinish)
		{
			// Already off the main thread, the next step runs inline on this thread; from the main
			// thread it is moved to a pool thread.
			if (Thread.CurrentThread.ManagedThreadId != sMainThreadId)
			{
				if (coroutine.MoveNext())
				{
					CheckType(coroutine, onFinish);
				}
				else
				{
					onFinish();
				}
			}
			else
			{
				ThreadPool.QueueUserWorkItem(state =>
				{
					if (coroutine.MoveNext())
					{
						CheckType(coroutine, onFinish);
					}
					else
					{
						onFinish();
					}
				});
			}
		}
	}

	public class GotoMainThread : AbsGotoThread
	{
		public GotoMainThread(int timeout = DEFAULT_TIMEOUT_MS)
		{
			this.timeoutMs = timeout;
		}

		public override void GotoThread(IEnumerator coroutine, Action onFinish)
		{
			// From another thread, the next step is wrapped as an action for Update to run on the
			// main thread; on the main thread it continues inline.
			if (Thread.CurrentThread.ManagedThreadId != sMainThreadId)
			{
				lock (sActions)
				{
					sActions.Enqueue(() =>
					{
						if (coroutine.MoveNext())
						{
							CheckType(coroutine, () =>
							{
								onFinish();
							});
						}
						else
						{
							onFinish();
						}
					});
				}
			}
			else
			{
				if (coroutine.MoveNext())
				{
					CheckType(coroutine, onFinish);
				}
				else
				{
					onFinish();
				}
			}
		}
	}
}
