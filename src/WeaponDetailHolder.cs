/*
 * Drives the weapon preview: a panel of stat labels and bars plus a 3D gun seen through a shared
 * weapon camera, either alone on a display stand or held by a character scene model. The gun,
 * camera, light and scene sit in static fields, so every holder instance shares them. Init creates
 * the stand and light and, on high-end devices, loads or downloads the character scene, then
 * registers UpdateDownloader to poll each frame. Reset swaps in a new camera, loads the gun
 * asynchronously into OnGunLoaded and refreshes the stats at once, and Destroy unregisters the
 * poll and removes the gun, camera and scene.
 */
using System;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.Routers.Common;
using jalriNor.Legion.UI;
using jalriNor.Net;
using jalriNor.Unity;
using jalriNor.UI;

public class WeaponDetailHolder : NGUICompHolder {
    /// <summary>
    /// Static, so the shown weapon is shared by every holder. Reset replaces it, and OnClick reads
    /// its type to pick the next weapon.
    /// </summary>
    public static WeaponInfo sWeaponInfo;
    public static GameObject sWeaponGo;
    public static GameObject sWeaponCameraGo;
    public static GameObject sSceneManGo;
    public static GameObject sSceneWeaponGo;
    public static GameObject sWeaponLightGo;

    /// <summary>
    /// Bundle id of the character scene. It is used to check whether the bundle is downloaded, to
    /// find its active downloader and to tag the download log events.
    /// </summary>
    public static string sDSceneManId = "Scene_main3D_asl";

    /// <summary>
    /// The UI state that owns this holder. MainState enables the arrow buttons and a shorter stat
    /// layout. WeaponSelectState enables the reset that UpdateDownloader performs once downloads
    /// complete.
    /// </summary>
    Type stateType;
    /// <summary>
    /// Set only when Init starts the scene download. UpdateDownloader polls it and clears it once
    /// the download has completed.
    /// </summary>
    IDownloader sceneManDownloader;

    public WeaponDetailHolder(string prefabName) : base(prefabName) {}

    /// <summary>
    /// For MainState the constructor enables the sprites and colliders of the two arrow buttons, so
    /// OnClick can receive their taps. Other states leave them as the prefab has them.
    /// </summary>
    public WeaponDetailHolder(Type stateType, string prefabName, Vector2 relativeOffset, Vector2 relativeSize) : base(prefabName, relativeOffset, relativeSize) {
        this.stateType = stateType;
        if (stateType == typeof(MainState)) {
            GetComponent<UISprite>("main_left_inv/main_left").enabled = true;
            GetComponent<UISprite>("main_right").enabled = true;
            GetComponent<BoxCollider>("main_left_inv/main_left").enabled = true;
            GetComponent<BoxCollider>("main_right").enabled = true;
        }
    }

