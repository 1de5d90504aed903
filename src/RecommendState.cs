/*
 * Shows a dialog listing a mission's requirements against the current weapon and offering ways to
 * meet them. Reset expects messages[0] to be a WeaponInfo and messages[1] to be a list of
 * RecommendInfo. It picks a random recommended weapon of the same type, asks the weapon which part
 * to upgrade, and drops a trailing explode-bullet, unlimited-bullet or eagle-eye entry. It then
 * fills up to three requirement icons and shows and centres only the applicable buttons. Each
 * action button closes the dialog with UILast and, after 0.1 s, opens the matching screen using
 * the fields Reset stored.
 */
using System; using UnityEngine; using System.Collections; using System.Collections.Generic;
using jalriNor.Legion.UI;
using jalriNor.UI;
using jalriNor.Excel;
using jalriNor.Unity;
using jalriNor.Cs;
using jalriNor.Legion;

public class RecommendState : AbsSniperDialogState {
	
	private WeaponInfo currentWeaponInfo;
	private WeaponInfo recommendWeaponInfo;
	private List<MissionInfo.RecommendInfo> recommendInfos;
	/// <summary>
	/// Part name returned by Check; when it is empty, Upgrade only closes the dialog.
	/// </summary>
	private string recommendPart = string.Empty;
	/// <summary>
	/// Set only in the default (item) branch of SetRecommendInfos; the power-up button does nothing
	/// while it is null.
	/// </summary>
	private ItemInfo powerUpInfo;
	
	public override void Init ()
	{
		AddCompHolder(new NGUICompHolder("recommend_01panel", new Vector2(.5f,.5f), Vector2.one));
	}
	
	public override void Reset (params object[] messages)
	{
		base.Reset (messages);
		currentWeaponInfo = (WeaponInfo)messages[0];
		recommendWeaponInfo = GameData.Instance.RandomRecommendWeaponInfo(currentWeaponInfo.type);
		recommendInfos = (List<MissionInfo.RecommendInfo>)messages[1];
		// Check runs before the trailing entry is removed, so it sees the full list.
		recommendPart = currentWeaponInfo.Check(recommendInfos);
		// Only the last entry is tested, so the list must be non-empty. The removal mutates the
		// list passed in by the caller.
		if(recommendInfos[recommendInfos.Count - 1].key.Contains(GameData.ID_EXPLODEBULLET) ||recommendInfos[recommendInfos.Count - 1].key.Contains(GameData.ID_UNLIMITBULLET) || recommendInfos[recommendInfos.Count - 1].key.Contains(GameData.ID_EAGLEEYE)) {
			recommendInfos.RemoveAt(recommendInfos.Count-1);
		}
		
		SetRecommendInfos();
		
		List<UIAnchor> anchors = new List<UIAnchor>();
		
		NGUICompHolder compHolder = GetCompHolder("recommend_01panel");
		if(recommendWeaponInfo != null) {
			GameObject button = compHolder.GetChild("recommend_01_panel01/recommend_01_weaponbtn");
			button.SetActiveRecursively(true);
			anchors.Add(button.GetComponent<UIAnchor>());
		} else {
			GameObject button = compHolder.GetChild("recommend_01_panel01/recommend_01_weaponbtn");
			button.SetActiveRecursively(false);
		}
		
		if(!currentWeaponInfo.IsPartsMax()) {
			GameObject button = compHolder.GetChild("recommend_01_panel01/recommend_01_upgradebtn");
			button.SetActiveRecursively(true);
			anchors.Add(button.GetComponent<UIAnchor>());
		} else {
			GameObject button = compHolder.GetChild("recommend_01_panel01/recommend_01_upgradebtn");
			button.SetActiveRecursively(false);
		}
		
		// Centres the visible buttons 0.3 apart. With two buttons, baseX = 0.5 - 1 * 0.5 * 0.3 =
		// 0.35, giving 0.35 and 0.65; a single button sits at 0.5.
		float baseX = 0.5f - (anchors.Count-1)*1f/2*0.3f;
		for(int i=0; i<anchors.Count; i++) {
			anchors[i].relativeOffset.x = baseX + i * 0.3f;
		}
		
		Handler.Instance.HandleDelay(()=>{
			SniperTutorialManager.Instance.StartTutorial<WeaponRecommendedDialog>();
		}, 0.1f);
	}
	
