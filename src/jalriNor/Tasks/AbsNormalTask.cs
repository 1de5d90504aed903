using System;

namespace jalriNor.Tasks
{
	/// <summary>
	/// A task that does its work at once.
	/// </summary>
	public abstract class AbsNormalTask : AbsTask
	{
		public abstract void OnProccess();

		public override void Proccess(Action<ITask> onStart, Action<ITask> onFinish)
		{
			if (onStart != null)
			{
				onStart(this);
			}
			OnProccess();
			if (onFinish != null)
			{
				onFinish(this);
			}
		}
	}
}
