/*
 * The shop: the offered package and the six packs of bucks and of gold, one tab each. A pack is
 * bought through the platform's billing (bucks pack i is purchase i, gold pack i is 6 + i), which
 * credits it later through SniperUnityHandler; the package through GameData.BuyLtoInfo, and one paid in
 * game money shows what it gave (a weapon sale gives its weapon through GameData.GiveLtoItemInfos).
 */
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;

public class PaymentState : AbsSniperPanelState
{
	public const string TAB_PACKAGE = "Package";

	/// <summary>
	/// Kept between Resets, so a Reset with no message draws the tab chosen last; the shop first
	/// opens on the package.
	/// </summary>
	private string tab = TAB_PACKAGE;
	/// <summary>
	/// Filled by ResetPackage and bought by the package button in OnClick.
	/// </summary>
	private LtoInfo ltoInfo;

	public override void Init()
	{
		AddCompHolder(new NGUICompHolder("buckgoldshoptabpanel", new Vector2(0.5f, 0.5f), Vector2.one));
		AddCompHolder(new NGUICompHolder("buckgoldshoppanel", new Vector2(0.5f, 0.5f), Vector2.one));
		AddCompHolder(new NGUICompHolder("shoppanel", new Vector2(0.5f, 0.5f), Vector2.one));
		AddCompHolder(new TopBarHolder("main_topbar", new Vector2(0.5f, 0.5f), Vector2.one, false));
	}

	public override void OnClick(GameObject go)
	{
		base.OnClick(go);
		switch (go.name)
		{
			case "buckgoldshop_btn06":
				Reset(TAB_PACKAGE);
				break;
			case "buckgoldshop_btn06_bucks":
				Reset(GameData.ID_BUCKS);
				break;
			case "buckgoldshop_btn06_golds":
				Reset(GameData.ID_GOLDS);
				break;
			case "buckgoldshop_goldbtn03":
				// The index is the slot that ResetPacks stored on the button; on the gold tab the
				// third slot (index 2) buys purchase 8, on the bucks tab purchase 2.
				int index = (int)go.GetComponent<NGUIClick>().obj;
				DoodlePlatform.Purchase(tab == GameData.ID_GOLDS ? 6 + index : index);
				break;
			case "shop_goldbtn03":
				if (GameData.Instance.BuyLtoInfo(ltoInfo))
				{
					// A package priced in USD opens no reward dialog here.
					if (!GameData.ID_USD.Equals(ltoInfo.price))
					{
						DoodleLegion.Instance.UINext<RewardState>(ltoInfo.name, GameData.Instance.GiveLtoItemInfos(ltoInfo));
					}
				}
				else
				{
					// Without the money, Reset goes to the tab of the lacking currency: the gold
					// tab for a gold price, and the bucks tab for any other price id.
					Reset(ltoInfo.price);
				}
				break;
		}
	}

	/// <summary>
	/// messages: none (the tab shown last), or the tab: "Package", "item02" (gold) or any other
	/// item id, which shows the bucks.
	/// </summary>
	public override void Reset(params object[] messages)
	{
		base.Reset(messages);
		GetCompHolder("main_topbar").Reset();
		if (messages.Length > 0)
		{
			string id = (string)messages[0];
			// Any id other than "Package" or the gold id falls back to the bucks tab; for example
			// "item02" opens gold and "item01" opens bucks.
			tab = id == TAB_PACKAGE || id == GameData.ID_GOLDS ? id : GameData.ID_BUCKS;
		}
		bool package = tab == TAB_PACKAGE;
		NGUICompHolder tabHolder = GetCompHolder("buckgoldshoptabpanel");
		tabHolder.GetComponent<UISprite>("buckgoldshop_stylebtn01/buckgoldshop_btn06").spriteName = package ? "btn_06_P" : "btn_06";
		tabHolder.GetComponent<UISprite>("buckgoldshop_stylebtn02/buckgoldshop_btn06_bucks").spriteName = tab == GameData.ID_BUCKS ? "btn_06_P" : "btn_06";
		tabHolder.GetComponent<UISprite>("buckgoldshop_stylebtn03/buckgoldshop_btn06_golds").spriteName = tab == GameData.ID_GOLDS ? "btn_06_P" : "btn_06";
		// Exactly one of the two panels is active: the package panel or the pack panel.
		GetCompHolder("shoppanel").go.SetActiveRecursively(package);
		GetCompHolder("buckgoldshoppanel").go.SetActiveRecursively(!package);
		if (package)
		{
			ResetPackage();
		}
		else
		{
			ResetPacks(tab == GameData.ID_GOLDS);
		}
	}

	private void ResetPackage()
	{
		NGUICompHolder holder = GetCompHolder("shoppanel");
		// Only the first of the offered packages is shown.
		ltoInfo = GameData.Instance.GetOfferingLtoInfos()[0];
		ltoInfo.Init();
		NGUIRes.SetIcon(holder.GetComponent<UISprite>("shop_itempanel01/shop_packge01"), ltoInfo.icon);
		holder.GetComponent<UILabel>("shop_itempanel01/shop_packgetitle01").text = ltoInfo.name;
		holder.GetComponent<UILabel>("shop_itempanel01/shop_details").text = ltoInfo.description;
		holder.GetComponent<UILabel>("shop_itempanel01/shop_sale01").text = ltoInfo.discount;
		// The "$" sign is added only for a USD price; a price in game money shows the bare count.
		holder.GetComponent<UILabel>("shop_itempanel01/shop_nub03").text = (GameData.ID_USD.Equals(ltoInfo.price) ? "$" : string.Empty) + ltoInfo.price_count;
	}

	private void ResetPacks(bool golds)
	{
		NGUICompHolder holder = GetCompHolder("buckgoldshoppanel");
		List<Bucks> bucksList = GameData.Instance.SelectAll<Bucks>();
		List<Golds> goldsList = GameData.Instance.SelectAll<Golds>();
		int count = golds ? goldsList.Count : bucksList.Count;
		float extra = GameData.Instance.GetCurrentVipInfo().diamond_extra;
		// There are six fixed slots: slots past the list's count are hidden, and a list longer
		// than six shows only its first six packs.
		for (int i = 0; i < 6; i++)
		{
			string path = "buckgoldshop_itempanel0" + (i + 1);
			holder.GetChild(path).SetActiveRecursively(i < count);
			if (i < count)
			{
				NGUIRes.SetIcon(holder.GetComponent<UISprite>(path + "/buckgoldshop_moneyicon01"), golds ? goldsList[i].icon : bucksList[i].icon);
				// The shown amount is the pack's count times the VIP extra, truncated; for example
				// 99 with an extra of 1.1 gives 108.9, which shows as 108.
				holder.GetComponent<UILabel>(path + "/buckgoldshop_packgetitle01").text = ((int)((golds ? goldsList[i].count : bucksList[i].count) * extra)).ToString();
				holder.GetComponent<UILabel>(path + "/buckgoldshop_nub03").text = golds ? goldsList[i].price_dollars : bucksList[i].price_dollars;
				// The slot index goes on the button for OnClick to turn into a purchase id.
				holder.GetComponent<NGUIClick>(path + "/buckgoldshop_goldbtn03").obj = i;
			}
		}
	}

	/// <summary>
	/// The shop shows and hides no ads.
	/// </summary>
	public override void OnShowAds()
	{
	}

	public override void OnHideAds()
	{
	}
}
