/*
 * Runs the in-game HUD for a mission: skill counts, the target counter, headshot and warning
 * overlays, and the touch controls that drive the player controller. Init builds the panel and
 * registers four event handlers. Destroy unregisters them, together with the GameContext listener
 * that Reset adds for the target key. Reset resumes game time and rebuilds the HUD from the
 * Playing scene parameters, while PopOut and PushOut freeze time again and cancel any reload as
 * another state covers the screen. LastState always resolves to PauseState, so the pause buttons
 * open the pause screen through UILast.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.Sniper;
using jalriNor.Sniper.Messages;
using jalriNor.Unity;
using jalriNor.Unity.Screens;
using jalriNor.UI;

public class PlayingState : AbsSniperPanelState
{
    /// <summary>
    /// Both are read from the same fire button object, once as its button and once as its sprite.
    /// </summary>
    private UIButton fireBtn;
    private UISprite fireUs;

    private UILabel targetLabel; //目标文本显示
    /// <summary>
    /// Mission description with line breaks removed, so the counter can follow it on one line.
    /// </summary>
    private string targetDes;
    /// <summary>
    /// GameContext key whose int value counts progress toward the mission target.
    /// </summary>
    private string targetKey;
    /// <summary>
    /// Goal count shown after the slash in the target label.
    /// </summary>
    private int targetValue;

    /// <summary>
    /// Lets a hide request be matched against the warning event that was last stored.
    /// </summary>
    private NpcWarningEvent lastNpcWarningEvent; //需要保存


    public override void Init()
    {
        AddCompHolder(new NGUICompHolder("play_01panel", new Vector2(0.5f, 0.5f), Vector2.one));

        // Each of these four registrations is undone in Destroy.
        Singleton<DoodleLegion>.Instance.EventRegister<ItemInfo>(OnItemInfo);
        Singleton<DoodleLegion>.Instance.EventRegister<HeadShotEvent>(OnHeadShotEvent);
        Singleton<DoodleLegion>.Instance.EventRegister<NpcWarningEvent>(OnNpcWarningEvent);
        Singleton<DoodleLegion>.Instance.EventRegister<HidePlayingEvent>(OnHidePlayingEvent);

        fireBtn = GetCompHolder("play_01panel").GetComponent<UIButton>("play_01_firebtn01");
        fireUs = GetCompHolder("play_01panel").GetComponent<UISprite>("play_01_firebtn01");

        // Turns off the bgpanel child under the NGUI root as part of Init.
        SingletonScript<NGUIManager>.Instance.nguiRootHolder.GetRootTransform().Find("bgpanel").gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Forwards every value the base transition yields, so it runs to completion before the check
    /// below. Time is restarted only when the given state is a PowerUpsBuyState, since PopOut and
    /// PushOut set Time.timeScale to 0.
    /// </summary>
    public override System.Collections.IEnumerator PopIn(IUIState state, params object[] messages)
    {
        IEnumerator coroutine = base.PopIn(state, messages);
        while (coroutine.MoveNext())
        {
            yield return coroutine.Current;
        }
        if (state is PowerUpsBuyState)
        {
            Time.timeScale = 1;
        }
      
    }
    public override System.Collections.IEnumerator PushIn(IUIState state, params object[] messages)
    {
        IEnumerator coroutine = base.PushIn(state, messages);
        while (coroutine.MoveNext())
        {
            yield return coroutine.Current;
        }

    }
    /// <summary>
    /// A reload in progress is cut off to Idle, and time is frozen before the base transition
    /// starts, so the game stands still under the covering screen; PushOut does the same.
    /// </summary>
    public override System.Collections.IEnumerator PopOut(IUIState state, params object[] messages)
    {

        if (GameManager.Instance.playerController.fsmMachine.CurrentEnum == PlayerState.Reload)
        {
            GameManager.Instance.playerController.fsmMachine.InterruptState(PlayerState.Idle);
        }
        Time.timeScale = 0;
     
        IEnumerator coroutine = base.PopOut(state, messages);
        while (coroutine.MoveNext())
        {
            yield return coroutine.Current;
        }

    }
    public override System.Collections.IEnumerator PushOut(IUIState state, params object[] messages)
    {
        if (GameManager.Instance.playerController.fsmMachine.CurrentEnum == PlayerState.Reload)
        {
            GameManager.Instance.playerController.fsmMachine.InterruptState(PlayerState.Idle);
        }
        Time.timeScale = 0;

        IEnumerator coroutine = base.PushOut(state, messages);
        while (coroutine.MoveNext())
        {
            yield return coroutine.Current;
        }
    }
    /// <summary>
    /// The Continue sound event and Time.timeScale = 1 come before base.Reset, undoing what
    /// PauseState.Reset set.
    /// </summary>
    public override void Reset(params object[] messages)
    {
        Singleton<DoodleLegion>.Instance.EventPost<SoundOperator.OperatorType>(SoundOperator.OperatorType.Continue);
        Time.timeScale = 1;
        base.Reset(messages);
        PlayingSceneParam playingSceneParam = SingletonScript<Global>.Instance.GetSceneParam<PlayingSceneParam>("Playing");
        if (playingSceneParam != null && playingSceneParam.missionInfo != null)
        {
            targetDes = playingSceneParam.missionInfo.description.Replace("\n", string.Empty);
            targetLabel = GetCompHolder("play_01panel").GetComponent<UILabel>("play_01_target01");

            // The slow-motion button and its pressed variant appear only for sniper missions.
            if (playingSceneParam.missionInfo.weapon_type == WeaponInfo.TYPE_SNIPER)
            {
                GetCompHolder("play_01panel").GetChild("play_01_slowmotion01").SetActiveRecursively(true);
                GetCompHolder("play_01panel").GetChild("play_01_slowmotion01p").SetActiveRecursively(true);
            }
            else
            {
                GetCompHolder("play_01panel").GetChild("play_01_slowmotion01").SetActiveRecursively(false);
                GetCompHolder("play_01panel").GetChild("play_01_slowmotion01p").SetActiveRecursively(false);
            }

            // The first three mission IDs each start their own tutorial; other missions start
            // none.
            if (playingSceneParam.missionInfo.ID.Equals("MissionInfo_01"))
            {
                SniperTutorialManager.Instance.StartTutorial<Mission1Zoom>(null);
            }
            else if (playingSceneParam.missionInfo.ID.Equals("MissionInfo_02"))
            {
                SniperTutorialManager.Instance.StartTutorial<Mission2Zoom>(null);
            }
            else if (playingSceneParam.missionInfo.ID.Equals("MissionInfo_03"))
            {
                SniperTutorialManager.Instance.StartTutorial<Mission3Skill>(null);
            }
            // Daily missions take their goal from the win trigger: the first context key is
            // tracked, and the second entry of values is parsed as the goal, so a non-numeric
            // entry makes int.Parse throw. OnTargetKey is then called once with the current value,
            // so the label is filled before the first change arrives.
            if (playingSceneParam.missionInfo.type == MissionInfo.TYPE_DAILY)
            {
                GameContextBoolExpression winTrigger = GameContextBoolExpression.Get(playingSceneParam.missionInfo.win_trigger);
                targetKey = winTrigger.gameContextKeys[0];
                targetValue = int.Parse(winTrigger.values[1]);
                Singleton<GameContext>.Instance.RegisterKvListener<int>(targetKey, OnTargetKey);
                OnTargetKey(targetKey, 0, Singleton<GameContext>.Instance.GetKv<int>(targetKey));
            }
            else
            {
                // Other missions count kills of spawns tagged Target; for example, three Target
                // spawns with nothing killed yet give the description followed by 0/3.
                targetLabel.text = targetDes;
                targetKey = "og_kill_target_count";
                targetValue = 0;
                List<SpawnInfo> spawnInfoList = GameData.Instance.GetSpawnInfos(playingSceneParam.missionInfo.ID);
                for (int i = 0; i < spawnInfoList.Count; i++)
                {
                    if (spawnInfoList[i].tag.Equals("Target"))
                    {
                        targetValue++;
                    }
                }
                Singleton<GameContext>.Instance.RegisterKvListener<int>(targetKey, OnTargetKey);
                OnTargetKey(targetKey, 0, Singleton<GameContext>.Instance.GetKv<int>(targetKey));
            }
        }

        // Fills the three skill slots from the current item data, as the ItemInfo event would.
        ItemInfo itemSkill1 = GameData.Instance.GetItemInfo(GameData.ID_UNLIMITBULLET);
        ItemInfo itemSkill2 = GameData.Instance.GetItemInfo(GameData.ID_EXPLODEBULLET);
        ItemInfo itemSkill3 = GameData.Instance.GetItemInfo(GameData.ID_EAGLEEYE);
        OnItemInfo(itemSkill1);
        OnItemInfo(itemSkill2);
        OnItemInfo(itemSkill3);
        if (GameManager.Instance.wanted != null)
        {
            GameManager.Instance.wanted.Hide();
        }
        // Overlays left active from an earlier round are hidden.
        GetCompHolder("play_01panel").GetChild("headshot").SetActiveRecursively(false);
        GetCompHolder("play_01panel").GetChild("warning").SetActiveRecursively(false);
    }

    public override void Destroy()
    {
        base.Destroy();
        Singleton<DoodleLegion>.Instance.EventUnregister<ItemInfo>(OnItemInfo);
        Singleton<DoodleLegion>.Instance.EventUnregister<HeadShotEvent>(OnHeadShotEvent);
        Singleton<DoodleLegion>.Instance.EventUnregister<NpcWarningEvent>(OnNpcWarningEvent);
        Singleton<DoodleLegion>.Instance.EventUnregister<HidePlayingEvent>(OnHidePlayingEvent);
        // targetKey is whatever the last Reset set, so this removes the listener that Reset added.
        Singleton<GameContext>.Instance.UnregisterKvListener<int>(targetKey, OnTargetKey);
    }

    /// <summary>
    /// Builds the label with NGUI color markup: with targetDes "Kill", newValue 2 and targetValue
    /// 5, the text is Kill([ff0000]2/5[-]), showing 2/5 in red. Any exception is swallowed and the
    /// label keeps its old text.
    /// </summary>
    private void OnTargetKey(string key, int oldValue, int newValue, params object[] messages)
    {
        try
        {
            targetLabel.text = string.Format("{0}([" + "ff0000" + "]{1}/{2}[-])", targetDes, newValue, targetValue);
        }
        catch (System.Exception)
        {
           
        }
    }

    /// <summary>
    /// Maps each of the three skill item IDs to its slot, skill01P to skill03P, and writes the item
    /// name and count; other IDs are ignored and exceptions swallowed.
    /// </summary>
    private void OnItemInfo(ItemInfo itemInfo)
    {
        try
        {
            switch (itemInfo.ID)
            {
                case GameData.ID_UNLIMITBULLET:
                    GetCompHolder("play_01panel").GetComponent<UILabel>("play_01_panelskill01/play_01_skill01P/play_01_skilname01").text = itemInfo.name;
                    GetCompHolder("play_01panel").GetComponent<UILabel>("play_01_panelskill01/play_01_skill01P/play_01_nub101").text = itemInfo.count.ToString();
                    break;
                case GameData.ID_EXPLODEBULLET:
                    GetCompHolder("play_01panel").GetComponent<UILabel>("play_01_panelskill01/play_01_skill02P/play_01_skilname01").text = itemInfo.name;
                    GetCompHolder("play_01panel").GetComponent<UILabel>("play_01_panelskill01/play_01_skill02P/play_01_nub101").text = itemInfo.count.ToString();
                    break;
                case GameData.ID_EAGLEEYE:
                    GetCompHolder("play_01panel").GetComponent<UILabel>("play_01_panelskill01/play_01_skill03P/play_01_skilname01").text = itemInfo.name;
                    GetCompHolder("play_01panel").GetComponent<UILabel>("play_01_panelskill01/play_01_skill03P/play_01_nub101").text = itemInfo.count.ToString();
                    break;
            }
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// Restarts the headshot overlay from zero alpha and replays both fades. The hide is scheduled
    /// 0.1 seconds after the label tween's delay plus duration, and happens only if the background
    /// tween is still enabled then.
    /// </summary>
    private void OnHeadShotEvent(HeadShotEvent headShotEvent)
    {
        try
        {
            GameObject goHeadShot = GetCompHolder("play_01panel").GetChild("headshot");
            goHeadShot.SetActiveRecursively(true);
            Transform tweenBg = goHeadShot.transform.Find("bg");
            Transform tweenLabel = goHeadShot.transform.Find("label");
            tweenBg.GetComponent<UIWidget>().alpha = 0;
            tweenLabel.GetComponent<UIWidget>().alpha = 0;
            TweenAlpha taBg = tweenBg.GetComponent<TweenAlpha>();
            taBg.ResetToBeginning();
            taBg.enabled = true;
            TweenAlpha taLabel = tweenLabel.GetComponent<TweenAlpha>();
            taLabel.ResetToBeginning();
            taLabel.enabled = true;
            SingletonScript<Handler>.Instance.HandleDelay(() =>
            {
                if (taBg.enabled)
                {
                    goHeadShot.SetActiveRecursively(false);
                }
            }, taLabel.duration + taLabel.delay + 0.1f, true);
        }
        catch (System.Exception)
        {
        }
    }

    private void OnNpcWarningEvent(NpcWarningEvent npcWarningEvent)
    {
        try
        {
            GameObject goNpcWarning = GetCompHolder("play_01panel").GetChild("warning");
            TweenScale tsWarning = goNpcWarning.GetComponent<TweenScale>();
            // A repeat of the under-attack message is dropped while that warning is visible and
            // its scale tween still runs, so it is not restarted; this return also leaves
            // lastNpcWarningEvent unchanged.
            if (npcWarningEvent.content.Equals("Your are under attack!") && goNpcWarning.active && tsWarning.enabled)
            {
                return;
            }
            // A shown warning makes the game nervous and restarts the scale tween. The
            // under-attack message uses yellow and icon warningcion_01; every other message uses
            // red and warningcion_02.
            if (npcWarningEvent.show)
            {
                GameManager.Instance.Nervous();
                goNpcWarning.transform.Find("content").GetComponent<UILabel>().text = npcWarningEvent.content;
                goNpcWarning.transform.Find("label").GetComponent<UILabel>().color = "Your are under attack!".Equals(npcWarningEvent.content) ? Color.yellow : Color.red;
                goNpcWarning.transform.Find("content").GetComponent<UILabel>().color = "Your are under attack!".Equals(npcWarningEvent.content) ? Color.yellow : Color.red;
                goNpcWarning.transform.Find("icon").GetComponent<UISprite>().spriteName = "Your are under attack!".Equals(npcWarningEvent.content) ? "warningcion_01" : "warningcion_02";
                goNpcWarning.SetActiveRecursively(true);
                tsWarning.ResetToBeginning();
                tsWarning.enabled = true;
            }
            else
            {
                // A hide request removes the warning only when nothing was stored yet or its id
                // matches the stored event, so hiding one warning does not clear a different one
                // shown later.
                if (lastNpcWarningEvent == null || lastNpcWarningEvent.id.Equals(npcWarningEvent.id))
                {
                    goNpcWarning.SetActiveRecursively(false);
                }
            }
            lastNpcWarningEvent = npcWarningEvent; //保存最近一次Event用于判断
        }
        catch (System.Exception)
        {
        }
    }

    private void OnHidePlayingEvent(HidePlayingEvent hidePlayingEvent)
    {
        try
        {
            // Hides the whole HUD panel, not just one overlay.
            GetCompHolder("play_01panel").go.SetActiveRecursively(false);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// base.OnClick runs first; after the switch, every click, handled or not, is logged by button
    /// name.
    /// </summary>
    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        switch (go.name)
        {
            case "playing_rotateview":
                if (GameManager.Instance.wanted != null)
                {
                    GameManager.Instance.wanted.Hide();
                }
                break;
            case "play_01_slowmotion01p": //skill1
                GameManager.Instance.playerController.UseSkill<HoldBreathSkill>();
                break;
            case "play_01_change01":
                if (!GameManager.Instance.playerController.gun.IsFull())
                {
                    GameManager.Instance.playerController.ChangeState(PlayerState.Reload);
                }
                break;
            // UILast goes to PauseState, since LastState returns it.
            case "play_01_pause01":
            case "play_01_pause01p":
                Singleton<DoodleLegion>.Instance.UILast();
                break;
            // All three skill buttons share this name, so the parent slot decides which skill is
            // used.
            case "play_01_skilbtn01":
                switch (go.transform.parent.name)
                {
                    case "play_01_skill01P": //skill1
                        GameManager.Instance.playerController.UseSkill<UnlimtCartSkill>();
                        break;
                    case "play_01_skill02P": //skill2
                        GameManager.Instance.playerController.UseSkill<ExplodeBulletSkill>();
                        break;
                    case "play_01_skill03P": //skill3
                        GameManager.Instance.playerController.UseSkill<EagleEyeSkill>();
                        break;
                }
                break;
        }

        Singleton<FlurryLogger>.Instance.btn_Play(go.name);
    }
    public override void OnDrag(GameObject go, Vector2 delta)
    {
        switch (go.name)
        {
            case "playing_rotateview":
                Drag (delta);
                break;
        }
    }
    /// <summary>
    /// Also hides the wanted display. The drag delta is scaled by 20 over the screen DPI before
    /// rotating the view; for example, a 10-pixel horizontal drag at 320 DPI rotates by (0.625, 0).
    /// </summary>
    public void Drag(Vector2 delta)
    {
        if (GameManager.Instance.wanted != null)
        {
            GameManager.Instance.wanted.Hide();
        }
        Vector2 bgDelta = delta * 20 / ScreenHelper.GetDpi();
        GameManager.Instance.playerController.RotateView(bgDelta);

    }
    /// <summary>
    /// Pressing fire enters the Fire state. On release, a non-sniper gun still firing returns to
    /// its previous state; otherwise, including for a SniperRifle, queued state changes are
    /// cleared.
    /// </summary>
    public override void OnPress(GameObject go, bool pressed)
    {
        switch (go.name)
        {
            case "play_01_firebtn01":
                if (pressed)
                {
                    GameManager.Instance.playerController.ChangeState(PlayerState.Fire);
                }
                else
                {
                    if (GameManager.Instance.playerController.fsmMachine.CurrentEnum == PlayerState.Fire && !((GameManager.Instance.playerController.gun) is SniperRifle))
                    {
                        GameManager.Instance.playerController.LastState();
                    }
                    else
                    {
                        GameManager.Instance.playerController.fsmMachine.waitForChangeStates.Clear();
                    }
                }
                break;

        }
    }

    /// <summary>
    /// When the pointer is over the fire button, a player in Fire goes back to the previous state
    /// regardless of gun type; otherwise queued state changes are cleared. isOver false does
    /// nothing.
    /// </summary>
    public override void OnHover(GameObject go, bool isOver)
    {
        switch (go.name)
        {
            case "play_01_firebtn01":
                if (isOver)
                {
                    if (GameManager.Instance.playerController.fsmMachine.CurrentEnum == PlayerState.Fire)
                    {
                        GameManager.Instance.playerController.LastState();
                    }
                    else
                    {
                        GameManager.Instance.playerController.fsmMachine.waitForChangeStates.Clear();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The getter ignores the stored value and always returns the registered PauseState; the setter
    /// still stores into the base.
    /// </summary>
    public override IUIState LastState
    {
        get
        {
            return SingletonScript<NGUIManager>.Instance.GetState(typeof(PauseState).Name);
        }
        set
        {
            base.LastState = value;
        }
    }

    /// <summary>
    /// This state uses no fade-in and no ads.
    /// </summary>
    public override bool IsBlackIn()
    {
        return false;
    }
    public override void OnShowAds() { }
    public override void OnHideAds(){}
}
