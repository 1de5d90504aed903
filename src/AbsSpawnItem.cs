using System.Collections.Generic;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Sniper.Core;
using jalriNor.Sniper.Messages;

/// <summary>
/// An item made from a spawn row: woken by SpawnManager, then it runs the row's AI triggers
/// (time, notify, custom event and game context triggers) each frame.
/// </summary>
public class AbsSpawnItem : AbsItem
{
	public SpawnInfo spawnInfo;

	public bool awake;

	/// <summary>
	/// Applies the row's "more" fields and parses its AI triggers.
	/// </summary>
	public void LoadFromSpawnInfo()
	{
		if (!string.IsNullOrEmpty(spawnInfo.more))
		{
			SpawnInfo.FromMore(spawnInfo.more, this);
		}
		if (spawnInfo.ai_triggers != null)
		{
			spawnInfo.Init();
		}
	}

	/// <summary>
	/// Shows the item and starts its spawn clock; an item with a parentPath rides on that item.
	/// </summary>
	public virtual void WakeUp()
	{
		gameObject.SetActiveRecursively(true);
		enabled = true;
		if (spawnInfo != null)
		{
			spawnInfo.generateTime = 0;
		}
		if (!string.IsNullOrEmpty(parentPath) && parentItem == null)
		{
			parentItem = SpawnManager.Instance.GetSpawnItem(parentPath);
			if (parentItem != null)
			{
				transform.parent = parentItem.transform;
			}
		}
	}

	public virtual void Update()
	{
		if (spawnInfo == null || !awake)
		{
			return;
		}
		// The item's clock runs from the frame after it woke, once its own wake-up has run.
		SpawnInfo.AbsAITrigger aiTrigger = spawnInfo.NextAITrigger();
		if (aiTrigger != null)
		{
			OnAITrigger(aiTrigger);
		}
		spawnInfo.Update();
	}

	public virtual void OnAITrigger(SpawnInfo.AbsAITrigger aiTrigger)
	{
		aiTrigger.Triggered();
	}

	public override void Handle<T>(IMessageHandler source, SwitchMessage<MessageType, T> switchMessage, params object[] messages)
	{
		switchMessage.Case<string>(MessageType.OnEventTrigger, OnEventTrigger);
		base.Handle(source, switchMessage, messages);
	}

	/// <summary>
	/// Starts the clock of "E_x+n" triggers and fires the "E_x" ones at once; once an event
	/// has been taken up, the item's timed triggers stop.
	/// </summary>
	private void OnEventTrigger(string key)
	{
		if (spawnInfo == null || spawnInfo.aiTriggers == null)
		{
			return;
		}
		bool known = false;
		if (spawnInfo.eventTimes.ContainsKey(key))
		{
			spawnInfo.eventTimes[key] = 0;
			known = true;
		}
		List<SpawnInfo.AbsAITrigger> aiTriggers = spawnInfo.FindAITriggersByEvent(key);
		for (int i = 0; i < aiTriggers.Count; i++)
		{
			SpawnInfo.AbsAITrigger aiTrigger = aiTriggers[i];
			known = true;
			if (!aiTrigger.once || !aiTrigger.triggered)
			{
				OnAITrigger(aiTrigger);
			}
		}
		if (known)
		{
			spawnInfo.EventTriggered();
		}
	}
}
