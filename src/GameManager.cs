/*
 * Runs one mission as a state machine. Entering init loads the map, then the spawns, and only then
 * initialises the player, enters the start state and listens for the mission's win and lose
 * triggers. Start plays ambience and starts the "Game" timer but keeps it paused until the fake
 * loading mask hides. It may also show a preview of the wanted target. Win, lose and timer expiry
 * all stop the listeners, freeze the player and lock the UI. After a delay they enter the game
 * over state and open the win or lose UI. A shared timestamp keeps a second ending from running
 * within seven seconds.
 */
using System;
using System.Collections;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.Routers.Common;
using jalriNor.Sniper.Messages;
using jalriNor.Unity;
using jalriNor.Unity.Scenes;

public class GameManager : AbsFSMController<GameManager.GameState> {
	public enum GameState {
		GameInit,
		GameStart,
		GamePause,
		GameContinue,
		GameOver
	}

	protected static GameManager sInstance;

	/// <summary>
	/// Finds the object named "_GameManager", creating it and adding the component if either is
	/// absent, and caches the result.
	/// </summary>
	public static GameManager Instance {
		get {
			if (sInstance == null) {
				var go = GameObject.Find("_GameManager");
				if (go == null) {
					go = new GameObject("_GameManager");
				}
				var instance = go.GetComponent<GameManager>();
				if (instance == null) {
					instance = go.AddComponent<GameManager>();
				}
				sInstance = instance;
				return instance;
			} else {
				return sInstance;
			}
		}
	}
	
	public TimeProvider.Timer timer;

	public InputPlayerController playerController;

	public PlayingSceneParam playingSceneParam;

	public Wanted wanted;

	public SoundOperator citySoundOperator;
	public SoundOperator nervousSoundOperator;
	
	public bool setting_blood;

	/// <summary>
	/// A duplicate destroys its own object and returns before registering any listener, so only one
	/// instance holds the timer subscription.
	/// </summary>
	public override void Awake() {
		if (sInstance == null || sInstance == this) {
			sInstance = this;
		} else {
			Destroy(gameObject);
			return;
		}
		base.Awake();
		Singleton<GameContext>.Instance.RegisterKvListener<string>(GameContext.TMP_TAG, OnTag);
		timer = Singleton<DoodleLegion>.Instance.GetTimer("Game");
		timer.onTimerEvent += OnTimerEvent;
		setting_blood = Singleton<GameContext>.Instance.setting_blood;
	}

	/// <summary>
	/// Mirrors the game timer into the context every frame so other code can read time used.
	/// </summary>
	private void Update() {
		Singleton<GameContext>.Instance.og_time_used = (int)timer.CurrentTime;
	}

	private void OnDestroy() {
		Singleton<GameContext>.Instance.UnregisterKvListener<string>(GameContext.TMP_TAG, OnTag);
		if (playingSceneParam != null && playingSceneParam.missionInfo != null) {
			Singleton<DoodleLegion>.Instance.StopListening(playingSceneParam.missionInfo.win_trigger, OnWin);
			Singleton<DoodleLegion>.Instance.StopListening(playingSceneParam.missionInfo.lose_trigger, OnLose);
		}
		if (timer == null) return;
		timer.Stop();
		timer.currentTime = -1;
		timer.onTimerEvent -= OnTimerEvent;
	}

	/// <summary>
	/// Each state handler runs synchronously; the coroutine ends in the same frame.
	/// </summary>
	public override IEnumerator StateEnter(ControllerFSMState state)
	{
		switch (state.enumValue) {
			case GameState.GameInit:
				GameInit();
				break;
			case GameState.GameStart:
				GameStart();
				break;
			case GameState.GamePause:
				GamePause();
				break;
			case GameState.GameOver:
				GameOver();
				break;
		}
		yield break;
	}

	/// <summary>
	/// The two onLoaded callbacks chain the steps: map init finishes, then spawns init, then the
	/// player starts. Each callback clears itself first, so a repeated load signal does not run the
	/// step twice.
	/// </summary>
	public void GameInit()
	{
		BlackUIMask.Instance.ShowFakeLoading();
		playingSceneParam = Global.Instance.GetSceneParam<PlayingSceneParam>("Playing");
		if (playingSceneParam != null) {
			// In the mission editor the mission comes from the map rather than the scene
			// parameter.
			if (MissionBuilder.Instance.isEditor) {
				playingSceneParam.missionInfo = SceneMapDistrict.Instance.missionInfo;
			}
			// Spawn data already assigned is kept; it is loaded for the mission only when the list
			// is empty.
			if (SpawnManager.Instance.spawnInfos.Count == 0) {
				SpawnManager.Instance.spawnInfos = GameData.Instance.GetSpawnInfos(playingSceneParam.missionInfo.ID);
			}
			SceneMapDistrict.Instance.missionInfo = playingSceneParam.missionInfo;
		} else {
			SpawnManager.Instance.spawnInfos = GameData.Instance.GetSpawnInfos(SceneMapDistrict.Instance.missionInfo.ID);
		}
		SpawnManager.Instance.onLoaded = () => {
			SpawnManager.Instance.onLoaded = null;
			playerController.Init();
			Singleton<GameContext>.Instance.OgReset();
			ChangeState(GameState.GameStart);
			Singleton<DoodleLegion>.Instance.StartListening(playingSceneParam.missionInfo.win_trigger, OnWin);
			Singleton<DoodleLegion>.Instance.StartListening(playingSceneParam.missionInfo.lose_trigger, OnLose);
		};
		SceneMapDistrict.Instance.onLoaded = () => {
			SceneMapDistrict.Instance.onLoaded = null;
			SpawnManager.Instance.Init();
			NGUIManager.Instance.SetProgress(NGUIManager.sPlayingProgress + NGUIManager.sSceneProgress);
		};
		SceneMapDistrict.Instance.Init();
	}

