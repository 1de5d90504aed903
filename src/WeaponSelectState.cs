/*
 * Runs the weapon shop screen for one weapon type. It keeps a type, an index into that type's
 * weapon list and the weapon at that index, and redraws the list, detail view, camera target and
 * one of four price or action panels from them. Other screens open it with a WeaponInfo or a type
 * number; Reset turns that message into a type and index, then ResetView reads GameData and
 * redraws. Clicks buy, equip, open the upgrade or payment screens, or move the index, and each
 * path that changes state ends in Reset. The update and event handlers, added in Init and removed
 * in Destroy, keep a limited-offer countdown and the view current.
 */
using jalriNor.Cs;
using jalriNor.Unity;
using jalriNor.Legion;
using jalriNor.Excel;
using UnityEngine;
using System.Collections.Generic;
using jalriNor.Legion.UI;
using jalriNor.Net;

public class WeaponSelectState : AbsSniperPanelState
{
    /// <summary>
    /// Position in weaponInfos of the shown weapon; ResetView indexes the list with it directly, so
    /// it must stay between 0 and Count - 1 of the current type's list.
    /// </summary>
    private int weaponIndex;
    /// <summary>
    /// Type whose list is shown; Reset sets weaponIndex back to 0 only when an int message names a
    /// different type.
    /// </summary>
    private int weaponType = WeaponInfo.TYPE_SNIPER;
    private List<WeaponInfo> weaponInfos;
    /// <summary>
    /// Weapon at weaponIndex, replaced on every ResetView; every purchase, equip and upgrade button
    /// acts on it.
    /// </summary>
    public WeaponInfo weaponInfo;

    /// <summary>
    /// Limited offer for the shown weapon, set only in the limited-offer branch of ResetView;
    /// together with ltoTimeLabel it feeds the countdown that Update writes, and both keep their
    /// values when a later ResetView takes another branch.
    /// </summary>
    private LtoInfo ltoInfo;
    private UILabel ltoTimeLabel;

    public override void Init()
    {
        AddCompHolder(new NGUICompHolder("weaponshop_01panel", new Vector2(.5f, .5f),Vector2.one));
        AddCompHolder(new TopBarHolder("main_topbar", new Vector2(.5f, .5f), Vector2.one, false));
        AddCompHolder(new WeaponDetailHolder(GetType(), "main_weapon_detail", new Vector2(.14f, .5f), new Vector2(.78f, 1f)));
        AddCompHolder(new WeaponTextureHolder("weapontexturepanel", new Vector2(.64f, .54f), new Vector3(.77f, .8f),true));

        // Each registration here has a matching removal in Destroy, so handlers added here must
        // also be removed there.
        Handler.Instance.AddUpdateAction(Update);
        Singleton<DoodleLegion>.Instance.EventRegister<LtoInfo>(OnLtoInfo);
        Singleton<DoodleLegion>.Instance.EventRegister<IDownloader>(OnDownloader);
    }

    public override void Destroy() {
        base.Destroy();
        Handler.Instance.RemoveUpdateAction(Update);
        Singleton<DoodleLegion>.Instance.EventUnregister<LtoInfo>(OnLtoInfo);
        Singleton<DoodleLegion>.Instance.EventUnregister<IDownloader>(OnDownloader);
    }

    private void OnDownloader(IDownloader downloader) {
        // Redraws only while this panel's object is active and the download has reached Completed,
        // so a weapon that has finished downloading gets its buttons instead of the all-hidden
        // state.
        if (go.active && downloader.CurrentState == State.Completed) {
            Reset();
        }
    }

    private void OnLtoInfo(LtoInfo ltoInfo) {
        // Any limited-offer event triggers a redraw with no messages, which keeps the current type
        // and index.
        Reset();
    }

    private void Update() {
        // Both checks are needed because the offer and label are set only once a limited-offer
        // weapon has been shown.
        if (ltoInfo != null && ltoTimeLabel != null) {
            ltoTimeLabel.text = ltoInfo.GetTimeStr();
        }
    }

