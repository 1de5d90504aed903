/*
 * Runs the upgrade screen for one weapon, where a part is picked and its next level bought. Its
 * state is the weapon, the selected part name (empty for none) and a recommended part given by the
 * opener. Reset takes these from its messages, then ResetView redraws level labels, the price
 * button and part highlights, while ResetCamera aims the gun camera at the chosen part. Part
 * clicks toggle the selection through SetPartName, and the buy button calls Upgrade, which either
 * plays the upgrade effects or opens the payment screen.
 */
using jalriNor.Cs;
using jalriNor.Unity;
using jalriNor.Legion;
using jalriNor.Excel;
using UnityEngine;
using jalriNor.Legion.UI;
using jalriNor.Net;

public class WeaponUpgradeState : AbsSniperPanelState
{
    /// <summary>
    /// Set only from Reset's first message, and every view and upgrade call reads it, so a Reset
    /// with a weapon must come before any click.
    /// </summary>
    private WeaponInfo weaponInfo;

    /// <summary>
    /// Selected part; an empty string means none, which hides the buy panel and leaves the camera
    /// rotating.
    /// </summary>
    private string partName = string.Empty;
    /// <summary>
    /// Part passed by the opener and marked with a corner badge; only Reset messages set it, so
    /// clicking parts never changes it.
    /// </summary>
    private string recommendPartName = string.Empty;
    public override void Init()
    {
        AddCompHolder(new NGUICompHolder("upgrade_01panel", new Vector2(.5f, .5f), new Vector2(1f, 1f)));
        AddCompHolder(new TopBarHolder("main_topbar", new Vector2(.5f, .5f), Vector2.one, false));
        AddCompHolder(new WeaponDetailHolder(GetType(), "main_weapon_detail", new Vector2(.14f, .5f), new Vector2(.78f, 1f)));
        AddCompHolder(new WeaponTextureHolder("weapontexturepanel", new Vector2(.64f, .54f), new Vector3(.77f, .8f),false));
    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        switch (go.name)
        {
            // These fixed part names must match the cases in ResetCamera and the comparisons in
            // ResetView.
            case "upgrade_01_bg_muzzle":
                SetPart("muzzle");
                break;
            case "upgrade_01_bg_body":
                SetPart("body");
                break;
            case "upgrade_01_bg_scope":
                SetPart("scope");
                break;
            case "upgrade_01_bg_magazine":
                SetPart("magazine");
                break;
            case "upgrade_01_goldbtn101":
                Upgrade();
                break;
        }
    }

    public void SetPart(string partName)
    {
        // Order matters: ResetView sets the camera rotating when no part is selected, and
        // ResetCamera then aims at the part or, for an empty name, leaves that rotation in place.
        SetPartName(partName);
        ResetView();
        ResetCamera();
    }

    public void Upgrade()
    {
        // On success the view redraws with the new level, the camera shake animation starts, and
        // an effect object is spawned; delayed handlers later stop the shake and destroy the
        // effect.
        if (GameData.Instance.WeaponUpgrade(weaponInfo,partName))
        {
            ResetView();
            SingletonScript<GunCamera>.Instance.animation.Play("camera_shake_01");

            GameObject go = jalriNor.Legion.Routers.Common.ResourcesProvider.Instantiate<GameObject>("Effect/FX_upgrade_01");
            // Rotating (0, 0, 0.5) by the camera rotation turns this local forward offset into
            // world space, so the effect sits in front of the camera whichever way it faces.
            Vector3 targetPos = SingletonScript<GunCamera>.Instance.transform.position + SingletonScript<GunCamera>.Instance.transform.rotation * new Vector3(0, 0, 0.5f);

            SingletonScript<SoundManager>.Instance.PlayEffect("upgrade", false);
            go.transform.position = targetPos;
            Handler.Instance.HandleDelay(delegate
            {
                SingletonScript<GunCamera>.Instance.animation.Stop("camera_shake_01");
            }, 0.7f, true);
            Handler.Instance.HandleDelay(delegate
            {
                Object.Destroy(go);
            }, 2f, true);
        }
        else
        {
            // On failure the row for the next level, current level + 1, is looked up for its price
            // currency, and the payment screen opens for that currency. With the muzzle at level
            // 2, the muzzle level 3 row is used.
            WeaponUpgrade upgrade = GameData.Instance.GetWeaponUpgrade(weaponInfo.ID, partName, weaponInfo.GetPartLevel(partName) + 1);
            Singleton<DoodleLegion>.Instance.UINext<PaymentState>(upgrade.price_type);
        }
    }

    private void SetPartName(string part) {
        // Toggle rule: with nothing selected, the part is taken; clicking the selected part again
        // clears it; any other part replaces it. Starting from body, clicking body gives empty and
        // clicking scope gives scope.
        if(string.IsNullOrEmpty(partName)) {
            partName = part;
        } else if(partName.Equals(part)) {
            partName = string.Empty;
        } else {
            partName = part;
        }
    }

