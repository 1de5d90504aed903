/*
 * The weapons of one type in the weapon shop, side by side in its scroll: name and icon, the
 * selected one highlighted and the equipped one marked.
 */
using UnityEngine;
using jalriNor.Excel;

public class WeaponInfoAdapter : jalriNor.UI.AbsListAdapter<WeaponInfo>
{
	public Transform rootTrans;
	public int selectedIndex;

	public override void ResetView(int index, GameObject view)
	{
		WeaponInfo weaponInfo = GetItem(index);
		UISprite bg = view.GetComponent<UISprite>();
		view.transform.localPosition = new Vector3(index * bg.width, 0f, 0f);
		bg.spriteName = index == selectedIndex ? "btn_03_P" : "btn_03";
		GetChild<UILabel>(view, "weaponshop_01_weaponname1").text = weaponInfo.name;
		NGUIRes.SetIcon(GetChild<UISprite>(view, "weaponshop_01_weapon01"), GameData.Instance.GetItemInfo(weaponInfo.ID).icon);
		GetChild<UISprite>(view, "weaponshop_01_equip01").enabled = weaponInfo.IsEquiped();
	}

	public override Transform GetTransform()
	{
		return rootTrans;
	}
}
