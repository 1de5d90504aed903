using System;

namespace jalriNor.Tasks
{
	/// <summary>
	/// Starts all its tasks together and finishes when the last of them does.
	/// </summary>
	public class ParallelTask : AbsTask
	{
		private readonly ITask[] tasks;

		public ParallelTask(params ITask[] tasks)
		{
			this.tasks = tasks;
			for (int i = 0; i < tasks.Length; i++)
			{
				tasks[i].Parent = this;
			}
		}

		public override void Proccess(Action<ITask> onStart, Action<ITask> onFinish)
		{
			if (onStart != null)
			{
				onStart(this);
			}
			int remaining = tasks.Length;
			if (remaining == 0)
			{
				if (onFinish != null)
				{
					onFinish(this);
				}
				return;
			}
			for (int i = 0; i < tasks.Length; i++)
			{
				tasks[i].Proccess(null, task =>
				{
					remaining--;
					if (remaining == 0 && onFinish != null)
					{
						onFinish(this);
					}
				});
			}
		}

		// Values set by the tasks of the group are seen after it.
		internal override bool TryGetLocal(string key, out object value)
		{
			if (base.TryGetLocal(key, out value))
			{
				return true;
			}
			for (int i = 0; i < tasks.Length; i++)
			{
				AbsTask task = tasks[i] as AbsTask;
				if (task != null && task.TryGetLocal(key, out value))
				{
					return true;
				}
			}
			return false;
		}
	}
}
