/*
 * A dialog showing what the player was given: a title and one icon and count per item (the first
 * item view is copied for the others). OK goes back.
 */
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;

public class RewardState : AbsSniperDialogState
{
	public override void Init()
	{
		AddCompHolder(new NGUICompHolder("rewardpanel", new Vector2(0.5f, 0.5f), Vector2.one));
	}

	/// <summary>
	/// messages: string title, List&lt;ItemInfo&gt; items (icon and count of each).
	/// </summary>
	public override void Reset(params object[] messages)
	{
		base.Reset(messages);
		if (messages.Length < 2)
		{
			return;
		}
		NGUICompHolder holder = GetCompHolder("rewardpanel");
		holder.GetComponent<UILabel>("reward_panel01/reward_title").text = (string)messages[0];
		List<ItemInfo> items = (List<ItemInfo>)messages[1];
		Transform itemsTrans = holder.GetChild("reward_panel01/reward_items").transform;
		GameObject template = itemsTrans.GetChild(0).gameObject;
		while (itemsTrans.childCount < items.Count)
		{
			GameObject itemGo = (GameObject)Object.Instantiate(template);
			itemGo.name = template.name;
			itemGo.transform.parent = itemsTrans;
			itemGo.transform.localScale = Vector3.one;
		}
		for (int i = 0; i < itemsTrans.childCount; i++)
		{
			Transform itemTrans = itemsTrans.GetChild(i);
			itemTrans.gameObject.SetActiveRecursively(i < items.Count);
			if (i < items.Count)
			{
				itemTrans.localPosition = new Vector3((i - (items.Count - 1) / 2f) * 120f, 0f, 0f);
				NGUIRes.SetIcon(itemTrans.Find("reward_icon").GetComponent<UISprite>(), items[i].icon);
				itemTrans.Find("reward_nub").GetComponent<UILabel>().text = "x" + items[i].count;
			}
		}
	}

	public override void OnClick(GameObject go)
	{
		base.OnClick(go);
		switch (go.name)
		{
			case "reward_okbtn":
				DoodleLegion.Instance.UILast();
				break;
		}
	}
}