    public override void Init() {
        base.Init();
        // The character scene is used only on high-end devices. Elsewhere sSceneManGo stays null,
        // so Reset always falls back to the gun-only view.
        if (SysInfoManager.IsSysLevelHigh) {
            // Loads the scene at once only when it is not loaded yet, its bundle is already on
            // disk and the MainPlay tutorial is done. Otherwise a download starts, but only if the
            // scene is still missing and no downloader exists for this bundle.
            if (sSceneManGo == null && AssetBundleLoader.Instance.Downloaded(sDSceneManId) && SniperTutorialManager.Instance.GetOrNew<MainPlay>().IsDone) {
                LoadSceneMan();
            } else if (sSceneManGo == null && Singleton<DownloadManager>.Instance.GetDownloader(sDSceneManId) == null) {
                AssetBundleData bundleData = AssetBundleLoader.Instance.GetAssetBundleData(sDSceneManId);
                Singleton<FlurryLogger>.Instance.Download_Start(sDSceneManId);
                Singleton<DownloadManager>.Instance.Download(
                    sDSceneManId,
                    "http://cdn.example/v2/ResourcesBundles/" + sDSceneManId + ".assetbundle",
                    DownloadManager.DIR + sDSceneManId + ".assetbundle",
                    bundleData.md5,
                    false);
                // Keeps the downloader so that UpdateDownloader can detect completion and load the
                // scene at that point.
                sceneManDownloader = Singleton<DownloadManager>.Instance.GetDownloader(sDSceneManId);
            }
        }

        // The stand and the light are created only when missing and reused by later holders.
        // Destroy leaves both in place.
        if (sSceneWeaponGo == null) {
            sSceneWeaponGo = ResourcesProvider.Instantiate<GameObject>("weapon_camera/Scene_WeaponShow");
        }

        if (sWeaponLightGo == null) {
            sWeaponLightGo = ResourcesProvider.Instantiate<GameObject>("weapon_camera/Directional light_Weapon_SHOW");
            // The light is parented to the gun camera, then placed at the world origin with zero
            // local rotation.
            sWeaponLightGo.transform.parent = GunCamera.Instance.transform;
            sWeaponLightGo.transform.position = Vector3.zero;
            sWeaponLightGo.transform.localEulerAngles = Vector3.zero;
        }

        // Registers the per-frame poll. Destroy removes the same method reference.
        Handler.Instance.AddUpdateAction(UpdateDownloader);
    }
    
    /// <summary>
    /// Runs on every update while registered, and acts only while the panel's root object is
    /// active.
    /// </summary>
    void UpdateDownloader() {
        if (go.active && sceneManDownloader != null &&
            sceneManDownloader.CurrentState == State.Completed) {
            // Cleared before loading, so a completed download triggers LoadSceneMan only once.
            sceneManDownloader = null;
            LoadSceneMan();
            Singleton<FlurryLogger>.Instance.Download_Complete(sDSceneManId);
        }

        // In weapon selection, this resets the selection state on every update in which all of the
        // current weapon's downloads have completed.
        if (go.active && stateType == typeof(WeaponSelectState) && sWeaponInfo != null && sWeaponInfo.IsAllDownloaderCompleted()) {
            SingletonScript<NGUIManager>.Instance.GetState<WeaponSelectState>().Reset(sWeaponInfo);
        }
    }

    void LoadSceneMan() {
        try {
            AssetBundleData bundleData = AssetBundleLoader.Instance.GetAssetBundleData("Scene_main3D_asl");
            ResourcesProvider.InstantiateAsync<GameObject>("r://" + bundleData.assetBundleName.Replace(".assetbundle", string.Empty) + ".Scene_main3D_asl", go => OnLoadedSceneMan(go));
        } catch (Exception e) {
            jalriNor.Devs.Logger.E(e);
        }
    }

    void OnLoadedSceneMan(GameObject go) {
        try {
            sSceneManGo = go;
            foreach (Renderer item in sSceneManGo.GetComponentsInChildren<Renderer>()) {
                // Looks up every renderer's shader again by its own name among the shaders
                // available at run time. Reading material gives each renderer its own material
                // instance.
                item.material.shader = Shader.Find(item.material.shader.name);
            }
            // The scene starts hidden. OnGunLoaded shows it only for the held-weapon view.
            sSceneManGo.SetActiveRecursively(false);
            IUIState uiState = Singleton<DoodleLegion>.Instance.UICurrent();
            // If the main state is current, it is reset so it can redraw now that the scene
            // exists.
            if (uiState is MainState) {
                ((MainState)uiState).Reset();
            }
        } catch (Exception e) {
            jalriNor.Devs.Logger.E(e);
        }
    }

