/*
 * A limited-time package offered over the menus (message: the LtoInfo): buying it goes through
 * GameData.BuyLtoInfo and closes the dialog, and one paid in game money shows what it gave (a weapon
 * sale gives its weapon), as the shop does; without the money the shop opens on it. Close goes back.
 */
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;

public class RecommendPackageState : AbsSniperDialogState
{
	private LtoInfo ltoInfo;

	public override void Init()
	{
		AddCompHolder(new NGUICompHolder("recommend_packagepanel", new Vector2(0.5f, 0.5f), Vector2.one));
	}

	public override void Reset(params object[] messages)
	{
		base.Reset(messages);
		if (messages.Length > 0)
		{
			ltoInfo = (LtoInfo)messages[0];
		}
		ltoInfo.Init();
		NGUICompHolder holder = GetCompHolder("recommend_packagepanel");
		NGUIRes.SetIcon(holder.GetComponent<UISprite>("recommend_package_panel01/recommend_package_icon"), ltoInfo.icon);
		holder.GetComponent<UILabel>("recommend_package_panel01/recommend_package_title").text = ltoInfo.name;
		holder.GetComponent<UILabel>("recommend_package_panel01/recommend_package_details").text = ltoInfo.description;
		holder.GetComponent<UILabel>("recommend_package_panel01/recommend_package_sale").text = ltoInfo.discount;
		holder.GetComponent<UILabel>("recommend_package_panel01/recommend_package_price").text = (GameData.ID_USD.Equals(ltoInfo.price) ? "$" : string.Empty) + ltoInfo.price_count;
	}

	public override void OnClick(GameObject go)
	{
		base.OnClick(go);
		switch (go.name)
		{
			case "recommend_package_buybtn":
				if (GameData.Instance.BuyLtoInfo(ltoInfo))
				{
					DoodleLegion.Instance.UILast();
					if (!GameData.ID_USD.Equals(ltoInfo.price))
					{
						LtoInfo bought = ltoInfo;
						List<ItemInfo> items = GameData.Instance.GiveLtoItemInfos(bought);
						Handler.Instance.HandleDelay(() =>
						{
							DoodleLegion.Instance.UINext<RewardState>(bought.name, items);
						}, 0.1f);
					}
				}
				else
				{
					DoodleLegion.Instance.UINext<PaymentState>(ltoInfo.price);
				}
				break;
			case "recommend_package_close":
				DoodleLegion.Instance.UILast();
				break;
		}
	}
}
