/*
 * Wraps an enumerator so it can be paused, continued or stopped. It runs either on the Handler
 * singleton via Start, or inline when yielded as a custom coroutine. Yielded AbsCustomCoroutine
 * values are unwrapped recursively, and onFinish reports whether the run ended through Stop.
 */
using System.Collections;
using UnityEngine;

using jalriNor.Unity;

namespace jalriNor.Async
{
	public class CoroutineStoppable : AbsCustomCoroutine
	{
		public delegate void OnFinish(bool manual);

		public event OnFinish onFinish;

		private IEnumerator coroutine;
		private bool isRunning;
		private bool isPaused;
		private bool isStopped;

		public bool IsRunning
		{
			get
			{
				return isRunning;
			}
		}

		public bool IsPaused
		{
			get
			{
				return isPaused;
			}
		}

		public CoroutineStoppable(IEnumerator coroutine, bool autoStart = true)
		{
			this.coroutine = coroutine;
			if (autoStart)
			{
				Start();
			}
		}

		public void Pause()
		{
			isPaused = true;
		}

		public void Continue()
		{
			isPaused = false;
		}

		public void Start()
		{
			if (!isRunning)
			{
				isRunning = true;
				SingletonScript<Handler>.Instance.StartCoroutine(CoroutineWrapper(coroutine));
			}
		}

		public void Stop()
		{
			isStopped = true;
			isRunning = false;
		}

		private IEnumerator CoroutineWrapper(IEnumerator wrapped)
		{
			if (wrapped != null)
			{
				// While paused, the wrapped enumerator is not advanced and one frame is yielded
				// per pass. Stop takes effect at the next check, after the current yield.
				while (!isStopped && (isPaused || wrapped.MoveNext()))
				{
					if (isPaused)
					{
						yield return null;
						continue;
					}

					var current = wrapped.Current;
					if (current is AbsCustomCoroutine)
					{
						var customCoroutine = ((AbsCustomCoroutine)current).CoroutineMethod();
						var customWrapper = CoroutineWrapper(customCoroutine);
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

			// onFinish receives true only when Stop was called, and false when the enumerator
			// simply ran out.
			isRunning = false;
			if (onFinish != null)
			{
				onFinish(isStopped);
			}
		}

		public override IEnumerator CoroutineMethod()
		{
			var coroutineWrapper = CoroutineWrapper(coroutine);
			while (coroutineWrapper.MoveNext())
			{
				yield return coroutineWrapper.Current;
			}
		}
	}
}