    public override void OnClick(GameObject go) {
        // Each arrow shows the equipped weapon of the next type in a three-type cycle. Left goes
        // sniper to pistol to assault and back to sniper, and right goes the opposite way. Both
        // request rotation and the held view. This relies on an earlier Reset having set
        // sWeaponInfo.
        switch (go.name) {
            case "main_left": {
                    switch (sWeaponInfo.type) {
                        case WeaponInfo.TYPE_SNIPER: Reset(GameData.Instance.GetEquipedWeaponInfo(WeaponInfo.TYPE_PISTOL),string.Empty,true,false); break;
                        case WeaponInfo.TYPE_ASSUALT: Reset(GameData.Instance.GetEquipedWeaponInfo(WeaponInfo.TYPE_SNIPER),string.Empty,true,false); break;
                        case WeaponInfo.TYPE_PISTOL: Reset(GameData.Instance.GetEquipedWeaponInfo(WeaponInfo.TYPE_ASSUALT),string.Empty,true,false); break;
                    }
                }
                break;
            case "main_right": {
                    switch (sWeaponInfo.type) {
                        case WeaponInfo.TYPE_SNIPER: Reset(GameData.Instance.GetEquipedWeaponInfo(WeaponInfo.TYPE_ASSUALT), string.Empty,true,false); break;
                        case WeaponInfo.TYPE_ASSUALT: Reset(GameData.Instance.GetEquipedWeaponInfo(WeaponInfo.TYPE_PISTOL),string.Empty,true,false); break;
                        case WeaponInfo.TYPE_PISTOL: Reset(GameData.Instance.GetEquipedWeaponInfo(WeaponInfo.TYPE_SNIPER),string.Empty,true,false); break;
                    }
                }
                break;
        }
    }
    
    /// <summary>
    /// Destroys the current gun and stores the weapon with its calculated stats. It then sets up
    /// the camera, optionally starts the download, loads the gun asynchronously and fills the stat
    /// panel at once, before the gun has arrived. partName picks the upgrade preview in
    /// UpdateWeaponInfo and is also passed to the gun's Init.
    /// </summary>
    public void Reset(WeaponInfo weaponInfo, string partName, bool rotate, bool onlyGun = true, bool download = true) {
        if (sWeaponGo != null) {
            UnityEngine.Object.Destroy(sWeaponGo);
        }
        sWeaponInfo = weaponInfo;
        sWeaponInfo = GameData.Instance.WeaponInfoCalc(sWeaponInfo);
        // Without the character scene the held view cannot be shown, so the gun-only view is
        // forced. OnGunLoaded's scene branch relies on this.
        if(sSceneManGo == null) {
            onlyGun = true;
        }

        LoadCamera(rotate, onlyGun);

        if(download)
            sWeaponInfo.Download();   
        // The lambda captures this call's arguments, so the late-arriving gun is placed with the
        // same view settings.
        sWeaponInfo.LoadWeapon(gun => OnGunLoaded(gun, partName, rotate, onlyGun));
        UpdateWeaponInfo(partName);
    }

