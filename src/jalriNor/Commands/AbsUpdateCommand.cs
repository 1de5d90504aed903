/*
 * Command that lives as a component on a Commander child object, so it is reused across executions
 * and can keep state between them.
 */
using UnityEngine;

namespace jalriNor.Commands
{
	public abstract class AbsUpdateCommand : MonoBehaviour
	{
		public AbsCommand nextCommand;

		public abstract void Execute(Commander commander, object obj);

		public void OnExecuteEnd(Commander commander, object obj)
		{
			if (nextCommand != null)
			{
				nextCommand.Execute(commander, obj);
			}
		}
	}
}
