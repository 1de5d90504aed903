/*
 * The bar at the top of the menus: the player's gold, bucks, energy, level with its progress and
 * VIP level, read from the data and shown again whenever an item changes; its level button, which
 * opens the player's info; and its back buttons, hidden on the main menu.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;

public class TopBarHolder : NGUICompHolder
{
	private bool isMain;

	public TopBarHolder(string prefabName, Vector2 relativeOffset, Vector2 relativeSize, bool isMain) : base(prefabName, relativeOffset, relativeSize)
	{
		this.isMain = isMain;
	}

	public override void Init()
	{
		base.Init();
		Singleton<DoodleLegion>.Instance.EventRegister<ItemInfo>(OnItemInfo);
	}

	public override void Destroy()
	{
		Singleton<DoodleLegion>.Instance.EventUnregister<ItemInfo>(OnItemInfo);
		base.Destroy();
	}

	private void OnItemInfo(ItemInfo itemInfo)
	{
		if (go.activeInHierarchy)
		{
			Reset();
		}
	}

	public override void Reset(params object[] messages)
	{
		GameData gameData = GameData.Instance;
		GetComponent<UILabel>("main_panelgold01/main_gold_num").text = gameData.GetItemInfo(GameData.ID_GOLDS).count.ToString();
		GetComponent<UILabel>("main_panelmoney01/main_cash_num").text = gameData.GetItemInfo(GameData.ID_BUCKS).count.ToString();
		ItemInfo energy = gameData.GetItemInfo(GameData.ID_ENERGY);
		GetComponent<UILabel>("main_energy/main_energy01").text = energy.count + "/" + energy.count_limit;
		GetComponent<UILabel>("main_levelpanel/main_levellabel").text = "Lv." + gameData.GetCurrentLevelup().level;
		GetComponent<UISprite>("main_levelpanel/main_progress").fillAmount = gameData.GetLevelupProgress();
		GetComponent<UISprite>("main_vip_icon").spriteName = "vip_" + gameData.GetCurrentVipInfoIndex();
		GetChild("main_backpanel").SetActive(!isMain);
	}

	public override void OnClick(GameObject go)
	{
		switch (go.name)
		{
			case "main_backbutton":
			case "main_backbutton1":
				Singleton<DoodleLegion>.Instance.UILast();
				break;
			case "main_levelbutton":
				Singleton<DoodleLegion>.Instance.UINext<PlayerInfoState>();
				break;
		}
	}
}
