using System;
using System.Collections;

namespace jalriNor.Tasks
{
	/// <summary>
	/// A task that runs as a coroutine on the Handler and finishes when the coroutine ends.
	/// </summary>
	public abstract class AbsCoroutineTask : AbsTask
	{
		public abstract IEnumerator OnProccess();

		public override void Proccess(Action<ITask> onStart, Action<ITask> onFinish)
		{
			if (onStart != null)
			{
				onStart(this);
			}
			Handler.Instance.StartCoroutine(ProccessC(onFinish));
		}

		private IEnumerator ProccessC(Action<ITask> onFinish)
		{
			IEnumerator coroutine = OnProccess();
			while (coroutine.MoveNext())
			{
				yield return coroutine.Current;
			}
			if (onFinish != null)
			{
				onFinish(this);
			}
		}
	}
}