	/// <summary>
	/// The timer is started and paused at once, then continued one second later together with
	/// hiding the mask, so mission time does not run while loading is still covered.
	/// </summary>
	public void GameStart()
	{
		if (SoundManager.Instance.playEffect) {
			citySoundOperator.audioSource.Play();
		}
		timer.Start(3000f);
		Handler.Instance.HandleDelay(() => {
			NGUIManager.Instance.IsLocked = false;
			BlackUIMask.Instance.HideFakeLoading();
			timer.Continue();
			NGUIManager.Instance.SetProgress(1f);
		}, 1f);
		timer.Pause();
		Singleton<GameContext>.Instance.OgReset();
		var spawnInfo = GameData.Instance.GetWantedInfo(SpawnManager.Instance.spawnInfos);
		// Sniper and black ops missions show the wanted target first, except when the spawn id contains
		// "MissionInfo_01". The spawn info is deep-cloned so the preview model cannot change the
		// mission's own copy. The model sits on the "Wanted" layer with its controller disabled.
		if (playingSceneParam.missionInfo.type == MissionInfo.TYPE_SNIPER || playingSceneParam.missionInfo.type == MissionInfo.TYPE_BLACKOPS) {
			if (spawnInfo != null && !spawnInfo.ID.Contains("MissionInfo_01")) {
					spawnInfo = spawnInfo.DeepClone();
					wanted = ResourcesProvider.InstantiateComponent<Wanted>("items/WantedCamera_Light");
					var combatController = ResourcesProvider.InstantiateComponent<AbsManController>(spawnInfo.path);
					combatController.spawnInfo = spawnInfo;
					combatController.gameObject.layer = LayerMask.NameToLayer("Wanted");
					combatController.transform.parent = wanted.transform;
					combatController.transform.localPosition = Vector3.zero;
					combatController.WakeUp();
					combatController.CrossFade("npc_M_pose_01", 0.3f);
					combatController.enabled = false;
					NGUIManager.Instance.IsLocked = true;
					Handler.Instance.HandleDelay(() => {
						wanted.Show();
					}, 1.2f);
			}
		}
	}
	
	public void GamePause()
	{
	}
	
	public void GameContinue() {
	}
	
	public void GameOver()
	{
		SniperTutorialManager.Instance.Hide();
		if (playingSceneParam != null && playingSceneParam.missionInfo != null) {
			Singleton<DoodleLegion>.Instance.StopListening(playingSceneParam.missionInfo.win_trigger, OnWin);
			Singleton<DoodleLegion>.Instance.StopListening(playingSceneParam.missionInfo.lose_trigger, OnLose);
		}
	}

	private void OnTag(string key, string oldValue, string newValue, params object[] messages) {
	}

	/// <summary>
	/// Timer ticks update time used, and running out of time is handled as a loss with an empty
	/// key.
	/// </summary>
	private void OnTimerEvent(TimeProvider.Timer.TimerEvent timerEvent) {
		switch (timerEvent) {
		case TimeProvider.Timer.TimerEvent.OnStart:
			break;
		case TimeProvider.Timer.TimerEvent.OnPause:
			break;
		case TimeProvider.Timer.TimerEvent.OnContinue:
			break;
		case TimeProvider.Timer.TimerEvent.OnStop:
			break;
		case TimeProvider.Timer.TimerEvent.OnUpdate:
			Singleton<GameContext>.Instance.og_time_used = (int)timer.currentTime;
			break;
		case TimeProvider.Timer.TimerEvent.OnTimeUp:
			OnLose(string.Empty, null);
			break;
		}
	}

