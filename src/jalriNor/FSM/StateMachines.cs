/*
 * Two finite state machines keyed by enum values are defined here: a coroutine-driven pair
 * (CrFSMMachine, CrFSMState) and a callback-driven pair (FSMMachine, FSMState). In the coroutine
 * machine, callers queue transitions with ChangeState or InterruptState. MainLoop is an
 * IEnumerator that, on each pass, first runs any pending interrupt (pause the active state, enter
 * and exit the interrupting state, continue the active state). It then runs any pending change
 * (exit current, enter next) and calls Update only when nothing is pending. The callback machine
 * instead calls Exit, Enter, Pause and Continue directly and relies on state overrides to invoke
 * finish listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace jalriNor.FSM
{
	/// <summary>
	/// TEnum has no compile-time constraint here, so the constructors check at runtime that it is
	/// an enum.
	/// </summary>
	public class CrFSMMachine<TTarget, TEnum>
	{
		protected TTarget target;
		protected List<CrFSMState<TTarget, TEnum>> states;
		protected CrFSMState<TTarget, TEnum> currentState;
		protected CrFSMState<TTarget, TEnum> lastState;
		/// <summary>
		/// The transition currently being run; it is kept across passes so a change cut off by an
		/// interrupt resumes on a later pass instead of being dequeued again.
		/// </summary>
		public CrFSMState<TTarget, TEnum> changingState;
		public CrFSMState<TTarget, TEnum> interruptingState;
		/// <summary>
		/// Set when a state coroutine yields CR_SKIP; it suppresses the pass's closing yield null,
		/// so the next pass starts at once.
		/// </summary>
		private bool skip;
		public bool running = true;
		/// <summary>
		/// Pending transitions, consumed one per MainLoop pass; interrupts always take priority
		/// over changes.
		/// </summary>
		public Queue<CrFSMState<TTarget, TEnum>> waitForChangeStates = new Queue<CrFSMState<TTarget, TEnum>>();
		public Queue<CrFSMState<TTarget, TEnum>> waitForInterruptStates = new Queue<CrFSMState<TTarget, TEnum>>();

		public CrFSMMachine()
		{
			if (!typeof(TEnum).IsEnum)
			{
				throw new ArgumentException("TEnum must be an enumerated type");
			}
			Init();
		}

		public CrFSMMachine(TTarget target)
		{
			if (!typeof(TEnum).IsEnum)
			{
				throw new ArgumentException("TEnum must be an enumerated type");
			}
			this.target = target;
			Init();
		}

		protected virtual void Init()
		{
			states = new List<CrFSMState<TTarget, TEnum>>();
		}

		public virtual CrFSMState<TTarget, TEnum> Current
		{
			get { return currentState; }
			set { currentState = value; }
		}

		public virtual TEnum CurrentEnum
		{
			// Returns default(TEnum) when there is no state, which cannot be told apart from the
			// enum's zero member.
			get { return currentState == null ? default(TEnum) : currentState.enumValue; }
		}

		public virtual CrFSMState<TTarget, TEnum> Last
		{
			get { return lastState; }
			set { lastState = value; }
		}

		public virtual TEnum LastEnum
		{
			get { return lastState == null ? default(TEnum) : lastState.enumValue; }
		}

		public virtual void AddState(params CrFSMState<TTarget, TEnum>[] newStates)
		{
			foreach (CrFSMState<TTarget, TEnum> state in newStates)
			{
				AddState(state);
			}
		}

		public virtual void AddState(CrFSMState<TTarget, TEnum> state)
		{
			// Only the same instance is rejected; two different states with equal enumValue are
			// both kept, and FindState returns the first one added.
			if (!states.Contains(state))
			{
				states.Add(state);
			}
		}

		public virtual void RemoveState(TEnum enumValue)
		{
			RemoveState(FindState(enumValue));
		}

		public virtual void RemoveState(CrFSMState<TTarget, TEnum> state)
		{
			states.Remove(state);
		}

		/// <summary>
		/// Linear search; null when no state matches, which makes RemoveState(TEnum) a no-op.
		/// </summary>
		public virtual CrFSMState<TTarget, TEnum> FindState(TEnum enumValue)
		{
			foreach (CrFSMState<TTarget, TEnum> state in states)
			{
				if (state.enumValue.Equals(enumValue))
				{
					return state;
				}
			}
			return null;
		}

		/// <summary>
		/// With CanChangeDuplicate true by default, the same state can be queued several times and
		/// will be entered once per entry.
		/// </summary>
		public virtual void ChangeState(TEnum enumValue, params object[] messageParams)
		{
			CrFSMState<TTarget, TEnum> state = FindState(enumValue);
			if (state != null && (CanChangeDuplicate() || !waitForChangeStates.Contains(state)))
			{
				waitForChangeStates.Enqueue(state);
				state.SetMessage(messageParams);
				// Assigning any value, null included, makes the property build a fresh coroutine,
				// so this rearms the state's Enter from the start.
				state.EnterCr = null;
			}
			if (Current != null)
			{
				// Also rearms the current state's Exit, so an exit left half-run by an interrupt
				// restarts.
				Current.ExitCr = null;
			}
		}

		public virtual void ChangeState(params TEnum[] enumValues)
		{
			foreach (TEnum enumValue in enumValues)
			{
				CrFSMState<TTarget, TEnum> state = FindState(enumValue);
				if (state != null && (CanChangeDuplicate() || !waitForChangeStates.Contains(state)))
				{
					waitForChangeStates.Enqueue(state);
					state.EnterCr = null;
				}
			}
		}

		/// <summary>
		/// Queues an interrupt and rearms both its Enter and Exit, since an interrupt runs both in
		/// one pass.
		/// </summary>
		public virtual void InterruptState(TEnum enumValue, params object[] messageParams)
		{
			CrFSMState<TTarget, TEnum> state = FindState(enumValue);
			if (state != null && (CanInterruptDuplicate() || !waitForInterruptStates.Contains(state)))
			{
				waitForInterruptStates.Enqueue(state);
				state.SetMessage(messageParams);
				state.EnterCr = null;
				state.ExitCr = null;
			}
			// Only the pending change target is rearmed here; Current's Pause and Continue were
			// already rearmed after their last run in MainLoop.
			if (changingState != null)
			{
				changingState.PauseCr = null;
				changingState.ContinueCr = null;
			}
		}

		/// <summary>
		/// False whenever an interrupt is pending or running, which makes every change loop stop as
		/// soon as an interrupt is queued.
		/// </summary>
		public virtual bool CanChange()
		{
			return (waitForChangeStates.Count > 0 || changingState != null) && !CanInterrupt();
		}

		public virtual bool CanChangeDuplicate()
		{
			return true;
		}

		public virtual bool CanInterrupt()
		{
			return waitForInterruptStates.Count > 0 || interruptingState != null;
		}

		public virtual bool CanInterruptDuplicate()
		{
			return true;
		}

		/// <summary>
		/// Update runs only in a quiet pass with no pending or half-done transition.
		/// </summary>
		public virtual bool CanUpdate()
		{
			return Current != null && !CanChange() && !CanInterrupt();
		}

		public virtual IEnumerator MainLoop()
		{
			while (running)
			{
				skip = false;

				if (CanInterrupt())
				{
					if (interruptingState == null)
					{
						// CanInterrupt was true and interruptingState was null, so the queue is
						// non-empty and Dequeue cannot throw.
						interruptingState = waitForInterruptStates.Dequeue();
					}
					if (interruptingState != null)
					{
						// While a change is pending, its incoming state is paused and continued
						// rather than Current.
						CrFSMState<TTarget, TEnum> paused = changingState ?? Current;
						if (paused != null)
						{
							paused.next = interruptingState;
							// MoveNext runs before the CanInterrupt check, so one step is always
							// advanced even if the loop then stops.
							while (paused.PauseCr.MoveNext() && CanInterrupt())
							{
								object step = paused.PauseCr.Current;
								// CR_SKIP is matched by reference, because Equals on a plain
								// object compares identity.
								if (CrFSMUtils.CR_SKIP.Equals(step)) skip = true;
								else yield return step;
							}
							paused.PauseCr = null;
						}

						while (interruptingState.EnterCr.MoveNext() && CanInterrupt())
						{
							object step = interruptingState.EnterCr.Current;
							if (CrFSMUtils.CR_SKIP.Equals(step)) skip = true;
							else yield return step;
						}
						interruptingState.EnterCr = null;

						while (interruptingState.ExitCr.MoveNext() && CanInterrupt())
						{
							object step = interruptingState.ExitCr.Current;
							if (CrFSMUtils.CR_SKIP.Equals(step)) skip = true;
							else yield return step;
						}
						interruptingState.ExitCr = null;

						// Picked again after the interrupt, because a change may have been queued
						// meanwhile.
						CrFSMState<TTarget, TEnum> resumed = changingState ?? Current;
						if (resumed != null)
						{
							while (resumed.ContinueCr.MoveNext() && CanInterrupt())
							{
								object step = resumed.ContinueCr.Current;
								if (CrFSMUtils.CR_SKIP.Equals(step)) skip = true;
								else yield return step;
							}
							resumed.ContinueCr = null;
						}
					}
					interruptingState = null;
				}

				if (CanChange())
				{
					if (changingState == null)
					{
						changingState = waitForChangeStates.Dequeue();
					}
					if (changingState != null)
					{
						if (Current != null)
						{
							Current.next = changingState;
							// An interrupt queued mid-exit makes CanChange false and breaks this
							// loop with the exit coroutine partly consumed.
							while (Current.ExitCr.MoveNext() && CanChange())
							{
								object step = Current.ExitCr.Current;
								if (CrFSMUtils.CR_SKIP.Equals(step)) skip = true;
								else yield return step;
							}
							// The half-run Exit is not rearmed when interrupted, so the next pass
							// continues it where it stopped.
							if (CanChange()) Current.ExitCr = null;
						}
						if (CanChange())
						{
							Last = Current;
							changingState.previous = Current;
							Current = changingState;
							while (Current.EnterCr.MoveNext() && CanChange())
							{
								object step = Current.EnterCr.Current;
								if (CrFSMUtils.CR_SKIP.Equals(step)) skip = true;
								else yield return step;
							}
							// Runs whether the enter loop finished or was cut short by an
							// interrupt, so the state stays current and changingState is cleared
							// either way.
							Current.EnterCr = null;
							changingState = null;
						}
					}
				}

				if (CanUpdate())
				{
					Current.Update();
				}
				// Example: if an Enter yields CR_SKIP and nothing else, the pass ends without
				// yielding and the loop goes straight into its next pass.
				if (!skip)
				{
					yield return null;
				}
			}
		}
	}

	/// <summary>
	/// Subclasses supply the four phase coroutines and Update; the machine drives them through the
	/// *Cr properties, which lazily build and cache one enumerator per phase.
	/// </summary>
	public abstract class CrFSMState<TTarget, TEnum>
	{
		public CrFSMMachine<TTarget, TEnum> machine;
		public TTarget target;
		public TEnum enumValue;
		public CrFSMState<TTarget, TEnum> previous;
		public CrFSMState<TTarget, TEnum> next;
		public object[] messageParams;
		protected IEnumerator enter;
		protected IEnumerator exit;
		protected IEnumerator pause;
		protected IEnumerator continu;

		protected abstract IEnumerator Enter();
		protected abstract IEnumerator Exit();
		protected abstract IEnumerator Pause();
		protected abstract IEnumerator Continue();
		public abstract void Update();

		public CrFSMState(TTarget target, TEnum enumValue, CrFSMMachine<TTarget, TEnum> machine)
		{
			Init(target, enumValue, machine);
		}

		/// <summary>
		/// The setter ignores its value and always calls Enter() again, so "EnterCr = null" means
		/// "restart this phase".
		/// </summary>
		public virtual IEnumerator EnterCr
		{
			get
			{
				if (enter == null)
				{
					enter = Enter();
				}
				return enter;
			}
			set { enter = Enter(); }
		}

		public virtual IEnumerator ExitCr
		{
			get
			{
				if (exit == null)
				{
					exit = Exit();
				}
				return exit;
			}
			set { exit = Exit(); }
		}

		public virtual IEnumerator PauseCr
		{
			get
			{
				if (pause == null)
				{
					pause = Pause();
				}
				return pause;
			}
			set { pause = Pause(); }
		}

		public virtual IEnumerator ContinueCr
		{
			get
			{
				if (continu == null)
				{
					continu = Continue();
				}
				return continu;
			}
			set { continu = Continue(); }
		}

		protected virtual void Init(TTarget target, TEnum enumValue, CrFSMMachine<TTarget, TEnum> machine)
		{
			if (!typeof(TEnum).IsEnum)
			{
				throw new ArgumentException("TEnum must be an enumerated type");
			}
			this.machine = machine;
			this.target = target;
			this.enumValue = enumValue;
		}

		/// <summary>
		/// Rearms all four phase coroutines so the next run of each starts from its first step.
		/// </summary>
		public virtual void Reset()
		{
			EnterCr = null;
			ExitCr = null;
			PauseCr = null;
			ContinueCr = null;
		}

		public virtual void SetMessage(params object[] messageParams)
		{
			this.messageParams = messageParams;
		}
	}

	public class CrFSMUtils
	{
		/// <summary>
		/// Sentinel step value; yielding it from a phase coroutine means "advance without waiting".
		/// </summary>
		public static object CR_SKIP = new object();
	}

	/// <summary>
	/// Synchronous counterpart: transitions take effect immediately within the calling method, and
	/// any waiting is left to state overrides calling their finishListener.
	/// </summary>
	public class FSMMachine<TTarget, TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
	{
		protected TTarget target;
		protected List<FSMState<TTarget, TEnum>> states;
		protected FSMState<TTarget, TEnum> currentState;
		protected FSMState<TTarget, TEnum> lastState;

		public FSMMachine()
		{
			if (!typeof(TEnum).IsEnum)
			{
				throw new ArgumentException("TEnum must be an enumerated type");
			}
			Init();
		}

		public FSMMachine(TTarget target)
		{
			if (!typeof(TEnum).IsEnum)
			{
				throw new ArgumentException("TEnum must be an enumerated type");
			}
			this.target = target;
			Init();
		}

		protected virtual void Init()
		{
			states = new List<FSMState<TTarget, TEnum>>();
		}

		public virtual FSMState<TTarget, TEnum> Current
		{
			get { return currentState; }
			set { currentState = value; }
		}

		public virtual TEnum CurrentEnum
		{
			get { return currentState == null ? default(TEnum) : currentState.enumValue; }
		}

		public virtual FSMState<TTarget, TEnum> Last
		{
			get { return lastState; }
			set { lastState = value; }
		}

		public virtual TEnum LastEnum
		{
			get { return lastState == null ? default(TEnum) : lastState.enumValue; }
		}

		public virtual void AddState(params FSMState<TTarget, TEnum>[] newStates)
		{
			foreach (FSMState<TTarget, TEnum> state in newStates)
			{
				AddState(state);
			}
		}

		public virtual void AddState(FSMState<TTarget, TEnum> state)
		{
			if (!states.Contains(state))
			{
				states.Add(state);
			}
		}

		public virtual void RemoveState(TEnum enumValue)
		{
			RemoveState(FindState(enumValue));
		}

		public virtual void RemoveState(FSMState<TTarget, TEnum> state)
		{
			states.Remove(state);
		}

		public virtual FSMState<TTarget, TEnum> FindState(TEnum enumValue)
		{
			foreach (FSMState<TTarget, TEnum> state in states)
			{
				if (state.enumValue.Equals(enumValue))
				{
					return state;
				}
			}
			return null;
		}

		/// <summary>
		/// An empty array throws on enumValues[0]; an unknown first value stops the whole sequence
		/// silently.
		/// </summary>
		public virtual void ChangeStateSeq(params TEnum[] enumValues)
		{
			FSMState<TTarget, TEnum> state = FindState(enumValues[0]);
			if (state == null)
			{
				return;
			}
			if (Current != null)
			{
				Current.Exit(state, null, null);
			}
			Last = Current;
			Current = state;
			// Example: for (A, B, C), entering A passes a listener that calls ChangeStateSeq(B, C)
			// once A invokes it; the base Enter never invokes it, so chaining needs an override.
			state.Enter(Last, finished =>
			{
				if (enumValues.Length > 1)
				{
					TEnum[] rest = new TEnum[enumValues.Length - 1];
					Array.Copy(enumValues, 1, rest, 0, rest.Length);
					ChangeStateSeq(rest);
				}
			}, null);
		}

		/// <summary>
		/// The old state's Exit is started but not awaited before Enter runs, and re-requesting the
		/// current state still exits and re-enters it.
		/// </summary>
		public virtual void ChangeState(TEnum enumValue, params object[] messageParams)
		{
			FSMState<TTarget, TEnum> state = FindState(enumValue);
			if (state == null)
			{
				return;
			}
			if (Current != null)
			{
				Current.Exit(state, null, messageParams);
			}
			Last = Current;
			Current = state;
			state.Enter(Last, null, messageParams);
		}

		/// <summary>
		/// The temporary state is entered without becoming Current or Last, and its Exit is never
		/// called here.
		/// </summary>
		public virtual void TempState(TEnum enumValue, params object[] messageParams)
		{
			FSMState<TTarget, TEnum> state = FindState(enumValue);
			if (state == null)
			{
				return;
			}
			if (Current != null)
			{
				Current.Pause();
			}
			// Continue goes to whatever Current is when the listener fires, which differs from the
			// paused state if a ChangeState happened meanwhile.
			state.Enter(Current, finished =>
			{
				if (Current != null)
				{
					Current.Continue();
				}
			}, messageParams);
		}

		public virtual void Update()
		{
			if (Current != null)
			{
				Current.Update();
			}
		}
	}

	/// <summary>
	/// Every hook is an empty virtual, so a state with no overrides accepts transitions but does
	/// nothing and never calls finish listeners.
	/// </summary>
	public class FSMState<TTarget, TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
	{
		public FSMMachine<TTarget, TEnum> machine;
		public TTarget target;
		public TEnum enumValue;

		public FSMState(TTarget target, TEnum enumValue, FSMMachine<TTarget, TEnum> machine)
		{
			Init(target, enumValue, machine);
		}

		protected virtual void Init(TTarget target, TEnum enumValue, FSMMachine<TTarget, TEnum> machine)
		{
			if (!typeof(TEnum).IsEnum)
			{
				throw new ArgumentException("TEnum must be an enumerated type");
			}
			this.target = target;
			this.enumValue = enumValue;
			this.machine = machine;
		}

		public virtual void Enter(FSMState<TTarget, TEnum> previous, Action<FSMState<TTarget, TEnum>> finishListener = null, params object[] messageParams)
		{
		}

		public virtual void Exit(FSMState<TTarget, TEnum> next, Action<FSMState<TTarget, TEnum>> finishListener = null, params object[] messageParams)
		{
		}

		public virtual void Pause()
		{
		}

		public virtual void Continue()
		{
		}

		public virtual void Update()
		{
		}

		public virtual void Notify(params object[] messageParams)
		{
		}
	}
}
