/*
 * Manages NGUI screen states and the scene-loading overlay. Init builds the UI root once, finds
 * its camera and registers the loading state, whose ring sprite and anchor show progress. Start
 * registers three scene callbacks with DoodleLegion. Loading start resets the bar or clears
 * states, progress fills the ring, and finish picks the screen to open for the new scene. States
 * live in uiStates, keyed by their type's short name. GetState, Next and Last create a missing
 * state by reflection from that name and parent it under the root's camera.
 */
using System.Collections.Generic;
using System.Linq;
using jalriNor.Cs;
using jalriNor.UI;
using jalriNor.Legion;
using jalriNor.Unity;
using UnityEngine;
using Random = UnityEngine.Random;
using jalriNor.Legion.UI;

public class NGUIManager : AbsUIManager<NGUIManager>
{
    public NGUIRootHolder nguiRootHolder;

    public List<GameObject> gameObjects;
    public UISprite loadingUs;
    public UIAnchor loadingAnchor;
    public Camera uiCamera;

    public bool lockBack = false;

    /// <summary>
    /// This is the share of the bar given to a load whose target is Playing. Progress reports are
    /// scaled by it, and OnLoadingFinish for Playing sets the bar to exactly this value.
    /// </summary>
    public static float sPlayingProgress = 0.6f;
    public static float sSceneProgress = 0.2f;
    public static float sSpawnProgress = 0.2f;

    private bool init = false;

    /// <summary>
    /// The init guard makes repeat calls keep the existing root and states. Init must run before
    /// any scene callback, because SetProgress dereferences loadingUs and loadingAnchor, which are
    /// found here.
    /// </summary>
    public override void Init()
    {
        if (!init)
        {
            init = true;
            nguiRootHolder = new NGUIRootHolder("UI Root");
            this.uiCamera = nguiRootHolder.go.GetComponentInChildren<Camera>();

            uiStates = new Dictionary<string, IUIState>();
            LoadingState loadingState = new LoadingState();
            loadingUs = loadingState.go.transform.Find("loadingpanel/loading_loadingring_01").GetComponent<UISprite>();
            loadingAnchor = loadingState.go.transform.Find("loadingpanel/loading_loadingring_02").GetComponent<UIAnchor>();
            AddState(loadingState);
        }
    }

    /// <summary>
    /// Setting the lock also disables NGUIClick input and sets lockBack, so the Escape back step is
    /// ignored while the UI is locked.
    /// </summary>
    public override bool IsLocked
    {
        set
        {
            base.IsLocked = value;
            NGUIClick.sIsEnable = !value;
            this.lockBack = value;
        }

        get
        {
            return base.IsLocked;
        }
    }

    void Start()
    {
        DoodleLegion.Instance.SceneRegister(OnLoadingStart, OnLoadingProgress, OnLoadingFinish);
    }

