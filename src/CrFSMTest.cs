/*
 * Drives a three-state test machine: Start launches its main loop, gives it a six-step sequence of
 * states, and 2.1 seconds later calls InterruptState with State3, with every step written to the
 * log. The shared machine is reached through a static property that creates it on first use. All
 * of its states share one target object. Each state's Enter, Exit, Pause and Continue hooks spend
 * about two seconds logging and waiting.
 */
using System.Collections;
using UnityEngine;
using jalriNor.Devs;
using jalriNor.Ioc;
using jalriNor.Cs;
using jalriNor.FSM;

public class CrFSMTest : MonoBehaviour
{
    private void Start()
    {
        // Instance is first read here, so this line creates the shared machine before its loop is
        // started and before any state change is requested.
        StartCoroutine(FSMMachineTest.Instance.MainLoop());
        FSMMachineTest.Instance.ChangeState(new FSMTestEnum[] {
            FSMTestEnum.State2,
            FSMTestEnum.State3,
            FSMTestEnum.State1,
            FSMTestEnum.State2,
            FSMTestEnum.State3,
            FSMTestEnum.State1
        });
        StartCoroutine(Interrupt());
    }

    private IEnumerator Interrupt()
    {
        // Every state hook waits twice for one second, so 2.1 seconds falls just past the first
        // two-second boundary rather than exactly on it.
        yield return new WaitForSeconds(2.1f);
        FSMMachineTest.Instance.InterruptState(FSMTestEnum.State3);

        // The long wait lets the queued steps, at about two seconds per hook, run on well after
        // the interrupt before CanChange is read and logged.
        yield return new WaitForSeconds(15);
        Logger.D("FSMMachineTest CanChange:" + FSMMachineTest.Instance.CanChange());
    }

    public enum FSMTestEnum
    {
        State1,
        State2,
        State3,
    }

    public class FSMTestTarget
    {
        public void Method1()
        {
            Logger.D("Method1");
        }
        public void Method2()
        {
            Logger.D("Method2");
        }
        public void Method3()
        {
            Logger.D("Method3");
        }
    }

    //状态机
    public class FSMMachineTest : CrFSMMachine<FSMTestTarget, FSMTestEnum>
    {
        //用这个单例只是为了测试方便
        private static FSMMachineTest sInstance;
        /// <summary>
        /// Created with new on the first read and returned unchanged on every later read, so every
        /// caller works with the same machine.
        /// </summary>
        public static FSMMachineTest Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new FSMMachineTest();
                }
                return sInstance;
            }
        }

        /// <summary>
        /// base.Init runs before any state is built. States are added in enum order, so states[0],
        /// the starting Current, is State1, and all three share the single target created here.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            target = new FSMTestTarget();
            states.Add(new FSMTestState1(target, FSMTestEnum.State1, this));
            states.Add(new FSMTestState2(target, FSMTestEnum.State2, this));
            states.Add(new FSMTestState3(target, FSMTestEnum.State3, this));
            Current = states[0];
        }
    }

    //状态类
    public class FSMTestState : CrFSMState<FSMTestTarget, FSMTestEnum>
    {
        public FSMTestState(FSMTestTarget target, FSMTestEnum enumValue, FSMMachineTest machine) : base(target, enumValue, machine)
        {
        }

        /// <summary>
        /// All four hooks follow one pattern: three numbered log lines separated by two one-second
        /// waits, so each hook lasts about two seconds.
        /// </summary>
        protected override IEnumerator Enter()
        {
            Logger.D("Enter:" + enumValue + ":1");
            yield return new WaitForSeconds(1);
            Logger.D("Enter:" + enumValue + ":2");
            yield return new WaitForSeconds(1);
            Logger.D("Enter:" + enumValue + ":3");
        }

        protected override IEnumerator Exit()
        {
            Logger.D("Exit:" + enumValue + ":1");
            yield return new WaitForSeconds(1);
            Logger.D("Exit:" + enumValue + ":2");
            yield return new WaitForSeconds(1);
            Logger.D("Exit:" + enumValue + ":3");
        }

        protected override IEnumerator Pause()
        {
            Logger.D("Pause:" + enumValue + ":1");
            yield return new WaitForSeconds(1);
            Logger.D("Pause:" + enumValue + ":2");
            yield return new WaitForSeconds(1);
            Logger.D("Pause:" + enumValue + ":3");
        }

        protected override IEnumerator Continue()
        {
            Logger.D("Continue:" + enumValue + ":1");
            yield return new WaitForSeconds(1);
            Logger.D("Continue:" + enumValue + ":2");
            yield return new WaitForSeconds(1);
            Logger.D("Continue:" + enumValue + ":3");
        }

        /// <summary>
        /// Update and SetMessage do nothing, so these test states act only through the four timed
        /// hooks.
        /// </summary>
        public override void Update()
        {

        }

        public override void SetMessage(params object[] messageParams)
        {
   
        }
    }

    /// <summary>
    /// The three subclasses add nothing and give each state its own type while sharing the base
    /// hooks.
    /// </summary>
    public class FSMTestState1: FSMTestState
    {
        public FSMTestState1(FSMTestTarget target, FSMTestEnum enumValue, FSMMachineTest machine) : base(target, enumValue, machine)
        {
        }
    }

    public class FSMTestState2 : FSMTestState
    {
        public FSMTestState2(FSMTestTarget target, FSMTestEnum enumValue, FSMMachineTest machine) : base(target, enumValue, machine)
        {
        }
    }

    public class FSMTestState3 : FSMTestState
    {
        public FSMTestState3(FSMTestTarget target, FSMTestEnum enumValue, FSMMachineTest machine) : base(target, enumValue, machine)
        {
        }
    }
}