	/// <summary>
	/// Slow motion for five real seconds: the scale of 0.1 is reapplied every frame in case
	/// something else changes it, then restored to 1.
	/// </summary>
	private IEnumerator WaitForSlowTime() {
		var startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - startTime < 5f) {
			Time.timeScale = 0.1f;
			yield return null;
		}
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Last ending time on the real clock. An ending at t=100 makes any win or loss before t=107 do
	/// nothing beyond stopping the music.
	/// </summary>
	private float lastGameOverTime;
	public void OnWin(string key, object[] messages) {
		StopBgm();
		if (Time.realtimeSinceStartup - lastGameOverTime > 7f) {
			BlackUIMask.Instance.ShowBlackTopBottom();
			PlayerZoom.Instance.slider.value = 0f;
			playerController.ChangeState(PlayerState.Idle);
			lastGameOverTime = Time.realtimeSinceStartup;
			if (playingSceneParam != null && playingSceneParam.missionInfo != null) {
				Singleton<DoodleLegion>.Instance.StopListening(playingSceneParam.missionInfo.win_trigger, OnWin);
				Singleton<DoodleLegion>.Instance.StopListening(playingSceneParam.missionInfo.lose_trigger, OnLose);
			}
			StopPlayer();
			// The playing HUD is hidden right away, while the game over state and win screen wait
			// five seconds, matching the slow-motion span.
			Singleton <DoodleLegion>.Instance.EventPost<HidePlayingEvent>(new HidePlayingEvent());
			NGUIManager.Instance.IsLocked = true;
			Handler.Instance.StartCoroutineCustom(WaitForSlowTime());
			Handler.Instance.HandleDelay(() => {
				NGUIManager.Instance.IsLocked = false;
				ChangeState(GameState.GameOver);
				Win();
			}, 5f);
			Handler.Instance.HandleDelay(() => {
				SoundManager.Instance.PlayEffect(UnityEngine.Random.value > 0.5f ? "mission_complete_01" : "mission_complete_02");
			}, 1f);
		}
	}

	public void OnLose(string key, object[] messages) {
		StopBgm();
		if (Time.realtimeSinceStartup - lastGameOverTime > 7f) {
			PlayerZoom.Instance.slider.value = 0f;
			playerController.ChangeState(PlayerState.Idle);
			lastGameOverTime = Time.realtimeSinceStartup;
			if (playingSceneParam != null && playingSceneParam.missionInfo != null) {
				Singleton<DoodleLegion>.Instance.StopListening(playingSceneParam.missionInfo.win_trigger, OnWin);
				Singleton<DoodleLegion>.Instance.StopListening(playingSceneParam.missionInfo.lose_trigger, OnLose);
			}
			StopPlayer();
			NGUIManager.Instance.IsLocked = true;
			// An empty key means the timer ran out: the dead overlay shows and the HUD hides half
			// a second later. A lose trigger hides the HUD at once.
			if (string.IsNullOrEmpty(key)) {
				PlayerZoom.Instance.deadglass.enabled = true;
				Handler.Instance.HandleDelay(() => {
					Singleton <DoodleLegion>.Instance.EventPost<HidePlayingEvent>(new HidePlayingEvent());
				}, 0.5f);
			} else {
				Singleton <DoodleLegion>.Instance.EventPost<HidePlayingEvent>(new HidePlayingEvent());
			}
			Handler.Instance.HandleDelay(() => {
				NGUIManager.Instance.IsLocked = false;
				ChangeState(GameState.GameOver);
				Lose();
			}, 1f);
		}
	}

	private void Win() {
		SoundManager.Instance.PlayEffect("win");
		Singleton<DoodleLegion>.Instance.UINext<WinState>(true);
	}
	
	private void Lose() {
		SoundManager.Instance.PlayEffect("lose");
		Singleton<DoodleLegion>.Instance.UINext<LoseState>();
	}

	/// <summary>
	/// A player firing a non-sniper gun is sent back to its previous state; otherwise only queued
	/// state changes are dropped, so no pending action runs after the mission ends.
	/// </summary>
	private void StopPlayer() {
		if (Instance.playerController.fsmMachine.CurrentEnum == PlayerState.Fire && !(Instance.playerController.gun is SniperRifle)) {
			Instance.playerController.LastState();
		} else {
			Instance.playerController.fsmMachine.waitForChangeStates.Clear();
		}
	}

	/// <summary>
	/// Swaps the city ambience for the tense track only while the city track plays and effects are
	/// on. Because the city track is then stopped, later calls do nothing.
	/// </summary>
	public void Nervous() {
		if (citySoundOperator.audioSource.isPlaying && SoundManager.Instance.playEffect) {
			citySoundOperator.audioSource.Stop();
			citySoundOperator.gameObject.SetActiveRecursively(false);
			nervousSoundOperator.gameObject.SetActiveRecursively(true);
			nervousSoundOperator.audioSource.Play();
		}
	}

	public void StopBgm() {
		citySoundOperator.audioSource.Stop();
		nervousSoundOperator.audioSource.Stop();
	}
}