    public override void OnClick(GameObject go) {
        base.OnClick(go);
        // Each case matches a button object name; a name that matches none only passes through
        // base.OnClick.
        switch (go.name) {
            case "weaponshop_01_arrow01":
                // Steps forward one weapon and clamps the index: with 5 weapons at index 4, the
                // index becomes 5, Min(4, 5) gives 4 and Max(0, 4) keeps 4, so the last weapon
                // stays shown. Reset receives the same type, so the clamped index survives.
                weaponIndex++;
                weaponIndex = Mathf.Max(0, Mathf.Min(weaponInfos.Count -1, weaponIndex));
                Reset(weaponType);
                break;
            case "weaponshop_01_arrow02":
                // Steps back one weapon with the same clamp, so index 0 stays 0 instead of
                // becoming -1.
                weaponIndex--;
                weaponIndex = Mathf.Max(0, Mathf.Min(weaponInfos.Count-1, weaponIndex));
                Reset(weaponType);
                break;
            case "weaponshop_01_goldbtn101":
                // First price. On a successful purchase the weapon becomes equipped, the
                // owned-weapon counter grows by one and the panel redraws into its owned state.
                // Otherwise the payment screen opens with the item ID of the first price currency.
                if (GameData.Instance.BuyItemInfo(weaponInfo.ID)) {
                    GameData.Instance.SetEquipedWeaponInfo(weaponInfo);
                    Singleton<GameContext>.Instance.st_weapon_owned +=1;
                    Reset();
                    Singleton<FlurryLogger>.Instance.Weapon(weaponInfo.ID);
                } else {
                    Singleton<DoodleLegion>.Instance.UINext<PaymentState>(GameData.Instance.GetItemInfo(weaponInfo.ID).price);
                }
                break;
            case "weaponshop_01_goldbtn1012":
                // Same flow as the first price, but through BuyItemInfo2 and, on failure, with the
                // price2 currency item.
                if (GameData.Instance.BuyItemInfo2(weaponInfo.ID)) {
                    GameData.Instance.SetEquipedWeaponInfo(weaponInfo);
                    Singleton<GameContext>.Instance.st_weapon_owned += 1;
                    Reset();
                    Singleton<FlurryLogger>.Instance.Weapon(weaponInfo.ID);
                } else {
                    Singleton<DoodleLegion>.Instance.UINext<PaymentState>(GameData.Instance.GetItemInfo(weaponInfo.ID).price2);
                }
                break;
            case "weaponshop_01_goldbtn102":
                // Hands the current weapon to the upgrade screen, whose Reset reads it as its
                // first message.
                Singleton<DoodleLegion>.Instance.UINext<WeaponUpgradeState>(weaponInfo);
                break;
            case "weaponshop_01_goldbtn103":
                // Stores the weapon ID under the preference key for its type; a type outside these
                // three stores nothing, yet the panel still redraws.
                switch (weaponInfo.type) {
                    case WeaponInfo.TYPE_SNIPER:
                        Singleton<GameContext>.Instance.SetKvPref<string>("PLAYER_EQUIPED_SNIPER", weaponInfo.ID);
                        break;
                    case WeaponInfo.TYPE_ASSUALT:
                        Singleton<GameContext>.Instance.SetKvPref<string>("PLAYER_EQUIPED_ASSUALT", weaponInfo.ID);
                        break;
                    case WeaponInfo.TYPE_PISTOL:
                        Singleton<GameContext>.Instance.SetKvPref<string>("PLAYER_EQUIPED_PISTOL", weaponInfo.ID);
                        break;
                }
                Reset();
                break;
            case "weaponshop_01_goldbtn104":
                // This local shadows the ltoInfo field, which only ResetView updates. On a
                // successful offer purchase, the weapon's item is updated with count 1 and the
                // weapon is equipped; otherwise the payment screen opens for the offer's price
                // currency.
                LtoInfo ltoInfo = GameData.Instance.GetLtoInfo(weaponInfo.ID);
                if (GameData.Instance.BuyLtoInfo(ltoInfo)) {
                    GameData.Instance.UpdateItemInfo(weaponInfo.ID, 1, true);
                    GameData.Instance.SetEquipedWeaponInfo(weaponInfo);
                    Reset();
                } else {
                    Singleton<DoodleLegion>.Instance.UINext<PaymentState>(ltoInfo.price);
                }
                break;
        }
    }

    /// <summary>
    /// An int message selects a weapon type; a WeaponInfo message selects its type and the index of
    /// the entry with the same ID. With no message, the current type and index are kept. In every
    /// case ResetView does the redraw.
    /// </summary>
    public override void Reset(params object[] messages) {
        base.Reset(messages);
        GetCompHolder("main_topbar").Reset(messages);
        if (messages.Length > 0) {
            if (messages[0] is int) {
                int type = (int)messages[0];
                // Switching type starts at the first weapon, since the old index may not fit the
                // new list; keeping the same type keeps the index, which the arrow buttons rely
                // on.
                if(type != weaponType) {
                    weaponIndex = 0;
                }
                weaponType = type;
            } else if (messages[0] is WeaponInfo) {
                WeaponInfo selected = (WeaponInfo)messages[0];
                weaponType = selected.type;
                weaponInfos = GameData.Instance.GetWeaponInfos(weaponType);
                // If no entry has the ID, weaponIndex keeps its previous value; with duplicates
                // the last match wins, because the loop does not stop early.
                for (int i = 0; i < weaponInfos.Count; i++) {
                    if (selected.ID.Equals(weaponInfos[i].ID)) {
                        weaponIndex = i;
                    }
                }
            }
        }

        ResetView(weaponIndex);
    }

