/*
 * The power-up shop: the three power-ups with how many the player has; choosing one opens its buy
 * dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;

public class PowerUpsState : AbsSniperPanelState
{
	public override void Init()
	{
		AddCompHolder(new NGUICompHolder("powerupshoppanel", new Vector2(0.5f, 0.5f), Vector2.one));
		AddCompHolder(new TopBarHolder("main_topbar", new Vector2(0.5f, 0.5f), Vector2.one, false));
	}

	public override void Reset(params object[] messages)
	{
		base.Reset(messages);
		// The messages are passed on to the top bar as well.
		GetCompHolder("main_topbar").Reset(messages);
		NGUICompHolder holder = GetCompHolder("powerupshoppanel");
		List<ItemInfo> powerUps = GameData.Instance.GetPowerUps();
		// Power-up i fills the panel numbered i + 1; for example, the first fills
		// "powerupshop_itempanel01".
		for (int i = 0; i < powerUps.Count; i++)
		{
			string path = "powerupshop_itempanel0" + (i + 1);
			NGUIRes.SetIcon(holder.GetComponent<UISprite>(path + "/powerupshop_packge01"), powerUps[i].icon);
			holder.GetComponent<UILabel>(path + "/powerupshop_packgetitle01").text = powerUps[i].name;
			holder.GetComponent<UILabel>(path + "/powerupshop_packgetitle02").text = powerUps[i].tips;
			// This count is the number of the power-up the player holds, refreshed each time the
			// panel is reset.
			holder.GetComponent<UILabel>(path + "/powerupshop_nub01").text = "x" + powerUps[i].count;
			// The item ID stored on the button becomes the buy dialog's message, which reads it
			// back as a string id.
			holder.GetComponent<NGUIClick>(path + "/powerupshop_goldbtn03").obj = powerUps[i].ID;
		}
	}

	public override void OnClick(GameObject go)
	{
		base.OnClick(go);
		switch (go.name)
		{
			case "powerupshop_goldbtn03":
				// The buy dialog is pushed on top of this panel, so closing it with UILast returns
				// here.
				DoodleLegion.Instance.UINext<PowerUpsBuyState>(go.GetComponent<NGUIClick>().obj);
				break;
		}
	}

	/// <summary>
	/// This panel shows and hides no ads.
	/// </summary>
	public override void OnShowAds()
	{
	}

	public override void OnHideAds()
	{
	}
}
