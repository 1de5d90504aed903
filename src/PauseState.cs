/*
 * Shows the pause panel over a running mission and handles its three buttons. Reset stops game
 * time by setting Time.timeScale to 0, posts the Pause sound event, copies the mission name and
 * description into the panel and shows the wanted display. The resume button goes back through
 * UILast, which lands on PlayingState because LastState always returns it. The other two buttons
 * push LoadingState, lock NGUI input and load the Main scene asynchronously, with a MainSceneParam
 * that chooses the next state.
 */
using UnityEngine;
using jalriNor;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.Unity;
using jalriNor.Unity.Screens;
using jalriNor.UI;

public class PauseState : AbsSniperPanelState
{

    public override void Init()
    {
        AddCompHolder(new NGUICompHolder("pausepanel", new Vector2(0.5f, 0.5f), Vector2.one));
    }
    public override void Reset(params object[] messages)
    {
        base.Reset(messages);
        Time.timeScale = 0;
        Singleton<DoodleLegion>.Instance.EventPost<SoundOperator.OperatorType>(SoundOperator.OperatorType.Pause);
        PlayingSceneParam playingSceneParam = SingletonScript<Global>.Instance.GetSceneParam<PlayingSceneParam>("Playing");
        // The labels are filled only when a mission is set; otherwise they keep whatever text they
        // had.
        if (playingSceneParam.missionInfo != null)
        {
            GetCompHolder("pausepanel").GetComponent<UILabel>("pause_detail/pause_panelpause/pause_mission_title").text = playingSceneParam.missionInfo.name;
            GetCompHolder("pausepanel").GetComponent<UILabel>("pause_detail/pause_panelpause/pause_missoninfo").text = playingSceneParam.missionInfo.description;
        }
        if (GameManager.Instance.wanted != null)
        {
            GameManager.Instance.wanted.Show();
        }
    }
    public override void OnClick(GameObject go)
    {
        
        base.OnClick(go);

        switch (go.name)
        {
            case "pause_startbutton":
                Singleton<DoodleLegion>.Instance.UILast();
                break;
            // Restarts toward the same mission: time is set back to 1 first because Reset froze
            // it, and the current missionInfo is handed to Main with STATE_MISSION.
            case "pause_btn02c":
                Time.timeScale = 1;
                Singleton<DoodleLegion>.Instance.UINext<LoadingState>();
                PlayingSceneParam playingSceneParam = SingletonScript<Global>.Instance.GetSceneParam<PlayingSceneParam>("Playing");
                MainSceneParam mainSceneParam = new MainSceneParam();
                mainSceneParam.nextState = MainSceneParam.STATE_MISSION;
                mainSceneParam.missionInfo = playingSceneParam.missionInfo;
                Singleton<DoodleLegion>.Instance.SceneLoadAsync("Main", "Loading", mainSceneParam);
                SingletonScript<NGUIManager>.Instance.IsLocked = true;
                break;
            // Returns to the main menu state with no mission attached.
            case "pause_btn03c":
                Singleton<DoodleLegion>.Instance.UINext<LoadingState>();
                MainSceneParam loadMainSceneParam = new MainSceneParam();
                loadMainSceneParam.nextState = MainSceneParam.STATE_MAIN;
                Singleton<DoodleLegion>.Instance.SceneLoadAsync("Main", "Loading", loadMainSceneParam);
                SingletonScript<NGUIManager>.Instance.IsLocked = true;
                break;

        }
    }

    /// <summary>
    /// The getter ignores any stored value, so resuming always returns to PlayingState.
    /// </summary>
    public override IUIState LastState
    {
        get
        {
            return SingletonScript<NGUIManager>.Instance.GetState(typeof(PlayingState).Name);
        }
        set
        {
            base.LastState = value;
        }
    }
    public override bool IsBlackIn()
    {
        return false;
    }
    /// <summary>
    /// Shows the feature view in the bottom-left landscape slot while paused; OnHideAds hides it.
    /// </summary>
    public override void OnShowAds() {
        DoodlePlatform.ShowFeatureviewRect(DoodlePlatform.LAND_BOTTOM_LEFT);
    }
    public override void OnHideAds()
    {
        DoodlePlatform.HideFeatureview();
    }
}
