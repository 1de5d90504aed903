using jalriNor.Cs;

namespace jalriNor.Tasks
{
	/// <summary>
	/// Runs submitted tasks one after another, each starting when the one before finishes.
	/// </summary>
	public class TaskManager : Singleton<TaskManager>
	{
		public void Submit(params ITask[] tasks)
		{
			for (int i = 0; i < tasks.Length; i++)
			{
				tasks[i].Last = i > 0 ? tasks[i - 1] : null;
				tasks[i].Next = i < tasks.Length - 1 ? tasks[i + 1] : null;
			}
			if (tasks.Length > 0)
			{
				Run(tasks[0]);
			}
		}

		private void Run(ITask task)
		{
			task.Proccess(null, finished =>
			{
				if (finished.Next != null)
				{
					Run(finished.Next);
				}
			});
		}
	}
}
