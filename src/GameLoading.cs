/*
 * Runs the loading scene. It registers the UI provider, shows the loading state and prepares game
 * data on a worker thread. Then it prepares the game context, registers the SQLite data provider
 * and resets time scale and fixed step. Finally it starts the default scene load.
 */
using System;
using System.Collections;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Unity;
using jalriNor.Unity.Scenes;
using jalriNor.UI;
using jalriNor.Async;
using jalriNor.Legion.Routers.Common;
using jalriNor.Legion.Routers;

public class GameLoading : AbsSceneLoading {
	public UISprite progressUs;
	public UIAnchor iconAnchor;

	private void Awake() {
		Handler.Instance.StartCoroutineCustom(PrepareC());
	}

	private DoodleLegion doodleLegion;

	private IEnumerator PrepareC() {
		var startTime = Time.realtimeSinceStartup;

		GameData.WorkaroundNewGenerator();

		doodleLegion = Singleton<DoodleLegion>.Instance;

		var router = doodleLegion.Get<IRouter>();
		router.RegisterProvider(UIProvider.PROVIDER_UI, new UIProvider(NGUIManager.Instance));
		doodleLegion.UINext<LoadingState>();
		yield return new WaitForThreadCoroutine(() => {
			GameData.Instance.Prepare();
		});
		Singleton<GameContext>.Instance.Prepare();
		Singleton<GameContext>.Instance.OgReset();
		router.RegisterProvider(AbsDataProvider.PROVIDER_DATA, new SqliteProvider(GameData.Instance));
		doodleLegion.SetTimeScale(1f);
		doodleLegion.SetFixedDeltaTime(0.02f);
		
		// The loading screen stays up at least five seconds: if preparation took 2 s it waits 3 s
		// more, and if it took 6 s it waits 0.
		const float MIN_TIME = 5f;
		var time = Time.realtimeSinceStartup - startTime;
		yield return new WaitForSeconds(Mathf.Max(MIN_TIME - time, 0f));

		StartCoroutine(LoadingDefaultC());
		DoodlePlatform.HideFeatureview();
	}

	private IEnumerator LoadingDefaultC() {
		// The default scene is requested only when no other load was handled and none is already
		// running, so it is never started twice.
		if (!LoadingHandled() && !Singleton<DoodleLegion>.Instance.SceneIsLoading()) {
			Singleton<DoodleLegion>.Instance.SceneLoadAsync(defaultLoading, string.Empty);
		}
		yield return null;
	}

	private void OnProgress(float progress) {
		try {
		} catch (Exception e) {

		}
	}
}
