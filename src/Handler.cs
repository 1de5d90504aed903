/*
 * Singleton MonoBehaviour with three jobs: running registered per-frame actions, draining actions
 * queued from other threads onto the main thread, and driving coroutines. Those coroutines may
 * yield AbsCustomCoroutine objects, run in sequence, or fire an action after a delay. Update calls
 * every registered update action before emptying the main-thread queue.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

using jalriNor.Unity;
using jalriNor.Async;

public class Handler : SingletonScript<Handler>
{
	private List<Action> updateActions = new List<Action>();
	private Queue<Action> mainThreadActions = new Queue<Action>();

	private void Update()
	{
		for (var i = 0; i < updateActions.Count; i++)
		{
			updateActions[i]();
		}

		// The whole queue is emptied in one frame, including actions added while it drains. Only
		// the dequeue is locked, so other threads may keep enqueuing.
		while (mainThreadActions.Count > 0)
		{
			Action action;
			lock (mainThreadActions)
			{
				action = mainThreadActions.Dequeue();
			}
			if (action != null)
			{
				action();
			}
		}
	}

	public void AddUpdateAction(Action action)
	{
		if (!updateActions.Contains(action))
		{
			updateActions.Add(action);
		}
	}

	public void RemoveUpdateAction(Action action)
	{
		if (updateActions.Contains(action))
		{
			updateActions.Remove(action);
		}
	}

	public void StartCoroutineCustom(IEnumerator coroutine)
	{
		StartCoroutine(CoroutineCustomC(coroutine));
	}

	/// <summary>
	/// A yielded AbsCustomCoroutine is replaced by its own enumerator, wrapped recursively, so
	/// nested custom waits run inline before the outer coroutine resumes.
	/// </summary>
	private IEnumerator CoroutineCustomC(IEnumerator coroutine)
	{
		while (coroutine.MoveNext())
		{
			var current = coroutine.Current;
			if (current is AbsCustomCoroutine)
			{
				var customCoroutine = ((AbsCustomCoroutine)current).CoroutineMethod();
				var customWrapper = CoroutineCustomC(customCoroutine);
				while (customWrapper.MoveNext())
				{
					yield return customWrapper.Current;
				}
			}
			else
			{
				yield return current;
			}
		}
	}

	public void HandleInMainThread(Action action)
	{
		lock (mainThreadActions)
		{
			mainThreadActions.Enqueue(action);
		}
	}

	public void Handle(params IEnumerator[] coroutines)
	{
		StartCoroutine(HandleC(coroutines));
	}

	/// <summary>
	/// Runs the given enumerators one after another inside a single Unity coroutine, forwarding
	/// each yielded value.
	/// </summary>
	private IEnumerator HandleC(params IEnumerator[] coroutines)
	{
		for (var i = 0; i < coroutines.Length; i++)
		{
			var coroutine = coroutines[i];
			while (coroutine.MoveNext())
			{
				yield return coroutine.Current;
			}
		}
	}
	
	public void HandleDelay(Action action, float time, bool isRealTime = true)
	{
		StartCoroutine(HandleDelayC(action, time, isRealTime));
	}

	private IEnumerator HandleDelayC(Action action, float time, bool isRealTime = true)
	{
		// Real time uses WaitForRealSeconds, which ignores Time.timeScale; otherwise
		// WaitForSeconds waits in scaled time. An exception from the action is logged.
		if (isRealTime)
		{
			var coroutine= (new WaitForRealSeconds(time)).CoroutineMethod();
			while (coroutine != null && coroutine.MoveNext())
			{
				yield return coroutine.Current;
			}
		}
		else
		{
			yield return new WaitForSeconds(time);
		}
		
		if (action != null)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				jalriNor.Devs.Logger.E("Handler:" + e);
			}
		}
	}
}
