/*
 * The energy dialog, opened when a mission needs more energy than the player has: refilling costs
 * the energy's price for each missing point; without that money the shop opens on it. Close goes
 * back.
 */
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;

public class EnergyState : AbsSniperDialogState
{
	public override void Init()
	{
		AddCompHolder(new NGUICompHolder("energy_01panel", new Vector2(0.5f, 0.5f), Vector2.one));
	}

	public override void Reset(params object[] messages)
	{
		base.Reset(messages);
		NGUICompHolder holder = GetCompHolder("energy_01panel");
		ItemInfo energy = GameData.Instance.GetItemInfo(GameData.ID_ENERGY);
		NGUIRes.SetIcon(holder.GetComponent<UISprite>("energy_01_panel01/energy_01_image01"), energy.icon);
		holder.GetComponent<UILabel>("energy_01_panel01/energy_01_itemtxt1").text = energy.count + "/" + energy.count_limit;
		NGUIRes.SetIcon(holder.GetComponent<UISprite>("energy_01_panel01/energy_01_gold03"), GameData.Instance.GetItemInfo(energy.price).icon);
		holder.GetComponent<UILabel>("energy_01_panel01/energy_01_nub01").text = GameData.Instance.GetEnergyCostCount().ToString();
	}

	public override void OnClick(GameObject go)
	{
		base.OnClick(go);
		switch (go.name)
		{
			case "energy_01_goldbtn01":
				if (GameData.Instance.FillEnergy())
				{
					DoodleLegion.Instance.UILast();
				}
				else
				{
					DoodleLegion.Instance.UINext<PaymentState>(GameData.Instance.GetItemInfo(GameData.ID_ENERGY).price);
				}
				break;
			case "energy_01_close":
				DoodleLegion.Instance.UILast();
				break;
		}
	}
}
