/*
 * A weapon offered at a limited-time price (messages: the WeaponInfo and its LtoInfo): the player
 * may look at it in the weapon shop, buy the offer (without the money the shop opens on it), or
 * close the dialog.
 */
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.Unity;

public class RecommendWeaponState : AbsSniperDialogState
{
	private WeaponInfo weaponInfo;
	private LtoInfo ltoInfo;

	public override void Init()
	{
		AddCompHolder(new NGUICompHolder("recommend_weaponpanel", new Vector2(0.5f, 0.5f), Vector2.one));
	}

	public override void Reset(params object[] messages)
	{
		base.Reset(messages);
		// Both the weapon and the offer are needed to replace the stored pair; with fewer
		// messages, the previous weapon and offer are shown again.
		if (messages.Length > 1)
		{
			weaponInfo = (WeaponInfo)messages[0];
			ltoInfo = (LtoInfo)messages[1];
		}
		NGUICompHolder holder = GetCompHolder("recommend_weaponpanel");
		// The icon comes from the item info that has the weapon's ID.
		NGUIRes.SetIcon(holder.GetComponent<UISprite>("recommend_weapon_panel01/recommend_weapon_icon"), GameData.Instance.GetItemInfo(weaponInfo.ID).icon);
		holder.GetComponent<UILabel>("recommend_weapon_panel01/recommend_weapon_title").text = weaponInfo.name;
		holder.GetComponent<UILabel>("recommend_weapon_panel01/recommend_weapon_sale").text = ltoInfo.discount;
		holder.GetComponent<UILabel>("recommend_weapon_panel01/recommend_weapon_price").text = (GameData.ID_USD.Equals(ltoInfo.price) ? "$" : string.Empty) + ltoInfo.price_count;
	}

	public override void OnClick(GameObject go)
	{
		base.OnClick(go);
		switch (go.name)
		{
			case "recommend_weapon_viewbtn":
				// The weapon is copied into a local before UILast, and the delayed callback uses
				// that copy. The weapon shop opens after GetBlackInTime plus 0.1 seconds.
				WeaponInfo shown = weaponInfo;
				DoodleLegion.Instance.UILast();
				Handler.Instance.HandleDelay(() =>
				{
					DoodleLegion.Instance.UINext<WeaponSelectState>(shown);
				}, SingletonScript<BlackUIMask>.Instance.GetBlackInTime() + 0.1f);
				break;
			case "recommend_weapon_buybtn":
				if (GameData.Instance.BuyLtoInfo(ltoInfo))
				{
					// Items bought with game money are given with no reward dialog; a USD price
					// gives nothing here.
					if (!GameData.ID_USD.Equals(ltoInfo.price))
					{
						GameData.Instance.GiveLtoItemInfos(ltoInfo);
					}
					DoodleLegion.Instance.UILast();
				}
				else
				{
					// Without the money, the shop opens on the tab that PaymentState picks for
					// this price id.
					DoodleLegion.Instance.UINext<PaymentState>(ltoInfo.price);
				}
				break;
			case "recommend_weapon_close":
				DoodleLegion.Instance.UILast();
				break;
		}
	}
}
