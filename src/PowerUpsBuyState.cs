/*
 * The buy dialog of one power-up (message: its item id): bought with its first or its second
 * price; when the player lacks that money the shop opens on it. Close goes back.
 */
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;

public class PowerUpsBuyState : AbsSniperDialogState
{
	/// <summary>
	/// Kept between Resets, so a Reset without a message, as after a purchase, redraws the same
	/// item.
	/// </summary>
	private string itemId;

	public override void Init()
	{
		AddCompHolder(new NGUICompHolder("buyitem_01panel", new Vector2(0.5f, 0.5f), Vector2.one));
	}

	public override void Reset(params object[] messages)
	{
		base.Reset(messages);
		if (messages.Length > 0)
		{
			itemId = (string)messages[0];
		}
		NGUICompHolder holder = GetCompHolder("buyitem_01panel");
		// The item is looked up again on every Reset, so the owned count shown after "x" is
		// current.
		ItemInfo itemInfo = GameData.Instance.GetItemInfo(itemId);
		NGUIRes.SetIcon(holder.GetComponent<UISprite>("buyitem_01_panel01/buyitem_01_image01"), itemInfo.icon);
		holder.GetComponent<UILabel>("buyitem_01_panel01/buyitem_01_itemtxt1").text = itemInfo.name;
		holder.GetComponent<UILabel>("buyitem_01_panel01/buyitem_01_itemtxt2").text = itemInfo.tips;
		holder.GetComponent<UILabel>("buyitem_01_panel01/buyitem_01_itemtxt3").text = "x" + itemInfo.count;
		SetPrice(holder, "buyitem_01_panel01/buyitem_01_gold01", "buyitem_01_image02", "buyitem_01_nub02", itemInfo.price, itemInfo.price_count);
		SetPrice(holder, "buyitem_01_panel01/buyitem_01_gold02", "buyitem_01_image03", "buyitem_01_nub03", itemInfo.price2, itemInfo.price2_count);
	}

	private void SetPrice(NGUICompHolder holder, string path, string icon, string count, string priceId, int priceCount)
	{
		// A null or empty price id hides that price's panel; otherwise the panel shows the icon of
		// the currency item and the amount needed.
		ItemInfo priceInfo = string.IsNullOrEmpty(priceId) ? null : GameData.Instance.GetItemInfo(priceId);
		holder.GetChild(path).SetActiveRecursively(priceInfo != null);
		if (priceInfo != null)
		{
			NGUIRes.SetIcon(holder.GetComponent<UISprite>(path + "/" + icon), priceInfo.icon);
			holder.GetComponent<UILabel>(path + "/" + count).text = priceCount.ToString();
		}
	}

	public override void OnClick(GameObject go)
	{
		base.OnClick(go);
		// The item info is looked up on every click, so the price id passed to Buy matches the
		// item's data at that moment.
		ItemInfo itemInfo = GameData.Instance.GetItemInfo(itemId);
		switch (go.name)
		{
			case "buyitem_01_goldbtn01":
				// BuyItemInfo reports success as a bool; Buy either redraws the dialog or opens
				// the shop on the currency of the first price.
				Buy(GameData.Instance.BuyItemInfo(itemId), itemInfo.price);
				break;
			case "buyitem_01_goldbtn02":
				Buy(GameData.Instance.BuyItemInfo2(itemId), itemInfo.price2);
				break;
			case "buyitem_01_close":
				DoodleLegion.Instance.UILast();
				break;
		}
	}

	private void Buy(bool bought, string priceId)
	{
		if (bought)
		{
			// A Reset with no messages keeps itemId and only refreshes the view.
			Reset();
		}
		else
		{
			// PaymentState maps the price id to a tab: the gold tab for gold, and the bucks tab
			// for anything else.
			DoodleLegion.Instance.UINext<PaymentState>(priceId);
		}
	}
}