    public override void Update()
    {
        // Escape first dismisses any showing full-screen ad. Only when none is showing does it
        // step back through Last, and then only if lockBack is false.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (DoodlePlatform.IsFullScreenShowing() || DoodlePlatform.IsFullScreenSmallIsShowing())
            {
                DoodlePlatform.HideAds();
                DoodlePlatform.HideExitAds();
            }
            else
            {
                if (!lockBack)
                {
                    Last();
                }
            }
        }
    }

    public void OnLoadingStart()
    {
        //触发gc跟unloadasset
        if (Random.value < 0.1f)
        {
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
        }

        DoodleLegion.Instance.SetTimeScale(1f);
        // This switches on the scene loaded when the callback runs. For Loading, every state
        // except the loading screen is dropped. For any other scene, the bar is reset to zero
        // without the max rule, so it can move backwards.
        switch (Application.loadedLevelName)
        {
            case "Loading":
                ClearState();
                break;
            default:
                SetProgress(0);
                break;
        }
        SoundManager.Instance.StopAllEffect();
    }

    /// <summary>
    /// For a Playing target the reported progress is scaled: 0.5 becomes 0.5 × 0.6 = 0.3. Passing
    /// max=true keeps the bar from moving back.
    /// </summary>
    public void OnLoadingProgress(float progress)
    {
        string targetScene = DoodleLegion.Instance.SceneGetTarget();

        switch (targetScene)
        {
            case "Playing":
                SetProgress(progress * sPlayingProgress, true);
                break;
            default:
                SetProgress(progress, true);
                break;
        }

    }

    /// <summary>
    /// With max set, the ring fill and anchor offset only grow: a current value of 0.4 and a new
    /// value of 0.3 keep 0.4. Without it, both are overwritten, which is how the reset to 0 and the
    /// final jumps to 0.6 or 1 take effect. BlackUIMask receives the same value and flag.
    /// </summary>
    public void SetProgress(float progress, bool max = false)
    {
        if (max)
        {
            this.loadingUs.fillAmount = Mathf.Max(loadingUs.fillAmount, progress);
            this.loadingAnchor.relativeOffset.x = Mathf.Max(loadingAnchor.relativeOffset.x, progress);
        }
        else
        {
            this.loadingUs.fillAmount = progress;
            this.loadingAnchor.relativeOffset.x = progress;
        }

        BlackUIMask.Instance.UpdateFakeLoading(progress, max);
    }

    public void OnLoadingFinish()
    {
        // The UI is unlocked before any screen switch below, so a lock left from the Playing
        // branch of an earlier load does not carry over.
        this.IsLocked = false;

        switch (Application.loadedLevelName)
        {
            case "Loading":
                break;
            case "Main":
                if (!SoundManager.Instance.IsPlaying("bgm_mainpage"))
                {
                    SoundManager.Instance.PlayMusic("bgm_mainpage");
                }
                SoundManager.Instance.StopMusic("city");

                // GetState creates these states by reflection if they are missing, so they exist
                // before the first Main screen opens.
                GetState<MissionState>();
                GetState<PlayerInfoState>();
                GetState<PaymentState>();

                SetProgress(1f);

                MainSceneParam mainSceneParam = Global.Instance.GetSceneParam<MainSceneParam>("Main");
                // nextState chooses the first screen. It is reset to STATE_MAIN in every branch,
                // so later visits open MainState unless something sets it again. Unknown values
                // also fall back to MainState.
                switch (mainSceneParam.nextState)
                {
                    case MainSceneParam.STATE_MAIN:
                        mainSceneParam.nextState = MainSceneParam.STATE_MAIN;
                        DoodleLegion.Instance.UINext<MainState>();
                        break;
                    case MainSceneParam.STATE_MISSION:
                        mainSceneParam.nextState = MainSceneParam.STATE_MAIN;
                        DoodleLegion.Instance.UINext<MissionState>(mainSceneParam.missionInfo);
                        break;
                    case MainSceneParam.STATE_POWERUPS:
                        mainSceneParam.nextState = MainSceneParam.STATE_MAIN;
                        DoodleLegion.Instance.UINext<PowerUpsState>();
                        break;
                    case MainSceneParam.STATE_UPGRADE:
                        mainSceneParam.nextState = MainSceneParam.STATE_MAIN;
                        DoodleLegion.Instance.UINext<WeaponUpgradeState>(GameData.Instance.GetEquipedWeaponInfo(mainSceneParam.gunType));
                        break;
                    case MainSceneParam.STATE_VIP:
                        mainSceneParam.nextState = MainSceneParam.STATE_MAIN;
                        DoodleLegion.Instance.UINext<PlayerInfoState>(PlayerInfoState.PageInfo.Vip);
                        break;
                    default:
                        mainSceneParam.nextState = MainSceneParam.STATE_MAIN;
                        DoodleLegion.Instance.UINext<MainState>();
                        break;
                }
                break;
            case "Playing":
                SoundManager.Instance.StopMusic("bgm_mainpage");
                // The bar is set to 0.6, not 1, without the max rule.
                SetProgress(sPlayingProgress);
                // The lock is cleared around the switch to PlayingState and set again right after
                // it. This leaves clicks and the Escape back step disabled while GameInit is
                // triggered 0.1 seconds later through Handler.
                NGUIManager.Instance.IsLocked = false;
                DoodleLegion.Instance.UINext<PlayingState>();
                NGUIManager.Instance.IsLocked = true;

                Handler.Instance.HandleDelay(delegate()
                {
                    GameManager.Instance.ChangeState(GameManager.GameState.GameInit);
                }, 0.1f, true);
                break;
            default:
                break;

        }
    }

    public void ClearState()
    {
        // Keys are copied to an array first because RemoveState changes uiStates inside the loop.
        foreach (var key in uiStates.Keys.ToArray())
        {
            var state = GetState(key) as AbsNGUIState;
            if (!(state is LoadingState))
            {
                RemoveState(state);
            }
        }
    }

    public void Next<T>(params object[] messages)
    {
        Next(typeof(T).Name, messages);
    }

    /// <summary>
    /// A missing state is built from its key via Type.GetType, so keys must be type names that this
    /// call resolves, matching the short Name used by AddState. A null or empty key returns the
    /// base result without creating anything.
    /// </summary>
    public override IUIState GetState(string key)
    {
        IUIState uiState = base.GetState(key);
        if (uiState == null && !string.IsNullOrEmpty(key))
        {
            uiState = System.Activator.CreateInstance(System.Type.GetType(key)) as AbsNGUIState;
            AddState(uiState as AbsNGUIState);
        }
        return uiState;
    }

    /// <summary>
    /// This hides the base generic version so that lookup goes through the creating
    /// GetState(string).
    /// </summary>
    public new T GetState<T>() where T : IUIState
    {
        return (T)GetState(typeof(T).Name);
    }

    /// <summary>
    /// Ensures a state exists for the key before the base class switches to it.
    /// </summary>
    public override void Next(string key, params object[] messages)
    {
        IUIState state = GetState(key);
        if (state == null && !string.IsNullOrEmpty(key))
        {
            AddState(System.Activator.CreateInstance(System.Type.GetType(key)) as AbsNGUIState);
        }
        base.Next(key, messages);
    }

    /// <summary>
    /// With no key given, the target is the current state's LastState. If there is none, the empty
    /// key is passed on to base.Last unchanged.
    /// </summary>
    public override void Last(string key = null, params object[] messages)
    {
        string stateKey = key;
        if (string.IsNullOrEmpty(stateKey) && CurrentState != null && CurrentState.LastState != null)
        {
            stateKey = CurrentState.LastState.Key();
        }
        IUIState state = GetState(stateKey);
        if (state == null && !string.IsNullOrEmpty(key))
        {
            AddState(System.Activator.CreateInstance(System.Type.GetType(stateKey)) as AbsNGUIState);
        }
        base.Last(stateKey, messages);
    }

    /// <summary>
    /// The state is registered under its short type name, replacing any entry with that name. Its
    /// object is reparented under the root's Camera child at unit scale and origin, and left
    /// inactive until shown.
    /// </summary>
    public void AddState(AbsNGUIState nguiState)
    {
        uiStates[nguiState.GetType().Name] = nguiState;
        nguiState.go.transform.parent = nguiRootHolder.GetRootTransform();
        nguiState.go.transform.localScale = Vector3.one;
        nguiState.go.transform.localPosition = Vector3.zero;
        nguiState.Active(false);
    }

    /// <summary>
    /// The state's objects are destroyed before its entry is removed by type name.
    /// </summary>
    public void RemoveState(AbsNGUIState nguiState)
    {
        nguiState.Destroy();
        uiStates.Remove(nguiState.GetType().Name);
    }

    public void AddGo(GameObject go)
    {
        gameObjects.Add(go);
    }

    public void RemoveGo(GameObject go)
    {
        gameObjects.Remove(go);
    }

    /// <summary>
    /// Linear search by exact name; it returns the first match, or null if none.
    /// </summary>
    public GameObject GetGo(string name)
    {
        for (int i = 0; i < gameObjects.Count; ++i)
        {
            GameObject go = gameObjects[i];
            if (go.name.Equals(name))
            {
                return go;
            }
        }
        return null;
    }
}