    /// <summary>
    /// Replaces the shared camera rig and chooses which lighting and camera setup is active for the
    /// requested view.
    /// </summary>
    void LoadCamera(bool rotate, bool onlyGun = true) {
        if (sWeaponCameraGo != null) {
            UnityEngine.Object.Destroy(sWeaponCameraGo);
        }
        // The separate light is active only in the gun-only view and is switched off for the held
        // view.
        if (sWeaponLightGo != null && onlyGun) {
            sWeaponLightGo.SetActiveRecursively(true);
        } else if (sWeaponLightGo) {
            sWeaponLightGo.SetActiveRecursively(false);
        }
        string cameraName = string.Empty;
        // A weapon's own camera is used only once its content is downloaded. Otherwise, or if it
        // names none, a default camera for the weapon type is used.
        if (sWeaponInfo.IsDownloaded()) {
            cameraName = sWeaponInfo.camera_id;
        }
        if (string.IsNullOrEmpty(cameraName)) {
            switch (sWeaponInfo.type) {
                case WeaponInfo.TYPE_SNIPER: cameraName = "Camera_sniper_01_all"; break;
                case WeaponInfo.TYPE_ASSUALT: cameraName = "Camera_assault_01_all"; break;
                case WeaponInfo.TYPE_PISTOL: cameraName = "Camera_pistol_01_all"; break;
            }
        }
        sWeaponCameraGo = ResourcesProvider.Instantiate<GameObject>("weapon_camera/" + cameraName);
        sWeaponCameraGo.transform.localPosition = Vector3.zero;
        sWeaponCameraGo.transform.localEulerAngles = Vector3.zero;
        Camera camera = sWeaponCameraGo.transform.Find("Rotate_Camera").GetComponentInChildren<Camera>();
        // This camera is disabled. Only its transform is used, as GunCamera's target when rotate
        // is set.
        camera.enabled = false;
        if (rotate) {
            SingletonScript<GunCamera>.Instance.target = camera.transform;
            SingletonScript<GunCamera>.Instance.rotate = true;
        }
        // The rig is shown only in the gun-only view. In the held view OnGunLoaded points
        // GunCamera at a camera point inside the scene instead.
        if (onlyGun) {
            sWeaponCameraGo.SetActiveRecursively(true);
        } else {
            sWeaponCameraGo.SetActiveRecursively(false);
        }
    }
    
    /// <summary>
    /// Callback from LoadWeapon. It binds the gun to the current weapon, initialises it with
    /// partName and makes it the shown gun, destroying any gun already stored.
    /// </summary>
    public void OnGunLoaded(AbsGun gun, string partName, bool rotate,bool onlyGun = true) {
        gun.weaponInfo = sWeaponInfo;
        gun.Init(partName);
        if(sWeaponGo != null) {
            GameObject.Destroy(sWeaponGo);
        }
        sWeaponGo = gun.gameObject;
        if (onlyGun) {
            // Gun-only view uses field of view 25.3 with the stand visible and the scene hidden.
            // The held view below uses 20.
            GunCamera.Instance.renderCamera.fov = 25.3f;
            if(sSceneManGo!=null)
                sSceneManGo.SetActiveRecursively(false);
            if(sSceneWeaponGo!=null)
                sSceneWeaponGo.SetActiveRecursively(true);
            
            sWeaponGo.transform.localPosition = Vector3.zero;
            sWeaponGo.transform.localEulerAngles = Vector3.zero;
        } else {
            GunCamera.Instance.renderCamera.fov = 20;
            sSceneManGo.SetActiveRecursively(true);
            if(sSceneWeaponGo!=null)
                sSceneWeaponGo.SetActiveRecursively(false);
            
            // The gun is parented to the character's right-hand bone with zero local offset and
            // rotation, so it sits in the hand.
            sWeaponGo.transform.parent = sSceneManGo.transform.FindChild("hero_01/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/Dummy002 R");
            sWeaponGo.transform.localPosition = Vector3.zero;
            sWeaponGo.transform.localEulerAngles = Vector3.zero;
            
            if (rotate) {
                // In the held view rotation targets the scene's own camera point rather than the
                // rig's Rotate_Camera.
                SingletonScript<GunCamera>.Instance.target = sSceneManGo.transform.FindChild("Rotate_Center_Point/Main Camera");
                SingletonScript<GunCamera>.Instance.rotate = true;
            }
        }
    }

