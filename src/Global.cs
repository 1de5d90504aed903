/*
 * Persistent service object that prepares the app once at startup. It registers UI, time and
 * SQLite data providers, loads game data on a worker thread and animates the loading bar. It then
 * opens the default scene and starts a session timer. It also answers background timers, refilling
 * energy and rotating limited-time offers, and counts seconds played.
 */
using System;
using System.Collections;
using UnityEngine;
using jalriNor.Async;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.Routers;
using jalriNor.Legion.Routers.Common;
using jalriNor.Net;
using jalriNor.Unity;
using jalriNor.Unity.Scenes;
using jalriNor.UI;

public class Global : SingletonScript<Global> {
	public Handler handler;
	public NGUIManager nguiManager;
	public TimeProvider timeProvider;

	public string defaultLoading = "Main";

	public Daily daily = new Daily();

	private DoodleLegion doodleLegion;
	
	/// <summary>
	/// A parameter stored by the scene system wins. When none exists, a default for "Main" or
	/// "Playing" is built, and other names give null.
	/// </summary>
	public T GetSceneParam<T>(string sceneName) where T : ISceneParam {
		var sceneParam = doodleLegion.SceneGetSceneParam<T>(sceneName);
		if (sceneParam == null) {
			sceneParam = GameSceneParam.GetSceneParamDebug<T>(sceneName);
		}
		return sceneParam;
	}

	private IEnumerator PrepareC() {
		const float MIN_TIME = 1f;
		var startTime = Time.realtimeSinceStartup;
		doodleLegion = Singleton<DoodleLegion>.Instance;
		doodleLegion.EventRegister<TimeProvider.BgTimer>(OnBgTimer);
		nguiManager.Init();
		var router = doodleLegion.Get<IRouter>();
		router.RegisterProvider(UIProvider.PROVIDER_UI, new UIProvider(nguiManager));
		doodleLegion.UINext<LoadingState>();
		
		router.RegisterProvider(TimeProvider.PROVIDER_TIME, timeProvider);
		Singleton<DownloadManager>.Instance.onFinish += downloader => doodleLegion.EventPost(downloader);
		Singleton<GameContext>.Instance.Prepare();
		GameData.WorkaroundNewGenerator();
		yield return new WaitForThreadCoroutine(() => {
			var gameData = GameData.Instance;
			
			GC.Collect();
		});
		daily.canReset = true;
		DoodlePlatform.GetTime();
		router.RegisterProvider(AbsDataProvider.PROVIDER_DATA, new SqliteProvider(GameData.Instance));
		doodleLegion.SetTimeScale(1f);
		doodleLegion.SetFixedDeltaTime(0.02f);
		
		// The bar fills over what preparation left of MIN_TIME, at least 0.1 s: preparing for 0.8 s
		// animates the bar for about 0.2 s more.
		var time = Time.realtimeSinceStartup - startTime;
		var minTime = Mathf.Max(MIN_TIME - time, 0.1f);
		var currentTime = 0f;
		while(currentTime < minTime) {
			currentTime += Time.deltaTime;
			NGUIManager.Instance.OnLoadingProgress(currentTime/minTime);
			yield return null;
		}
		StartCoroutine(LoadingDefaultC());
		DoodlePlatform.HideFeatureview();
		timeProvider.AddOrUpdateBgTimer(GameData.TIMER_SESSION, 0, 24, 0);
		// Counts app openings in a persistent preference by adding one to the stored value.
		Singleton<GameContext>.Instance.SetKvPref(GameContext.TMP_OPEN, Singleton<GameContext>.Instance.GetKvPref<int>(GameContext.TMP_OPEN) + 1);
	}

	private IEnumerator LoadingDefaultC() {
		if (!Singleton<DoodleLegion>.Instance.SceneIsLoading() && Application.loadedLevelName.Equals("Loading")) {
			Singleton<DoodleLegion>.Instance.SceneLoadAsync(defaultLoading, string.Empty);
		} else {
			nguiManager.OnLoadingFinish();
		}
		yield return null;
	}

	private void OnBgTimer(TimeProvider.BgTimer bgTimer) {
		switch (bgTimer.key) {
		case GameData.TIMER_ENERGY:
			var timeSpan = DateTime.UtcNow - bgTimer.time;
			// One unit per ten full minutes plus one: a timer that fired 25 minutes ago gives 2 +
			// 1 = 3.
			int count = (int)(timeSpan.TotalMinutes / 10) + 1;
			GameData.Instance.UpdateItemInfo(GameData.ID_ENERGY, count);
			var itemInfo = GameData.Instance.GetItemInfo(GameData.ID_ENERGY);
			// The refill timer is re-armed only while energy stays below its limit.
			if (itemInfo.count < itemInfo.count_limit) {
				TimeProvider.Instance.AddOrUpdateBgTimer(GameData.TIMER_ENERGY, 0, 10, 0);
			}
			break;
		default:
			// For the "48H" tag the current offer is switched off and a random one switched on,
			// both saved. The new offer, if any, is announced and an open payment screen resets.
			if (bgTimer.key.Contains("TIMER_LTO_")) {
				var ltoInfo = GameData.Instance.GetLtoInfo(bgTimer.tag);
				switch (bgTimer.tag) {
				case "48H":
					ltoInfo.Offering(false);
					GameData.Instance.Update(ltoInfo);
					ltoInfo = GameData.Instance.RandomLtoInfo(2);
					if (ltoInfo != null) {
						ltoInfo.Offering(true);
						GameData.Instance.Update(ltoInfo);
					}
					break;
				}
				if (ltoInfo != null) {
					Singleton<DoodleLegion>.Instance.EventPost(ltoInfo);
				}
				var currentState = Singleton<DoodleLegion>.Instance.UICurrent();
				if (currentState is PaymentState) {
					((PaymentState)currentState).Reset();
				}
			}
			break;
		}
	}

	public override void Awake() {
		base.Awake();
		// Only the surviving singleton runs preparation, so a duplicate never loads data twice.
		if (sInstance == this) {
			handler.StartCoroutineCustom(PrepareC());
		}
	}

	private int lastTime;
	/// <summary>
	/// Adds one each time the whole-second part of real time changes, so it counts seconds the app
	/// has run.
	/// </summary>
	private void Update() {
		var time = (int)Time.realtimeSinceStartup;
		if (time != lastTime) {
			lastTime = time;
			Singleton<GameContext>.Instance.st_time_played++;
		}
	}
	
	private void OnDestroy() {
		if (sInstance == this) {
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}
	}
}
