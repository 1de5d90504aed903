using System;

namespace jalriNor.Tasks
{
	/// <summary>
	/// A step of a task chain: Last/Next link the chain, Parent is the parallel group holding it,
	/// and Get/Set share values along the chain.
	/// </summary>
	public interface ITask
	{
		void Proccess(Action<ITask> onStart, Action<ITask> onFinish);

		ITask Last { get; set; }

		ITask Next { get; set; }

		ITask Parent { get; set; }

		T Get<T>(string key);

		void Set<T>(string key, T value);
	}
}