    public override void Reset(params object[] messages)
    {
        base.Reset(messages);
        GetCompHolder("main_topbar").Reset(messages);
        // With messages, the first must be a WeaponInfo and the optional second a part name, which
        // both selects and recommends that part. With none, the previous weapon and parts stay,
        // and only the view and camera are redrawn.
        if(messages.Length > 0) {
            weaponInfo = (WeaponInfo)messages[0];
            partName = (messages.Length == 1) ? string.Empty : (string)messages[1];
            recommendPartName = partName;
        }
        ResetView();

        ResetCamera();
    }

    public void ResetCamera() {
        // Each part maps to a fixed child index of the weapon camera object; an empty or unknown
        // name changes nothing.
        switch (partName) {
            case "muzzle":
                SingletonScript<GunCamera>.Instance.target = WeaponDetailHolder.sWeaponCameraGo.transform.GetChild(2);
                SingletonScript<GunCamera>.Instance.rotate = false;
                break;
            case "body":
                SingletonScript<GunCamera>.Instance.target = WeaponDetailHolder.sWeaponCameraGo.transform.GetChild(0);
                SingletonScript<GunCamera>.Instance.rotate = false;
                break;
            case "scope":
                SingletonScript<GunCamera>.Instance.target = WeaponDetailHolder.sWeaponCameraGo.transform.GetChild(3);
                SingletonScript<GunCamera>.Instance.rotate = false;
                break;
            case "magazine":
                SingletonScript<GunCamera>.Instance.target = WeaponDetailHolder.sWeaponCameraGo.transform.GetChild(1);
                SingletonScript<GunCamera>.Instance.rotate = false;
                break;
            default:
                break;
        }
    }