    /// <summary>
    /// Fills the name, the rating line and six stat rows: damage, reload, zoom, stability, cart and
    /// rating. In each row, progress1 shows potential or the upgrade preview depending on the mode.
    /// progress2 shows current progress and is set the same way in every mode.
    /// </summary>
    public void UpdateWeaponInfo(string partName) {
        GetComponent<UILabel>("main_name").text = sWeaponInfo.name;
        if (stateType == typeof(MainState)) {
            GetComponent<UILabel>("main_rating").text = string.Format("Rating:{0}", sWeaponInfo.GetRatingCurrent());
            string format1 = "{0}";
            GetComponent<UILabel>("main_detail1/main_title1").text = string.Format(format1, sWeaponInfo.GetDamageCurrent());
            GetComponent<UILabel>("main_detail2/main_title1").text = string.Format(format1, sWeaponInfo.GetReloadCurrent());
            GetComponent<UILabel>("main_detail3/main_title1").text = string.Format(format1, sWeaponInfo.GetZoomCurrent());
            GetComponent<UILabel>("main_detail4/main_title1").text = string.Format(format1, sWeaponInfo.GetStabilityCurrent(), Singleton<GameContext>.Instance.stability_max);
            GetComponent<UILabel>("main_detail5/main_title1").text = string.Format(format1, sWeaponInfo.GetCartCurrent());
            GetComponent<UILabel>("main_detail6/main_title1").text = string.Format(format1, sWeaponInfo.GetRatingCurrent());

            // Bar length is the weapon's maximum divided by the game-wide maximum, e.g. damageMax
            // 40 with damage_max 80 fills half. Rating uses a fixed ceiling of 1000.
            GetComponent<UISprite>("main_detail1/main_progress1").fillAmount = 1f * sWeaponInfo.damageMax / Singleton<GameContext>.Instance.damage_max;
            GetComponent<UISprite>("main_detail2/main_progress1").fillAmount = 1f * sWeaponInfo.reloadMax / Singleton<GameContext>.Instance.reload_max;
            GetComponent<UISprite>("main_detail3/main_progress1").fillAmount = 1f * sWeaponInfo.zoomMax / Singleton<GameContext>.Instance.zoom_max;
            GetComponent<UISprite>("main_detail4/main_progress1").fillAmount = 1f * sWeaponInfo.stabilityMax / Singleton<GameContext>.Instance.stability_max;
            GetComponent<UISprite>("main_detail5/main_progress1").fillAmount = 1f * sWeaponInfo.cartMax / Singleton<GameContext>.Instance.cart_max;
            GetComponent<UISprite>("main_detail6/main_progress1").fillAmount = 1f * sWeaponInfo.ratingMax / 1000f;

            GetComponent<UISprite>("main_detail1/main_progress1").spriteName = "progress3";
            GetComponent<UISprite>("main_detail2/main_progress1").spriteName = "progress3";
            GetComponent<UISprite>("main_detail3/main_progress1").spriteName = "progress3";
            GetComponent<UISprite>("main_detail4/main_progress1").spriteName = "progress3";
            GetComponent<UISprite>("main_detail5/main_progress1").spriteName = "progress3";
            GetComponent<UISprite>("main_detail6/main_progress1").spriteName = "progress3";
        } else {
            // Without a part name, each row reads current/max, with the max inside a colour tag.
            if (string.IsNullOrEmpty(partName)) {
                GetComponent<UILabel>("main_rating").text = string.Format("Rating:{0}", sWeaponInfo.GetRatingCurrent());
                string format2 = "{0}/[aaaaaa]{1}[-]";
                GetComponent<UILabel>("main_detail1/main_title1").text = string.Format(format2, sWeaponInfo.GetDamageCurrent(), sWeaponInfo.damageMax);
                GetComponent<UILabel>("main_detail2/main_title1").text = string.Format(format2, sWeaponInfo.GetReloadCurrent(), sWeaponInfo.reloadMax);
                GetComponent<UILabel>("main_detail3/main_title1").text = string.Format(format2, sWeaponInfo.GetZoomCurrent(), sWeaponInfo.zoomMax);
                GetComponent<UILabel>("main_detail4/main_title1").text = string.Format(format2, sWeaponInfo.GetStabilityCurrent(), sWeaponInfo.stabilityMax);
                GetComponent<UILabel>("main_detail5/main_title1").text = string.Format(format2, sWeaponInfo.GetCartCurrent(), sWeaponInfo.cartMax);
                GetComponent<UILabel>("main_detail6/main_title1").text = string.Format(format2, sWeaponInfo.GetRatingCurrent(), 1000);

                GetComponent<UISprite>("main_detail1/main_progress1").fillAmount = 1f * sWeaponInfo.damageMax / Singleton<GameContext>.Instance.damage_max;
                GetComponent<UISprite>("main_detail2/main_progress1").fillAmount = 1f * sWeaponInfo.reloadMax / Singleton<GameContext>.Instance.reload_max;
                GetComponent<UISprite>("main_detail3/main_progress1").fillAmount = 1f * sWeaponInfo.zoomMax / Singleton<GameContext>.Instance.zoom_max;
                GetComponent<UISprite>("main_detail4/main_progress1").fillAmount = 1f * sWeaponInfo.stabilityMax / Singleton<GameContext>.Instance.stability_max;
                GetComponent<UISprite>("main_detail5/main_progress1").fillAmount = 1f * sWeaponInfo.cartMax / Singleton<GameContext>.Instance.cart_max;
                GetComponent<UISprite>("main_detail6/main_progress1").fillAmount = 1f * sWeaponInfo.ratingMax / 1000f;

                GetComponent<UISprite>("main_detail1/main_progress1").spriteName = "progress3";
                GetComponent<UISprite>("main_detail2/main_progress1").spriteName = "progress3";
                GetComponent<UISprite>("main_detail3/main_progress1").spriteName = "progress3";
                GetComponent<UISprite>("main_detail4/main_progress1").spriteName = "progress3";
                GetComponent<UISprite>("main_detail5/main_progress1").spriteName = "progress3";
                GetComponent<UISprite>("main_detail6/main_progress1").spriteName = "progress3";
            } else {
                // Upgrade preview for one part. The rating shows the next level's bonus only while
                // at least two levels remain, e.g. with maxLevel 5 it shows at level 3 (3 <= 3)
                // but not at level 4.
                int currentLevel = sWeaponInfo.GetPartLevel(partName);
                int maxLevel = sWeaponInfo.GetPartMaxLevel(partName);
                if(currentLevel <= maxLevel - 2) {
                    GetComponent<UILabel>("main_rating").text = string.Format("Rating:{0}+[00ff00]{1}[-]", sWeaponInfo.GetRatingCurrent(), sWeaponInfo.GetRatingNext(partName));
                } else {
                    GetComponent<UILabel>("main_rating").text = string.Format("Rating:{0}", sWeaponInfo.GetRatingCurrent());
                }
                UpdateLabel(GetComponent<UILabel>("main_detail1/main_title1"), GetComponent<UISprite>("main_detail1/main_progress1"), sWeaponInfo.GetDamageCurrent(), sWeaponInfo.damageMax, sWeaponInfo.GetDamageNext(partName), currentLevel, maxLevel);
                UpdateLabel(GetComponent<UILabel>("main_detail2/main_title1"), GetComponent<UISprite>("main_detail2/main_progress1"), sWeaponInfo.GetReloadCurrent(), sWeaponInfo.reloadMax, sWeaponInfo.GetReloadNext(partName), currentLevel, maxLevel);
                UpdateLabel(GetComponent<UILabel>("main_detail3/main_title1"), GetComponent<UISprite>("main_detail3/main_progress1"), sWeaponInfo.GetZoomCurrent(), sWeaponInfo.zoomMax, sWeaponInfo.GetZoomNext(partName), currentLevel, maxLevel);
                UpdateLabel(GetComponent<UILabel>("main_detail4/main_title1"), GetComponent<UISprite>("main_detail4/main_progress1"), sWeaponInfo.GetStabilityCurrent(), sWeaponInfo.stabilityMax, sWeaponInfo.GetStabilityNext(partName), currentLevel, maxLevel);
                UpdateLabel(GetComponent<UILabel>("main_detail5/main_title1"), GetComponent<UISprite>("main_detail5/main_progress1"), sWeaponInfo.GetCartCurrent(), sWeaponInfo.cartMax, sWeaponInfo.GetCartNext(partName), currentLevel, maxLevel);
                UpdateLabel(GetComponent<UILabel>("main_detail6/main_title1"), GetComponent<UISprite>("main_detail6/main_progress1"), sWeaponInfo.GetRatingCurrent(), 1000, sWeaponInfo.GetRatingNext(partName), currentLevel,maxLevel);

                // In the preview, the potential bars show progress after the next part level
                // rather than the weapon's maximum.
                GetComponent<UISprite>("main_detail1/main_progress1").fillAmount = sWeaponInfo.GetDamageProgressNext(partName);
                GetComponent<UISprite>("main_detail2/main_progress1").fillAmount = sWeaponInfo.GetReloadProgressNext(partName);
                GetComponent<UISprite>("main_detail3/main_progress1").fillAmount = sWeaponInfo.GetZoomProgressNext(partName);
                GetComponent<UISprite>("main_detail4/main_progress1").fillAmount = sWeaponInfo.GetStabilityProgressNext(partName);
                GetComponent<UISprite>("main_detail5/main_progress1").fillAmount = sWeaponInfo.GetCartProgressNext(partName);
                GetComponent<UISprite>("main_detail6/main_progress1").fillAmount = sWeaponInfo.GetRatingProgressNext(partName);
            }
        }

        GetComponent<UISprite>("main_detail1/main_progress2").fillAmount = sWeaponInfo.GetDamageProgress();
        GetComponent<UISprite>("main_detail2/main_progress2").fillAmount = sWeaponInfo.GetReloadProgress();
        GetComponent<UISprite>("main_detail3/main_progress2").fillAmount = sWeaponInfo.GetZoomProgress();
        GetComponent<UISprite>("main_detail4/main_progress2").fillAmount = sWeaponInfo.GetStabilityProgress();
        GetComponent<UISprite>("main_detail5/main_progress2").fillAmount = sWeaponInfo.GetCartProgress();
        GetComponent<UISprite>("main_detail6/main_progress2").fillAmount = sWeaponInfo.GetRatingProgress();
    }

