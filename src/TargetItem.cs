/*
 * Pop-up target. WakeUp shifts it by up to one unit either way on x and tweens its rotation from
 * 90° about x to zero over 0.5 s. An OnHit message tweens it back to 90° over 0.1 s and raises
 * both a per-group kill counter and the overall kill count before the base handler runs.
 */
using System;
using UnityEngine;
using jalriNor.Cs;
using static jalriNor.Excel.SpawnInfo;
using jalriNor.Sniper.Messages;

public class TargetItem : AbsSpawnItem
{
	public TweenRotation tweenRotation;

	public override void WakeUp()
	{
		base.WakeUp();
		try
		{
			Vector3 position = base.transform.position;
			position.x += UnityEngine.Random.Range(-1f, 1f);
			base.transform.position = position;
			this.tweenRotation.from = new Vector3(90f, 0f, 0f);
			this.tweenRotation.to = new Vector3(0f, 0f, 0f);
			this.tweenRotation.duration = 0.5f;
			this.tweenRotation.ResetToBeginning();
			this.tweenRotation.enabled = true;
		}
		catch (Exception)
		{
		}
	}

	public override void Handle<T>(IMessageHandler source, SwitchMessage<MessageType, T> switchMessage, params object[] messages)
	{
		switchMessage.Case(MessageType.OnHit, delegate(Vector3 position, Vector3 normal)
		{
			// Exceptions here, such as one from an unset tween or a null group_id, are swallowed,
			// so base.Handle still receives the message.
			try
			{
				this.tweenRotation.from = new Vector3(0f, 0f, 0f);
				this.tweenRotation.to = new Vector3(90f, 0f, 0f);
				this.tweenRotation.duration = 0.1f;
				this.tweenRotation.ResetToBeginning();
				this.tweenRotation.enabled = true;
				// The key uses the group id up to its first dot, so a group_id of "3.2" gives
				// "group_3_killed".
				string key = string.Format("group_{0}_killed", this.spawnInfo.group_id.Split(new char[]
				{
					'.'
				})[0]);
				GameContext.Instance.SetKv<int>(key, GameContext.Instance.GetKv<int>(key) + 1);
				GameContext.Instance.og_kill_count++;
			}
			catch (Exception)
			{
			}
		});
		base.Handle(source, switchMessage, messages);
	}
}