    public void ResetView()
    {
        ((WeaponDetailHolder)GetCompHolder("main_weapon_detail")).Reset(weaponInfo, partName,false,true,true);
        ((WeaponTextureHolder)GetCompHolder("weapontexturepanel")).Reset();

        NGUICompHolder holder = GetCompHolder("upgrade_01panel");
        // The buy panel is visible only with a part selected; below, it is hidden again if that
        // part is at its limit.
        holder.GetChild("upgrade_01_panelbtn01").SetActiveRecursively(!string.IsNullOrEmpty(partName));
        // Level labels and the price are filled only for owned weapons; for other weapons the
        // labels keep their earlier text.
        if (weaponInfo.IsOwned())
        {
            holder.GetComponent<UILabel>("upgrade_01_panel01/upgrade_01_panelstyle01/upgrade_01_nub_muzzle").text = weaponInfo.PartMuzzleStr();
            holder.GetComponent<UILabel>("upgrade_01_panel01/upgrade_01_panelstyle02/upgrade_01_nub_body").text = weaponInfo.PartBodyStr();
            holder.GetComponent<UILabel>("upgrade_01_panel01/upgrade_01_panelstyle03/upgrade_01_nub_scope").text = weaponInfo.PartScopeStr();
            holder.GetComponent<UILabel>("upgrade_01_panel01/upgrade_01_panelstyle04/upgrade_01_nub_magazine").text = weaponInfo.PartMagazineStr();

            if (!string.IsNullOrEmpty(partName))
            {
                if (weaponInfo.IsUpperLimit(partName))
                {
                    holder.GetComponent<Transform>("upgrade_01_panelbtn01").gameObject.SetActiveRecursively(false);
                }
                else
                {
                    // Price for the next level: the upgrade row's price is the count shown, and
                    // price_type is the item ID whose icon is drawn.
                    WeaponUpgrade upgrade = GameData.Instance.GetWeaponUpgrade(weaponInfo.ID, partName, weaponInfo.GetPartLevel(partName) + 1);
                    ItemInfo itemInfo = GameData.Instance.GetItemInfo(upgrade.price_type);
                    holder.GetComponent<Transform>("upgrade_01_panelbtn01/upgrade_01_panelgold01").gameObject.SetActiveRecursively(true);
                    holder.GetComponent<UILabel>("upgrade_01_panelbtn01/upgrade_01_panelgold01/upgrade_01_nub1").text = upgrade.price.ToString();
                    NGUIRes.SetIcon(holder.GetComponent<UISprite>("upgrade_01_panelbtn01/upgrade_01_panelgold01/upgrade_01_image01"), itemInfo.icon);
                }
            }
        }

        // Each part block gets its background, button sprites, label colours and recommendation
        // corner from whether its name equals partName or recommendPartName.
        ResetPartView(
            holder.GetComponent<UISprite>("upgrade_01_panel01/upgrade_01_panelstyle01/upgrade_01_bg_muzzle"),
            holder.GetComponent<UIImageButton>("upgrade_01_panel01/upgrade_01_panelstyle01/upgrade_01_bg_muzzle"),
            holder.GetComponent<UILabel>("upgrade_01_panel01/upgrade_01_panelstyle01/upgrade_01_nub_muzzle"),
            holder.GetComponent<UILabel>("upgrade_01_panel01/upgrade_01_panelstyle01/upgrade_01_style01"),
            holder.GetChild("upgrade_01_panel01/upgrade_01_panelstyle01/upgrade_01_panelconer01"),
            "muzzle" == partName,
            "muzzle" == recommendPartName
        );

        ResetPartView(
            holder.GetComponent<UISprite>("upgrade_01_panel01/upgrade_01_panelstyle02/upgrade_01_bg_body"),
            holder.GetComponent<UIImageButton>("upgrade_01_panel01/upgrade_01_panelstyle02/upgrade_01_bg_body"),
            holder.GetComponent<UILabel>("upgrade_01_panel01/upgrade_01_panelstyle02/upgrade_01_nub_body"),
            holder.GetComponent<UILabel>("upgrade_01_panel01/upgrade_01_panelstyle02/upgrade_01_style01"),
            holder.GetChild("upgrade_01_panel01/upgrade_01_panelstyle02/upgrade_01_panelconer01"),
            "body" == partName,
            "body" == recommendPartName
        );

        ResetPartView(
            holder.GetComponent<UISprite>("upgrade_01_panel01/upgrade_01_panelstyle03/upgrade_01_bg_scope"),
            holder.GetComponent<UIImageButton>("upgrade_01_panel01/upgrade_01_panelstyle03/upgrade_01_bg_scope"),
            holder.GetComponent<UILabel>("upgrade_01_panel01/upgrade_01_panelstyle03/upgrade_01_nub_scope"),
            holder.GetComponent<UILabel>("upgrade_01_panel01/upgrade_01_panelstyle03/upgrade_01_style01"),
            holder.GetChild("upgrade_01_panel01/upgrade_01_panelstyle03/upgrade_01_panelconer01"),
            "scope" == partName,
            "scope" == recommendPartName
        );

        ResetPartView(
            holder.GetComponent<UISprite>("upgrade_01_panel01/upgrade_01_panelstyle04/upgrade_01_bg_magazine"),
            holder.GetComponent<UIImageButton>("upgrade_01_panel01/upgrade_01_panelstyle04/upgrade_01_bg_magazine"),
            holder.GetComponent<UILabel>("upgrade_01_panel01/upgrade_01_panelstyle04/upgrade_01_nub_magazine"),
            holder.GetComponent<UILabel>("upgrade_01_panel01/upgrade_01_panelstyle04/upgrade_01_style01"),
            holder.GetChild("upgrade_01_panel01/upgrade_01_panelstyle04/upgrade_01_panelconer01"),
            "magazine" == partName,
            "magazine" == recommendPartName
        );

        // With no part selected, the camera returns to the rotating overview of the first
        // Rotate_Camera child.
        if (string.IsNullOrEmpty(partName) && WeaponDetailHolder.sWeaponCameraGo != null)
        {
            SingletonScript<GunCamera>.Instance.target = WeaponDetailHolder.sWeaponCameraGo.transform.Find("Rotate_Camera").GetChild(0);
            SingletonScript<GunCamera>.Instance.rotate = true;
        }
        // Starts the tutorial step that matches the state: upgrading once a part is chosen,
        // otherwise choosing a part.
        if(!string.IsNullOrEmpty(partName))
            SniperTutorialManager.Instance.StartTutorial<WeaponPartUpgradeClick>();
        else
            SniperTutorialManager.Instance.StartTutorial<WeaponPartClick>();
    }

    public void ResetPartView(UISprite bgSprite,UIImageButton bgButton,UILabel levelLabel,UILabel nameLabel,GameObject recommendGo, bool selected, bool recommend) {
        // A selected part swaps the normal and pressed sprites and uses black text so it reads as
        // held down; an unselected part uses the plain sprite with white text.
        if (selected)
        {
            bgSprite.spriteName =  "btn_03_P";
            bgButton.normalSprite = "btn_03_P";
            bgButton.pressedSprite = "btn_03";
            bgButton.hoverSprite = "btn_03";
            levelLabel.color = Color.black;
            nameLabel.color = Color.black;
        }
        else
        {
            bgSprite.spriteName = "btn_03";
            bgButton.normalSprite = "btn_03";
            bgButton.pressedSprite = "btn_03_P";
            bgButton.hoverSprite = "btn_03_P";
            levelLabel.color = Color.white;
            nameLabel.color = Color.white;
        }
        // The recommendation corner follows recommend alone, whatever the selection.
        if(recommend) {
            recommendGo.SetActiveRecursively(true);
        } else {
            recommendGo.SetActiveRecursively(false);
        }
    }

    public override void OnShowAds() {
        
    }

    public override void OnHideAds() {
        
    }
}
