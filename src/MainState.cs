/*
 * Drives the main menu panel. Init builds four component holders and registers Update with the
 * shared per-frame handler; Destroy unregisters it. Reset runs whenever the panel is shown: it
 * stores the first offering LTO info and the label that Update keeps rewriting with that offer's
 * time string, and refills the weapon detail from a random equipped slot. Only on the first Reset
 * in the process (the static firstAd flag) does it schedule an ad, the offer dialog or the daily
 * dialog. OnClick maps button names to the next state, and PushOut and PopOut leave full-screen
 * weapon view before running the base transition.
 */
using System; using UnityEngine; using System.Collections; using System.Reflection; using System.Collections.Generic;
using jalriNor.Legion.UI;
using jalriNor.Unity;
using jalriNor.Excel;
using jalriNor.Cs;
using jalriNor.UI;
using jalriNor.Legion;

public class MainState : AbsSniperPanelState {
	
	private LtoInfo offeringLtoInfo;
	private UILabel weaponTimeLabel;
	/// <summary>
	/// Static, so it outlives MainState instances and the ad, offer and daily logic in Reset fires
	/// only once per process.
	/// </summary>
	private static bool firstAd = true;
	public override void Init() {
		AddCompHolder(new NGUICompHolder ("mainpanel", new Vector2(0.5f,0.5f), Vector2.one));
		AddCompHolder(new WeaponDetailHolder (GetType(), "main_weapon_detail", new Vector2 (0.86f, 0.5f), new Vector3(0.78f,1)));
		AddCompHolder(new TopBarHolder ("main_topbar", new Vector2(0.5f,0.5f), Vector2.one, true));
		AddCompHolder(new WeaponTextureHolder ("weapontexturepanel", new Vector2(0.36f, 0.52f), new Vector2(0.8f,0.8f), true));
		
		// Paired with RemoveUpdateAction in Destroy so the handler stops calling Update once this
		// state is torn down.
		Handler.Instance.AddUpdateAction(Update);
		
		NGUIManager.Instance.nguiRootHolder.GetRootTransform().Find("bgpanel").gameObject.SetActiveRecursively(false);
	}
	
	public override void Destroy ()
	{
		base.Destroy ();
		Handler.Instance.RemoveUpdateAction(Update);
	}
	
	private void Update() {
		// Both fields stay null until the first Reset, so Update does nothing before then.
		if(offeringLtoInfo != null && weaponTimeLabel != null) {
			weaponTimeLabel.text  = offeringLtoInfo.GetTimeStr();
		}
	}
	
	public override System.Collections.IEnumerator PushOut (IUIState state, params object[] messages)
	{
		WeaponTextureHolder weaponTexture = (WeaponTextureHolder)GetCompHolder ("weapontexturepanel");
		if(weaponTexture.fullScreen) {
			weaponTexture.Toggle();
		}
		// Steps the base coroutine by hand and forwards each yielded value, so the base transition
		// runs inside this one after the texture toggle.
		IEnumerator coroutine = base.PushOut(state, messages);
		while(coroutine.MoveNext()){
			yield return coroutine.Current;
		}
	}
	
	public override System.Collections.IEnumerator PopOut (IUIState state, params object[] messages)
	{
		WeaponTextureHolder weaponTexture = (WeaponTextureHolder)GetCompHolder ("weapontexturepanel");
		if(weaponTexture.fullScreen) {
			weaponTexture.Toggle();
		}
		IEnumerator coroutine = base.PopOut(state, messages);
		while(coroutine.MoveNext()){
			yield return coroutine.Current;
		}
	}
	
	public override void OnClick (GameObject go)
	{
		base.OnClick (go);
		switch(go.name) {
		case "main_playbutton":
			DoodleLegion.Instance.UINext<MissionState>();
			break;
		case "main_weaponbutton":
			DoodleLegion.Instance.UINext<WeaponTypeState>();
			break;
		case "main_shopbutton":
			DoodleLegion.Instance.UINext<PaymentState>("Package");
			break;
		case "main_moregamesbutton":
			DoodlePlatform.MoreGames();
			// The flag persists, and the Reset call below reads it to hide the red marker sprite
			// on the more-games panel.
			GameContext.Instance.SetKvPref<bool>("TMP_MOREGAMES", true);
			Reset();
			break;
		case "main_dailybutton":
			DoodleLegion.Instance.UINext<DailyState>();
			break;
		case "main_frame":
			DoodleLegion.Instance.UINext<WeaponUpgradeState>(WeaponDetailHolder.sWeaponInfo);
			break;
		case "main_recommendbutton":
			DoodleLegion.Instance.UINext<PaymentState>("Package");
			break;
		}
		
		// Logged for every click, including names that match no case.
		FlurryLogger.Instance.btn_MainPage(go.name);
	}
	