    public void ResetView(int index) {
        weaponIndex = index;
        // The list is fetched here even when Reset's WeaponInfo branch just fetched it, so
        // ResetView also works when called on its own with a valid index.
        weaponInfos = GameData.Instance.GetWeaponInfos(weaponType);
        weaponInfo = weaponInfos[weaponIndex];

        WeaponInfoAdapter weaponInfoAdapter = GetCompHolder("weaponshop_01panel").go.GetComponent<WeaponInfoAdapter>();
        weaponInfoAdapter.selectedIndex = weaponIndex;
        weaponInfoAdapter.Items = weaponInfos;
        weaponInfoAdapter.Reset();

        ((WeaponDetailHolder)GetCompHolder("main_weapon_detail")).Reset(weaponInfo, string.Empty, false,true,true);

        // The gun camera is retargeted only when the detail holder has a weapon camera object; it
        // then follows the first child under Rotate_Camera and rotates, the same overview the
        // upgrade screen uses when no part is selected.
        if (WeaponDetailHolder.sWeaponCameraGo != null) {
            SingletonScript<GunCamera>.Instance.target = WeaponDetailHolder.sWeaponCameraGo.transform.Find("Rotate_Camera").GetChild(0);
            SingletonScript<GunCamera>.Instance.rotate = true;
        }

        NGUICompHolder holder = GetCompHolder("weaponshop_01panel");
        // Scrolls the list after a delay, reading the first view's width at that time. With
        // weaponIndex 3 and a width of 200, the spring target x is -600. The field is read when
        // the delegate runs, so an index change in between is what gets scrolled to.
        Handler.Instance.HandleDelay(delegate {
            int width = holder.go.GetComponent<WeaponInfoAdapter>().Views[0].GetComponent<UIWidget>().width;
            SpringPanel springPanel = holder.GetComponent<SpringPanel>("weaponshop_01_panel01/scroll");
            if (springPanel != null) {
                springPanel.target.x = weaponIndex * -width;
                springPanel.enabled = true;
            }
        }, 0.7f, true);

        // One panel state is chosen, checked in this order. A weapon not yet downloaded hides all
        // four panels. A limited offer shows only panel 04. An owned weapon shows panel 02, plus
        // panel 03 only when it is not equipped. Anything else shows panel 01 with both prices.
        if(!weaponInfo.IsDownloaded()) {
            holder.GetChild("weaponshop_01_panelbtn01/weaponshop_01_panelgold01").SetActiveRecursively(false);
            holder.GetChild("weaponshop_01_panelbtn01/weaponshop_01_panelgold02").SetActiveRecursively(false);
            holder.GetChild("weaponshop_01_panelbtn01/weaponshop_01_panelgold03").SetActiveRecursively(false);
            holder.GetChild("weaponshop_01_panelbtn01/weaponshop_01_panelgold04").SetActiveRecursively(false);
        } else if (weaponInfo.IsLto()) {
            holder.GetChild("weaponshop_01_panelbtn01/weaponshop_01_panelgold01").SetActiveRecursively(false);
            holder.GetChild("weaponshop_01_panelbtn01/weaponshop_01_panelgold02").SetActiveRecursively(false);
            holder.GetChild("weaponshop_01_panelbtn01/weaponshop_01_panelgold03").SetActiveRecursively(false);
            holder.GetChild("weaponshop_01_panelbtn01/weaponshop_01_panelgold04").SetActiveRecursively(true);

            ltoInfo = GameData.Instance.GetLtoInfo(weaponInfo.ID);
            ItemInfo priceItemInfo = GameData.Instance.GetItemInfo(ltoInfo.price);
            // The offer panel shows the regular second price count next to the offer's own price
            // count, plus the discount text and the icon of the offer's price currency.
            holder.GetComponent<UILabel>("weaponshop_01_panelbtn01/weaponshop_01_panelgold04/weaponshop_01_nub2").text = GameData.Instance.GetItemInfo(weaponInfo.ID).price2_count.ToString();
            holder.GetComponent<UILabel>("weaponshop_01_panelbtn01/weaponshop_01_panelgold04/weaponshop_01_nub1").text = GameData.Instance.GetLtoInfo(weaponInfo.ID).price_count.ToString();
            holder.GetComponent<UILabel>("weaponshop_01_panelbtn01/weaponshop_01_panelgold04/weaponshop_01_frame03/weaponshop_01_info01").text = ltoInfo.discount;
            // Cached so that Update keeps writing the remaining time into it.
            ltoTimeLabel = holder.GetComponent<UILabel>("weaponshop_01_panelbtn01/weaponshop_01_panelgold04/weaponshop_01_frame04/weaponshop_01_info01");
            NGUIRes.SetIcon(holder.GetComponent<UISprite>("weaponshop_01_panelbtn01/weaponshop_01_panelgold04/weaponshop_01_image01"),priceItemInfo.icon);
        } else if (weaponInfo.IsOwned()) {
            holder.GetChild("weaponshop_01_panelbtn01/weaponshop_01_panelgold01").SetActiveRecursively(false);
            holder.GetChild("weaponshop_01_panelbtn01/weaponshop_01_panelgold02").SetActiveRecursively(true);
            holder.GetChild("weaponshop_01_panelbtn01/weaponshop_01_panelgold03").SetActiveRecursively(!weaponInfo.IsEquiped());
            holder.GetChild("weaponshop_01_panelbtn01/weaponshop_01_panelgold04").SetActiveRecursively(false);

            // IsUpperLimit with an empty part name decides whether the upgrade button reads MAX or
            // UPGRADE.
            if (weaponInfo.IsUpperLimit(string.Empty)) {
                holder.GetComponent<UILabel>("weaponshop_01_panelbtn01/weaponshop_01_panelgold02/weaponshop_01_upgrade01").text = "MAX";
            } else {
                holder.GetComponent<UILabel>("weaponshop_01_panelbtn01/weaponshop_01_panelgold02/weaponshop_01_upgrade01").text = "UPGRADE";
            }
            // Owned weapons are where the upgrade-click tutorial step is started.
            SniperTutorialManager.Instance.StartTutorial<WeaponUpgradeClick>();
        } else {
            // Each price is an item ID plus a count: the price IDs are looked up again for their
            // icons, and the counts come from the weapon's own item.
            ItemInfo itemInfo = GameData.Instance.GetItemInfo(weaponInfo.ID);
            ItemInfo priceItemInfo = GameData.Instance.GetItemInfo(itemInfo.price);
            ItemInfo price2ItemInfo = GameData.Instance.GetItemInfo(itemInfo.price2);
            holder.GetChild("weaponshop_01_panelbtn01/weaponshop_01_panelgold01").SetActiveRecursively(true);
            holder.GetChild("weaponshop_01_panelbtn01/weaponshop_01_panelgold02").SetActiveRecursively(false);
            holder.GetChild("weaponshop_01_panelbtn01/weaponshop_01_panelgold03").SetActiveRecursively(false);
            holder.GetChild("weaponshop_01_panelbtn01/weaponshop_01_panelgold04").SetActiveRecursively(false);

            NGUIRes.SetIcon(holder.GetComponent<UISprite>("weaponshop_01_panelbtn01/weaponshop_01_panelgold01/weaponshop_01_image01"), priceItemInfo.icon);
            holder.GetComponent<UILabel>("weaponshop_01_panelbtn01/weaponshop_01_panelgold01/weaponshop_01_nub1").text = itemInfo.price_count.ToString();
            NGUIRes.SetIcon(holder.GetComponent<UISprite>("weaponshop_01_panelbtn01/weaponshop_01_panelgold01/weaponshop_01_image02"), price2ItemInfo.icon);
            holder.GetComponent<UILabel>("weaponshop_01_panelbtn01/weaponshop_01_panelgold01/weaponshop_01_nub2").text = itemInfo.price2_count.ToString();
        }
        // The downloading label is set apart from the panel branches, so it can show together with
        // the all-hidden state.
        if (weaponInfo.IsDownloading()) {
            holder.GetComponent<UILabel>("weaponshop_01_downloading").enabled = true;
        } else {
            holder.GetComponent<UILabel>("weaponshop_01_downloading").enabled = false;
        }

        ((WeaponTextureHolder)GetCompHolder("weapontexturepanel")).Reset();
    }

    public override void OnShowAds() {
        
    }

    public override void OnHideAds() {
        
    }
}
