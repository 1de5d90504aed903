/*
 * The VIP levels on the player info VIP page: icon, name, description and the points each needs,
 * the level reached highlighted.
 */
using UnityEngine;
using jalriNor.Excel;

public class VipInfoAdapter : jalriNor.UI.AbsListAdapter<VipInfo>
{
	public Transform rootTrans;
	public UITable uiTable;

	public override void ResetView(int index, GameObject view)
	{
		VipInfo vipInfo = GetItem(index);
		GetChild<UISprite>(view, "VIP_vipicon01").spriteName = "vip_" + (index + 1);
		GetChild<UILabel>(view, "VIP_vip011").text = vipInfo.name;
		GetChild<UILabel>(view, "VIP_vip012").text = vipInfo.description;
		GetChild<UILabel>(view, "VIP_nub03").text = vipInfo.vip_point.ToString();
		GetChild<UILabel>(view, "VIP_vip011").color = index + 1 == GameData.Instance.GetCurrentVipInfoIndex() ? Color.yellow : Color.white;
	}

	public override void Reset()
	{
		base.Reset();
		uiTable.repositionNow = true;
	}

	public override Transform GetTransform()
	{
		return rootTrans;
	}
}
