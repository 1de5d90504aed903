/*
 * Runs the action on a new thread and yields one frame at a time until the thread ends. An
 * exception is logged and still marks the work done, so an action that throws also ends the wait.
 */
using System;
using System.Collections;

namespace jalriNor.Async
{
	public class WaitForThreadCoroutine : AbsCustomCoroutine
	{
		private Action actionInThread;

		public WaitForThreadCoroutine(Action actionInThread)
		{
			this.actionInThread = actionInThread;
		}

		public override IEnumerator CoroutineMethod()
		{
			var done = false;

			var thread = new System.Threading.Thread(() =>
			{
				try
				{
					actionInThread();
				}
				catch (Exception e)
				{
					Devs.Logger.E("ThreadHandler:" + e);
				}
				done = true;
			});
			thread.Start();

			while (!done)
			{
				yield return null;
			}
		}
	}
}