    /// <summary>
    /// Arguments are current, max, next, so the text reads current+next/max, e.g. 30, 50, 5 gives
    /// "30+5/50" with colour tags.
    /// </summary>
    static string sFormat1 = "{0}+[00ff00]{2}[-]/[aaaaaa]{1}[-]";
    static string sFormat2 = "{0}/[aaaaaa]{1}[-]";
    /// <summary>
    /// Shows the gain and the progress4 sprite only when the gain is positive and currentLevel &lt;
    /// maxLevel-1, the same cutoff as the rating line. Otherwise it shows plain current/max with
    /// progress3.
    /// </summary>
    void UpdateLabel(UILabel label, UISprite progress, int current, int max, int next, int currentLevel, int maxLevel) {
        if (next > 0 && currentLevel < maxLevel-1) {
            label.text = string.Format(sFormat1, current, max, next);
            progress.spriteName = "progress4";
        } else {
            label.text = string.Format(sFormat2, current, max);
            progress.spriteName = "progress3";
        }
    }

    /// <summary>
    /// Removes the poll, then destroys the shared gun, camera and scene, leaving the stand and
    /// light. Unity's null check treats destroyed objects as null, so later Init and Reset calls
    /// rebuild them.
    /// </summary>
    public override void Destroy() {
        base.Destroy();
        Handler.Instance.RemoveUpdateAction(UpdateDownloader);

        if (sWeaponGo != null) {
            UnityEngine.Object.Destroy(sWeaponGo);
        }
        if (sWeaponCameraGo != null) {
            UnityEngine.Object.Destroy(sWeaponCameraGo);
        }
        if (sSceneManGo != null) {
            UnityEngine.Object.Destroy(sSceneManGo);
        }
    }
}
