/*
 * Drives a spawned car through a finite state machine. WakeUp runs Init, builds the state machine
 * and starts the MainLoopC coroutine by name. AI triggers, child-death messages and navigation
 * events then all turn into state changes. StateEnter does the work of each state: on Dead it
 * explodes and hides the car; on WalkTo or RunTo it steers the navigation agent to a named map
 * position; on SendEvent it forwards an event to another spawn item. On reaching the goal the car
 * drops back to Idle and raises an event named after the last position.
 */
using System.Collections;
using org.critterai.nav.u3d;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Sniper.Messages;
using jalriNor.Unity;
using jalriNor.Excel;

/// <summary>
/// the base NPC controller.it handle the npc state changed.
/// </summary>
public abstract class AbsCarController : AbsSpawnController<CarState>
{
    /// <summary>
    /// npc navigation script
    /// </summary>
    public NormalAgent normalAgent = null;
    
    protected AbsCarController() { }
    /// <summary>
    /// init npc state to idle, and start the finiteState Machine loop.
    /// </summary>
    public override void WakeUp()
    {
        base.WakeUp();
        //npc init
        this.Init();
        //create finite State Machine.
        this.fsmMachine = new ControllerFSMMachine(this);
        //start state loop.
        this.StartCoroutine("MainLoopC");
    }

    /// <summary>
    /// Only the property lookup is guarded by this flag. The agent group change and nav event
    /// subscription after it run on every Init call.
    /// </summary>
    public bool inited = false;
    public void Init(bool runInMissionBuilder = false)
    {
        if (!inited)
        {
            inited = true;
            // The position is saved and the transform moved to the origin for the lookup, then
            // restored, so callers see the original position afterwards.
            Vector3 savedPosition=this.transform.position ;
            this.transform.position = Vector3.zero;
            // With a null or empty property id the lookup is skipped and propertyInfo keeps its
            // previous value.
            if (!string.IsNullOrEmpty(this.spawnInfo.property_id))
            {
                this.propertyInfo = GameData.Instance.GetPropertyInfo(this.spawnInfo.property_id);
            }//then set it down
            this.transform.position = savedPosition;
        }

        //is mission maker build runing env
        if (!runInMissionBuilder&&this.normalAgent != null)
        {
            //change nav group to car
            this.normalAgent.agentGroup = 2;
            //nav event handle
            this.normalAgent.OnNavEvent += this.OnAgentNavEvent;
        }

    }


    /// <summary>
    /// deal with the npc do some AI behavior trigger
    /// </summary>
    /// <param name="aiTrigger"></param>
    public override void OnAITrigger(SpawnInfo.AbsAITrigger aiTrigger)
    {
        base.OnAITrigger(aiTrigger);
        // The action reads "State:param": "RunTo:gate" gives state RunTo with param "gate". With
        // no colon, as in "Idle", the param repeats the state name.
        string[] aiStrs = aiTrigger.aiAction.Split(new[] { ':' });
        string stateStr = aiStrs[0];
        string param = aiStrs.Length > 1 ? aiStrs[1] : aiStrs[0];
        CarState state = CarState.WalkTo;
        // An unparsable name is swallowed and the WalkTo default stands, so "garage" walks to
        // position "garage".
        try
        {
            state = (CarState)System.Enum.Parse(typeof(CarState), stateStr);
        }
        catch (System.Exception)
        {
        }
        this.ChangeState(state, new object[] { param });
        aiTrigger.Triggered();
    }

    public override void Handle<T>(IMessageHandler source, SwitchMessage<MessageType, T> switchMessage, params object[] messages)
    {
        switchMessage
             .Case(MessageType.OnChildDead, () =>
             {
                 // A child's death forces the Dead state before base handling runs.
                 this.ResetState(CarState.Dead);
             });


        base.Handle(source, switchMessage, messages);
    }

    /// <summary>
    /// npc state change
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    public override IEnumerator StateEnter(ControllerFSMState state)
    {
        // While the machine's LastEnum is Dead, no state's entry work runs.
        if (this.fsmMachine.LastEnum != CarState.Dead)
        {
            switch (state.enumValue)
            {
                case CarState.Dead:
                    {
                        //play bomb effect
                        SingletonScript<EffectManager>.Instance.Play(
                            "FX_Explosion_01",
                            this._transform.position,
                            this._transform.eulerAngles);
                        if (this.normalAgent != null)
                        {
                            this.normalAgent.enabled = false;
                        }

                        if (!string.IsNullOrEmpty(spawnInfo.tag))
                        {
                            // The spawn tag is published to the game context under TMP_TAG before
                            // the car disappears.
                            Singleton<GameContext>.Instance.SetKv(GameContext.TMP_TAG, spawnInfo.tag);
                        }
                        // Deactivates the whole hierarchy after the explosion effect is started.
                        this.gameObject.SetActiveRecursively(false);
                    }
                    break;
                case CarState.Idle:
                    break;
                case CarState.WalkTo:
                case CarState.RunTo:
                    {
                        this.normalAgent.ChangeGroup(2);
                        //move to the position with nav
                        string name = (string)state.messageParams[0];
                        // Remembered so OnAgentNavEvent can raise "E_" plus this name on arrival.
                        this.lastPositionName = name;
                        Vector3 targetPos = SingletonScript<SceneMapDistrict>.Instance.GetPosition(name);
                        // The map position is snapped to the nearest navmesh point before becoming
                        // the agent's target.
                        org.critterai.nav.NavmeshPoint navPos = this.normalAgent.GetNearestPoint(targetPos);
                        this.normalAgent.targetPosition = navPos.point;
                    }
                    break;
                case CarState.SendEvent:
                    {
                        string events = (string)state.messageParams[0];
                        // The param reads "spawnId*eventName": "door1*open" sends OnEventTrigger
                        // "open" to spawn item "door1". It needs a '*', or indexing element 1
                        // fails.
                        string[] eventStrs = events.Split(new char[] { '*' });

                        var eventItem = SingletonScript<SpawnManager>.Instance.GetSpawnItem(eventStrs[0]);
                        eventItem.Handle(this, MessageType.OnEventTrigger, eventStrs[1]);

                    }
                    break;

            }
        }
        yield return null;
    }

    public string lastPositionName=System.String.Empty;
    /// <summary>
    /// npc nav event
    /// </summary>
    private void OnAgentNavEvent(object controller, NavigationEvent args)
    {
        switch (args.navEvent)
        {
            case NavEventType.ReachedGoal:
                // Only a moving state returns to Idle, but the arrival event is raised in every
                // case.
                if (
                    this.fsmMachine.CurrentEnum == CarState.RunTo ||
                    this.fsmMachine.CurrentEnum == CarState.WalkTo)
                {
                    this.ChangeState(CarState.Idle);
                }
                // Arriving at "gate" sends "E_gate" to this controller itself.
                Handle<object>(this, MessageType.OnEventTrigger, "E_"+this.lastPositionName);
                break;
            // The other navigation events are received but change nothing.
            case NavEventType.NewGoal:

                break;
            case NavEventType.NavFailed:

                break;
            case NavEventType.NavSuspended:

                break;
            case NavEventType.NavActivated:

                break;
        }

    }
}