	public override void Reset(params object[] messages)
	{
		base.Reset (messages);
		GetCompHolder("main_topbar").Reset(messages);
		// Takes element 0 and calls Init on it before Update reads its time string, so the
		// offering list must not be empty.
		offeringLtoInfo = GameData.Instance.GetOfferingLtoInfos()[0];
		offeringLtoInfo.Init();
		weaponTimeLabel = GetCompHolder("mainpanel").GetComponent<UILabel>("main_recommend/main_recommendlabel");
		((WeaponDetailHolder)GetCompHolder("main_weapon_detail")).Reset(GameData.Instance.GetEquipedWeaponInfo(UnityEngine.Random.Range(1, 4)), string.Empty, true, false, true);
		
		// ads
		if(SniperTutorialManager.Instance.GetOrNew<MainPlay>().IsDone) {
			
			if(firstAd) {
				firstAd = false;
				// When the stored TMP_OPEN value (default 1) equals 3, the offer dialog replaces
				// both the ad and the daily dialog.
				if(GameContext.Instance.GetKvPref<int>("TMP_OPEN", 1) == 3) {
					ShowLto();
				} else {
					Handler.Instance.HandleDelay(()=>{
						DoodlePlatform.ShowAds();
					}, 1.5f);
					// Shows the daily dialog if the show flag is set or at least one day is
					// available.
					if(Global.Instance.daily.show || Global.Instance.daily.GetAvailableDayCount() >= 1) {
						ShowDaily();
					}
				}
			}
		} else if(firstAd) {
			// Before the MainPlay tutorial is done, the first Reset only schedules an ad after 0.1
			// s.
			firstAd = false;
			Handler.Instance.HandleDelay(()=>{
				DoodlePlatform.ShowAds();
			}, 0.1f);
		}
		
		if(GameContext.Instance.GetKvPref<bool>("TMP_MOREGAMES")) {
			GetCompHolder("mainpanel").GetComponent<UISprite>("main_moregamespanel/main_moregamered").enabled = false;
		} else {
			GetCompHolder("mainpanel").GetComponent<UISprite>("main_moregamespanel/main_moregamered").enabled = true;
		}
		
		SniperTutorialManager.Instance.StartTutorial<MainPlay>();

		DoodlePlatform.ClearNotification();
	}
	
	private void ShowLto() {
		// Input stays locked for the 1 s delay. The callback pushes the offer only if MainState is
		// still the current state, so it is not stacked on another screen.
		NGUIManager.Instance.IsLocked = true;
		Handler.Instance.HandleDelay(()=>{
			NGUIManager.Instance.IsLocked = false;
			if(DoodleLegion.Instance.UICurrent().Key().Equals(typeof(MainState).Name))
				DoodleLegion.Instance.UINext<RecommendPackageState>(GameData.Instance.GetOfferingLtoInfos()[0]);
		}, 1f);
	}
	 
	private void ShowDaily() {
		NGUIManager.Instance.IsLocked = true;
		// Clearing the flag keeps it from triggering the daily dialog again on a later check.
		Global.Instance.daily.show = false;
		Handler.Instance.HandleDelay(()=>{
			NGUIManager.Instance.IsLocked = false;
			if(DoodleLegion.Instance.UICurrent().Key().Equals(typeof(MainState).Name))
				DoodleLegion.Instance.UINext<DailyState>();
		}, 1f);
	}

	public override IUIState LastState { get {
			// Going back from the main menu always resolves to QuitState; the setter still passes
			// the value to the base, but this getter ignores it.
			return NGUIManager.Instance.GetState(typeof(QuitState).Name);
		}set {
			base.LastState = value;
		}}

	public override void OnShowAds ()
	{
	}

	public override void OnHideAds ()
	{
	}
}
