/*
 * Runs the weapon category menu. Init adds the panel and top bar, caches the offer countdown
 * label, and registers an update handler and a limited-offer listener, which Destroy removes.
 * Reset fills the featured offer block from the first offered limited offer and toggles a sale
 * badge for each weapon type. Clicks open the shop for a type, starting at the weapon equipped for
 * it, or open the power-ups or package payment screens.
 */
using jalriNor.Cs;
using jalriNor.Unity;
using jalriNor.Legion;
using jalriNor.Excel;
using UnityEngine;
using jalriNor.Legion.UI;
using jalriNor.Net;

public class WeaponTypeState : AbsSniperPanelState {
    private LtoInfo ltoInfo;
    private UILabel ltoTimeLabel;

    public override void Init() {
        AddCompHolder(new NGUICompHolder("weapon_01panel",new Vector2(.5f,.5f),Vector2.one));
        AddCompHolder(new TopBarHolder("main_topbar", new Vector2(.5f, .5f),Vector2.one,false));
        // Cached once at Init because the label sits in the fixed offer block; Update writes the
        // offer time into it.
        ltoTimeLabel = GetCompHolder("weapon_01panel").GetComponent<UILabel>("weapon_01_weaponstyle05/weapon_01_time");

        Handler.Instance.AddUpdateAction(Update);
        Singleton<DoodleLegion>.Instance.EventRegister<LtoInfo>(OnLtoInfo);
    }

    public override void Destroy() {
        base.Destroy();
        Handler.Instance.RemoveUpdateAction(Update);
        Singleton<DoodleLegion>.Instance.EventUnregister<LtoInfo>(OnLtoInfo);
    }

    private void Update() {
        // The offer is set only by Reset, so nothing is written before the first Reset.
        if (ltoInfo != null && ltoTimeLabel != null) {
            ltoTimeLabel.text = ltoInfo.GetTimeStr();
        }
    }

    private void OnLtoInfo(LtoInfo ltoInfo) {
        // Any offer event redraws and takes the first offered entry again, which may now be a
        // different one.
        Reset();
    }

    public override void Reset(params object[] messages) {
        base.Reset(messages);
        GetCompHolder("main_topbar").Reset(messages);
        // Takes the first entry of the offered list and calls its Init before its name,
        // description and icon are read; the list needs at least one entry here.
        ltoInfo = GameData.Instance.GetOfferingLtoInfos()[0];
        ltoInfo.Init();
        GetCompHolder("weapon_01panel").GetComponent<UILabel>("weapon_01_weaponstyle05/weapon_01_packgetitle01").text = ltoInfo.name;
        GetCompHolder("weapon_01panel").GetComponent<UILabel>("weapon_01_weaponstyle05/weapon_01_details").text = ltoInfo.description;
        NGUIRes.SetIcon(GetCompHolder("weapon_01panel").GetComponent<UISprite>("weapon_01_weaponstyle05/weapon_01_packge01"), ltoInfo.icon);
        // Each of the three types has its own style block with a sale badge, shown only when
        // GameData reports a sale for that type.
        if(GameData.Instance.IsSale(WeaponInfo.TYPE_SNIPER)) {
            GetCompHolder("weapon_01panel").GetChild("weapon_01_weaponstyle01/weapon_01_panelsale01").SetActiveRecursively(true);
        } else {
            GetCompHolder("weapon_01panel").GetChild("weapon_01_weaponstyle01/weapon_01_panelsale01").SetActiveRecursively(false);
        }
        if (GameData.Instance.IsSale(WeaponInfo.TYPE_ASSUALT)) {
            GetCompHolder("weapon_01panel").GetChild("weapon_01_weaponstyle02/weapon_01_panelsale01").SetActiveRecursively(true);
        } else {
            GetCompHolder("weapon_01panel").GetChild("weapon_01_weaponstyle02/weapon_01_panelsale01").SetActiveRecursively(false);
        }
        if (GameData.Instance.IsSale(WeaponInfo.TYPE_PISTOL)) {
            GetCompHolder("weapon_01panel").GetChild("weapon_01_weaponstyle04/weapon_01_panelsale01").SetActiveRecursively(true);
        } else {
            GetCompHolder("weapon_01panel").GetChild("weapon_01_weaponstyle04/weapon_01_panelsale01").SetActiveRecursively(false);
        }
    }

    public override void OnClick(GameObject go) {
        base.OnClick(go);
        switch(go.name) {
            case "weapon_01_btn14":
                // Passing the equipped WeaponInfo makes WeaponSelectState.Reset take its type and
                // open at that weapon's index.
                Singleton<DoodleLegion>.Instance.UINext<WeaponSelectState>(GameData.Instance.GetEquipedWeaponInfo(WeaponInfo.TYPE_SNIPER));
                break;
            case "weapon_01_btn13":
                Singleton<DoodleLegion>.Instance.UINext<WeaponSelectState>(GameData.Instance.GetEquipedWeaponInfo(WeaponInfo.TYPE_ASSUALT));
                break;
            case "weapon_01_btn12":
                Singleton<DoodleLegion>.Instance.UINext<WeaponSelectState>(GameData.Instance.GetEquipedWeaponInfo(WeaponInfo.TYPE_PISTOL));
                break;
            case "weapon_01_btn11":
                Singleton<DoodleLegion>.Instance.UINext<PowerUpsState>();
                break;
            // Both button names lead to the payment screen with the message Package.
            case "weapon_01_btn10":
            case "weapon_goldbtn03":
                Singleton<DoodleLegion>.Instance.UINext<PaymentState>("Package");
                break;
        }
        // Runs after the switch for every click, matched or not, passing the button name.
        Singleton<FlurryLogger>.Instance.btn_Weapon(go.name);
    }

    public override void OnShowAds() {

    }

    public override void OnHideAds() {

    }
}
