/*
 * Base for chainable commands: when a command finishes, it calls OnExecuteEnd, which runs its
 * nextCommand directly with the same object. CoroutineCommand runs an enumerator on the Commander
 * and calls OnExecuteEnd only once that inner coroutine has completed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using jalriNor.Unity;
using jalriNor.Devs;


namespace jalriNor.Commands
{
	public abstract class AbsCommand
	{
		public AbsCommand nextCommand;

		public abstract void Execute(Commander commander, object obj);

		public virtual void OnExecuteEnd(Commander commander, object obj)
		{
			if (nextCommand != null)
			{
				nextCommand.Execute(commander, obj);
			}
		}
	}

	public class CoroutineCommand : AbsCommand
	{
		IEnumerator enumerator;

		public CoroutineCommand(IEnumerator enumerator)
		{
			this.enumerator = enumerator;
		}
		
		public override void Execute(Commander commander, object obj)
		{
			commander.StartCoroutine(ExecuteC(commander, obj));
		}

		private IEnumerator ExecuteC(Commander commander, object obj)
		{
			// Yielding the nested StartCoroutine waits for the enumerator to complete before the
			// chain continues.
			yield return commander.StartCoroutine(enumerator);
			OnExecuteEnd(commander, obj);
		}
		
		public override void OnExecuteEnd(Commander commander, object obj)
		{
			if (nextCommand != null)
			{
				nextCommand.Execute(commander, obj);
			}
		}
	}
}
