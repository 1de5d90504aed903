// The framework rules the jobs rest on: routing, the event bus, scene loading, the coroutine state machine,
// the type and message switches and the condition parser, through the framework's own classes.
using System;
using System.Collections;
using System.Collections.Generic;
using jalriNor.Cs;
using jalriNor.FSM;
using jalriNor.Legion;
using jalriNor.Legion.Routers;
using jalriNor.Legion.Routers.Action;
using jalriNor.Legion.Routers.Common;
using jalriNor.Unity.Scenes;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FrameworkTests
    {
        class EchoProvider : AbsProvider
        {
            public readonly List<object> acted = new List<object>();

            class Echo : IAction_Void_0, IAction_Result_0
            {
                public EchoProvider provider;
                public void Act(params object[] data) { provider.acted.Add(data[0]); }
                public object ActWithResult(params object[] data) { return "echo:" + data[0]; }
            }

            protected override void RegisterActions() { RegisterAction("ACTION_ECHO", new Echo { provider = this }); }
        }

        [Fact]
        public void RoutedActionReachesItsProviderWithAndWithoutResult()
        {
            using (new Game(start: false))
            {
                var provider = new EchoProvider();
                Singleton<DoodleLegion>.Instance.Get<IRouter>().RegisterProvider("PROVIDER_ECHO", provider);
                Singleton<DoodleLegion>.Instance.Get<IRouter>().Route("ACTION_ECHO", "a");
                Assert.Equal(new object[] { "a" }, provider.acted);
                Assert.Equal("echo:b", Singleton<DoodleLegion>.Instance.Get<IRouter>().RouteWithResult<string>("ACTION_ECHO", "b"));
                Assert.Null(Singleton<DoodleLegion>.Instance.Get<IRouter>().RouteWithResult<string>("ACTION_MISSING"));
            }
        }

        [Fact]
        public void BusDeliversToRegisteredHandlersOnlyUntilUnregistered()
        {
            using (new Game(start: false))
            {
                var legion = Singleton<DoodleLegion>.Instance;
                var got = new List<string>();
                Action<string> handler = s => got.Add(s);
                legion.EventRegister(handler);
                legion.EventPost("one");
                legion.EventPost(2);
                legion.EventUnregister(handler);
                legion.EventPost("three");
                Assert.Equal(new[] { "one" }, got);
            }
        }

        class Param : ISceneParam { }

        [Fact]
        public void SceneLoadReportsStartProgressFinishAndKeepsItsParameter()
        {
            using (var game = new Game(start: false))
            {
                UnityEngine.Object.DontDestroyOnLoad(Handler.Instance);
                var legion = Singleton<DoodleLegion>.Instance;
                var events = new List<string>();
                var param = new Param();
                legion.SceneRegister(() => events.Add("start"), p => events.Add("progress"), () => events.Add("finish:" + Application.loadedLevelName));
                legion.SceneLoadAsync("Playing", "", param);
                Assert.True(legion.SceneIsLoading());
                Assert.True(game.RunUntil(() => events.Contains("finish:Playing"), 5));
                Assert.Equal("start", events[0]);
                Assert.Contains("progress", events);
                Assert.False(legion.SceneIsLoading());
                Assert.Same(param, legion.SceneGetSceneParam<Param>("Playing"));
            }
        }

        enum Step { A, B, C }

        class Machine : CrFSMMachine<List<string>, Step>
        {
            public Machine(List<string> log) : base(log)
            {
                foreach (Step s in Enum.GetValues(typeof(Step))) AddState(new State(log, s, this));
            }
        }

        class State : CrFSMState<List<string>, Step>
        {
            public State(List<string> log, Step step, Machine machine) : base(log, step, machine) { }
            IEnumerator Log(string what) { target.Add(what + enumValue); yield return null; }
            protected override IEnumerator Enter() { return Log("enter"); }
            protected override IEnumerator Exit() { return Log("exit"); }
            protected override IEnumerator Pause() { return Log("pause"); }
            protected override IEnumerator Continue() { return Log("continue"); }
            public override void Update() { }
        }

        [Fact]
        public void StateMachineRunsChangesInOrderAndInterruptsTheCurrentState()
        {
            var log = new List<string>();
            var machine = new Machine(log);
            machine.ChangeState(Step.A);
            machine.ChangeState(Step.B);
            var loop = machine.MainLoop();
            for (int i = 0; i < 20; i++) loop.MoveNext();
            Assert.Equal(new[] { "enterA", "exitA", "enterB" }, log);
            machine.InterruptState(Step.C);
            for (int i = 0; i < 20; i++) loop.MoveNext();
            Assert.Equal(new[] { "enterA", "exitA", "enterB", "pauseB", "enterC", "exitC", "continueB" }, log);
            Assert.Equal(Step.B, machine.CurrentEnum);
        }

        [Fact]
        public void SwitchesPickTheCaseThatMatches()
        {
            var message = SwitchMessage<int, string>.On<int, string>(2, "x")
                .Case(1, () => "none")
                .Case<string>(2, s => { })
                .Case(2, () => "no arguments");
            Assert.True(message.handled);
            Assert.Null(message.result);
            var type = SwitchType<string>.On<string>(3, "four")
                .Case<string>(s => "one string")
                .Case<int, string>((i, s) => s + i)
                .Default(() => "default");
            Assert.Equal("four3", type.result);
            Assert.Equal("default", SwitchType<string>.On<string>(1.5f).Case<int>(i => "int").Default(() => "default").result);
        }

        static bool Yx(string condition)
        {
            var expression = new GameContextBoolYxExpression(condition);
            expression.Parse();
            return expression.Value();
        }

        [Fact]
        public void ConditionParserHonoursPrecedence()
        {
            Assert.True(Yx("2+3>4&&1<2"));
            Assert.False(Yx("1<2&&2+3<4"));
            Assert.True(Yx("1+1==2||1>2"));
        }
    }
}
