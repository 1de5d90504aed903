using System;
using System.Collections.Generic;

namespace jalriNor.Tasks
{
	/// <summary>
	/// Keeps the chain links and the values a task sets. Get looks in this task, then back along
	/// the chain (earlier tasks, then the enclosing group and the tasks before it).
	/// </summary>
	public abstract class AbsTask : ITask
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public virtual ITask Last { get; set; }

		public virtual ITask Next { get; set; }

		public virtual ITask Parent { get; set; }

		public abstract void Proccess(Action<ITask> onStart, Action<ITask> onFinish);

		public T Get<T>(string key)
		{
			for (ITask task = this; task != null; task = task.Last ?? task.Parent)
			{
				AbsTask absTask = task as AbsTask;
				object value;
				if (absTask != null && absTask.TryGetLocal(key, out value))
				{
					return (T)value;
				}
			}
			return default(T);
		}

		public void Set<T>(string key, T value)
		{
			values[key] = value;
		}

		internal virtual bool TryGetLocal(string key, out object value)
		{
			return values.TryGetValue(key, out value);
		}
	}
}
