using System;
using System.Collections;
using jalriNor.FSM;

/// <summary>
/// A spawn item driven by a coroutine state machine with one state per TEnum value. Awake builds
/// the machine and starts its loop ("MainLoopC"); subclasses answer the state hooks.
/// </summary>
public abstract class AbsFSMController<TEnum> : AbsSpawnItem
{
	public class ControllerFSMMachine : CrFSMMachine<AbsFSMController<TEnum>, TEnum>
	{
		public ControllerFSMMachine(AbsFSMController<TEnum> target) : base(target)
		{
			foreach (TEnum enumValue in Enum.GetValues(typeof(TEnum)))
			{
				AddState(new ControllerFSMState(target, enumValue, this));
			}
		}
	}

	public class ControllerFSMState : CrFSMState<AbsFSMController<TEnum>, TEnum>
	{
		public ControllerFSMState(AbsFSMController<TEnum> target, TEnum enumValue, CrFSMMachine<AbsFSMController<TEnum>, TEnum> machine)
			: base(target, enumValue, machine)
		{
		}

		protected override IEnumerator Enter()
		{
			return target.StateEnter(this);
		}

		protected override IEnumerator Exit()
		{
			return target.StateExit(this);
		}

		protected override IEnumerator Pause()
		{
			return target.StatePause(this);
		}

		protected override IEnumerator Continue()
		{
			return target.StateContinue(this);
		}

		public override void Update()
		{
		}
	}

	public ControllerFSMMachine fsmMachine;

	public override void Awake()
	{
		base.Awake();
		fsmMachine = new ControllerFSMMachine(this);
		StartCoroutine("MainLoopC");
	}

	public IEnumerator MainLoopC()
	{
		return fsmMachine.MainLoop();
	}

	public virtual void ChangeState(TEnum fsmEnum, params object[] messageParams)
	{
		fsmMachine.ChangeState(fsmEnum, messageParams);
	}

	public virtual void InterruptState(TEnum fsmEnum, params object[] messageParams)
	{
		fsmMachine.InterruptState(fsmEnum, messageParams);
	}

	/// <summary>
	/// Drops every queued state and breaks off the state being run (the loop, started by name,
	/// starts again), then changes to this one.
	/// </summary>
	public virtual void ResetState(TEnum fsmEnum, params object[] messageParams)
	{
		StopCoroutine("MainLoopC");
		fsmMachine.waitForChangeStates.Clear();
		fsmMachine.waitForInterruptStates.Clear();
		fsmMachine.changingState = null;
		fsmMachine.interruptingState = null;
		fsmMachine.ChangeState(fsmEnum, messageParams);
		StartCoroutine("MainLoopC");
	}

	public void LastState()
	{
		ChangeState(fsmMachine.LastEnum);
	}

	public virtual IEnumerator StateEnter(ControllerFSMState state)
	{
		yield break;
	}

	// A state takes a frame to leave, as the player's states do.
	public virtual IEnumerator StateExit(ControllerFSMState state)
	{
		yield return null;
	}

	public virtual IEnumerator StatePause(ControllerFSMState state)
	{
		yield break;
	}

	public virtual IEnumerator StateContinue(ControllerFSMState state)
	{
		yield break;
	}
}