	private void SetRecommendInfos() {
		NGUICompHolder compHolder = GetCompHolder("recommend_01panel");
		
		// Same centring with 0.2 spacing: three entries give baseX 0.3, so the slots sit at 0.3,
		// 0.5 and 0.7.
		float baseX = 0.5f - (recommendInfos.Count-1)*1f/2*0.2f;
		
		// The panel has three fixed icon/label slots (recommend_recommend01..03); slots beyond the
		// list length are hidden.
		for(int i=0; i<3; i++) {
			UISprite icon = compHolder.GetComponent<UISprite>("recommend_01_panel01/recommend_recommend0"+(i+1));
			UILabel countLabel = compHolder.GetComponent<UILabel>(string.Format("recommend_01_panel01/recommend_recommend0{0}count", (i+1)));
			if(i < recommendInfos.Count) {
				MissionInfo.RecommendInfo recommendInfo = recommendInfos[i];
				icon.enabled = true;
				countLabel.enabled = true;
				icon.GetComponent<UIAnchor>().relativeOffset.x = baseX + i*0.2f;
				countLabel.GetComponent<UIAnchor>().relativeOffset.x = baseX + i*0.2f;
				// The five stat keys map to fixed gunstyle sprites and compare the weapon's
				// current stat; any other key is treated as an item ID.
				switch(recommendInfo.key) {
				case "KEY_DAMAGE":
					icon.spriteName = "gunstyle_05";
					SetRecommendColor(countLabel, currentWeaponInfo.GetDamageCurrent(), recommendInfo.value);
					break;
				case "KEY_RELOAD":
					icon.spriteName = "gunstyle_03";
					SetRecommendColor(countLabel, currentWeaponInfo.GetReloadCurrent(), recommendInfo.value);
					break;
				case "KEY_ZOOM":
					icon.spriteName = "gunstyle_02";
					SetRecommendColor(countLabel, currentWeaponInfo.GetZoomCurrent(), recommendInfo.value);
					break;
				case "KEY_STABILITY":
					icon.spriteName = "gunstyle_04";
					SetRecommendColor(countLabel, currentWeaponInfo.GetStabilityCurrent(), recommendInfo.value);
					break;
				case "KEY_CART":
					icon.spriteName = "gunstyle_01";
					SetRecommendColor(countLabel, currentWeaponInfo.GetCartCurrent(), recommendInfo.value);
					break;
				default:
					powerUpInfo = GameData.Instance.GetItemInfo(recommendInfo.key);
					NGUIRes.SetIcon(icon, powerUpInfo.icon);
					// Item requirements turn yellow instead of red when short, and the label shows
					// the owned count over 1 rather than over the required value.
					if(powerUpInfo.count >= recommendInfo.value) {
						countLabel.color = Color.green;
					} else {
						countLabel.color = Color.yellow;
					}
					countLabel.text = powerUpInfo.count+"/"+1;
					break;
				}
			} else {
				icon.enabled = false;
				countLabel.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// The label turns green when the requirement is met and red otherwise. For example, current 40
	/// and target 50 shows a red "40/50".
	/// </summary>
	private void SetRecommendColor(UILabel label, int currentValue, int targetValue) {
		if(currentValue >= targetValue) {
			label.color = Color.green;
		} else {
			label.color = Color.red;
		}
		label.text = currentValue+"/"+targetValue;
	}
	
	public override void OnClick(GameObject go) {
		base.OnClick(go);
		switch(go.name) {
		case "recommend_01_close":
			DoodleLegion.Instance.UILast();
			break;
		case "recommend_01_upgradebtn":
			Upgrade();
			break;
		case "recommend_01_weaponbtn":
			// Closes the dialog first, then opens weapon select 0.1 s later with the stored
			// recommendation.
			DoodleLegion.Instance.UILast();
			if(recommendWeaponInfo != null) {
				Handler.Instance.HandleDelay(()=>{
					DoodleLegion.Instance.UINext<WeaponSelectState>(recommendWeaponInfo);
				}, 0.1f);
			}
			break;
		case "recommend_01_powerupbtn":
			DoodleLegion.Instance.UILast();
			if(powerUpInfo != null) {
				Handler.Instance.HandleDelay(()=>{
					DoodleLegion.Instance.UINext<PowerUpsBuyState>(powerUpInfo.ID);
				}, 0.1f);
			}
			break;
		}
	}
	
	/// <summary>
	/// Public and also reached through the upgrade button. It always closes the dialog, and opens
	/// the upgrade screen on the recommended part only when Check returned one.
	/// </summary>
	public void Upgrade() {
		DoodleLegion.Instance.UILast();
		if(!string.IsNullOrEmpty(recommendPart)) {
			Handler.Instance.HandleDelay(()=>{
				DoodleLegion.Instance.UINext<WeaponUpgradeState>(currentWeaponInfo, recommendPart);
			}, 0.1f);
		}
	}
}
