// The framework rules the jobs rest on: the event bus, scene loading, the coroutine state machine, the type and
// message switches, the condition parser and its listeners, the extensible enum, the injector, the key-value
// dictionary, the platform's permission check, stoppable coroutines, commands, the list adapter, the toaster and
// the query parser, through the framework's own classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using jalriNor.Async;
using jalriNor.Commands;
using jalriNor.Cs;
using jalriNor.FSM;
using jalriNor.Legion;
using jalriNor.UI;
using jalriNor.Unity;
using jalriNor.Unity.Scenes;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Builds a Game without starting it in each fact that touches engine state, so the statics are
    /// back to their first values and the temporary save folder and standard error are restored
    /// when the using block disposes it.
    /// </summary>
    public class FrameworkTests
    {
        /// <summary>
        /// The handler takes a string, so the test expects it to receive only string posts: the int
        /// post 2 must not reach it, and neither must the post after unregistering, which leaves
        /// exactly "one".
        /// </summary>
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

        /// <summary>
        /// Empty marker type; only its identity matters, for the Assert.Same at the end of the
        /// scene test.
        /// </summary>
        class Param : ISceneParam { }

        [Fact]
        public void SceneLoadReportsStartProgressFinishAndKeepsItsParameter()
        {
            using (var game = new Game(start: false))
            {
                // Kept alive across the level change so loading "Playing" does not destroy it
                // mid-load.
                UnityEngine.Object.DontDestroyOnLoad(Handler.Instance);
                var legion = Singleton<DoodleLegion>.Instance;
                var events = new List<string>();
                var param = new Param();
                // The finish callback records the loaded level's name so the wait can tell that
                // the load ended on "Playing" and not some other scene.
                legion.SceneRegister(() => events.Add("start"), p => events.Add("progress"), () => events.Add("finish:" + Application.loadedLevelName));
                legion.SceneLoadAsync("Playing", "", param);
                // The loading flag must already be true straight after the call, before any frame
                // has run.
                Assert.True(legion.SceneIsLoading());
                // RunUntil steps frames of Time.FrameSeconds each, for at most 5 virtual seconds.
                Assert.True(game.RunUntil(() => events.Contains("finish:Playing"), 5));
                Assert.Equal("start", events[0]);
                Assert.Contains("progress", events);
                Assert.False(legion.SceneIsLoading());
                // The parameter is kept per scene name and must come back as the very same
                // instance.
                Assert.Same(param, legion.SceneGetSceneParam<Param>("Playing"));
            }
        }

        /// <summary>
        /// The console command adds the component, whose log goes to standard error. Keeping only
        /// lines ending ":1" leaves the first step of each hook, so the expected order shows State2
        /// paused while State3 enters and exits, then resumed.
        /// </summary>
        [Fact]
        public void CrFSMTestRunsItsStatesInOrderAndItsInterruptPausesTheCurrentOne()
        {
            using (var game = new Game(start: false))
            {
                var log = game.CaptureLog();
                game.Do("add CrFSMTest");
                Assert.True(game.RunUntil(() => log.ToString().Contains("Continue:State2:3"), 15));
                Assert.Equal(new[] { "Exit:State1:1", "Enter:State2:1", "Pause:State2:1", "Enter:State3:1", "Exit:State3:1", "Continue:State2:1",
                                     "Exit:State2:1" },
                             log.ToString().Split('\n').Where(l => l.EndsWith(":1")));
            }
        }

        enum Step { A, B, C }

        /// <summary>
        /// Logs three lines per hook, one per MoveNext, so a test can see exactly how far each hook
        /// has run.
        /// </summary>
        class StepState : CrFSMState<List<string>, Step>
        {
            public StepState(List<string> log, Step step, CrFSMMachine<List<string>, Step> machine) : base(log, step, machine) { }
            /// <summary>
            /// Two yields make three steps: the first MoveNext logs ":1", the second ":2", the
            /// third ":3" and ends the hook.
            /// </summary>
            IEnumerator Hook(string name)
            {
                target.Add(name + ":" + enumValue + ":1");
                yield return null;
                target.Add(name + ":" + enumValue + ":2");
                yield return null;
                target.Add(name + ":" + enumValue + ":3");
            }
            protected override IEnumerator Enter() { return Hook("Enter"); }
            protected override IEnumerator Exit() { return Hook("Exit"); }
            protected override IEnumerator Pause() { return Hook("Pause"); }
            protected override IEnumerator Continue() { return Hook("Continue"); }
            /// <summary>
            /// Left empty so that only the hooks write to the log.
            /// </summary>
            public override void Update() { }
        }

        /// <summary>
        /// Trace: Current is A and a change to B is queued, so the first step starts A's exit. C
        /// then interrupts mid-exit; the test expects A's exit and B's entry still to run all three
        /// steps each, C to run through its exit, and B to end up current.
        /// </summary>
        [Fact]
        public void InterruptDuringAStatesExitPausesTheChangeAndThenFinishesIt()
        {
            var log = new List<string>();
            var machine = new CrFSMMachine<List<string>, Step>(log);
            machine.AddState(new StepState(log, Step.A, machine), new StepState(log, Step.B, machine), new StepState(log, Step.C, machine));
            machine.Current = machine.FindState(Step.A);
            machine.ChangeState(new[] { Step.B });
            var loop = machine.MainLoop();
            // Exactly one step, so the log must hold only the first line of A's exit.
            loop.MoveNext();
            Assert.Equal(new[] { "Exit:A:1" }, log);
            machine.InterruptState(Step.C);
            // 50 steps are far more than the three hooks of A, B and C need together.
            for (int i = 0; i < 50; i++) loop.MoveNext();
            Assert.Equal(Step.B, machine.CurrentEnum);
            // The filter drops C's lines, which interleave with these, and checks A's exit and B's
            // entry each ran in full and in order.
            Assert.Equal(new[] { "Exit:A:1", "Exit:A:2", "Exit:A:3", "Enter:B:1", "Enter:B:2", "Enter:B:3" },
                         log.Where(l => l.StartsWith("Exit:A") || l.StartsWith("Enter:B")));
            Assert.Contains("Exit:C:3", log);
        }

        [Fact]
        public void SwitchesPickTheCaseThatMatches()
        {
            // Message 2 with argument "x": case 1 does not match, the Case<string> on 2 matches
            // but returns nothing, so handled is true and result stays null; the later no-argument
            // case on 2 must not set a result.
            var message = SwitchMessage<int, string>.On<int, string>(2, "x")
                .Case(1, () => "none")
                .Case<string>(2, s => { })
                .Case(2, () => "no arguments");
            Assert.True(message.handled);
            Assert.Null(message.result);
            // Arguments 3 and "four": the one-string case does not match two arguments, the
            // int-and-string case does and yields "four" + 3 = "four3", so Default is not used.
            var type = SwitchType<string>.On<string>(3, "four")
                .Case<string>(s => "one string")
                .Case<int, string>((i, s) => s + i)
                .Default(() => "default");
            Assert.Equal("four3", type.result);
            // A float matches no int case, so the result falls to Default.
            Assert.Equal("default", SwitchType<string>.On<string>(1.5f).Case<int>(i => "int").Default(() => "default").result);
        }

        static bool Yx(string condition)
        {
            // Parse must run before Value, which evaluates the parsed tree.
            var expression = new GameContextBoolYxExpression(condition);
            expression.Parse();
            return expression.Value();
        }

        [Fact]
        public void ConditionParserHonoursPrecedence()
        {
            // Addition binds tighter than comparison, which binds tighter than &&: (5>4)&&(1<2) is
            // true.
            Assert.True(Yx("2+3>4&&1<2"));
            // 1<2 is true but 5<4 is false, so the conjunction is false.
            Assert.False(Yx("1<2&&2+3<4"));
            // 2==2 is true, so the || holds despite 1>2.
            Assert.True(Yx("1+1==2||1>2"));
        }

        [Fact]
        public void QuotedDigitsAreAString()
        {
            using (new Game(start: false))
            {
                // The key holds the string "12", so comparing it with a quoted "12" must be a
                // string comparison; "13" must then differ.
                Singleton<GameContext>.Instance.SetKv<string>("player_code", "12");
                Assert.True(GameContextBoolExpression.Get("player_code==\"12\"").Value());
                Assert.False(GameContextBoolExpression.Get("player_code==\"13\"").Value());
                // Two quoted literals compare equal without any context key involved.
                Assert.True(Yx("\"12\"==\"12\""));
            }
        }

        [Fact]
        public void ConditionParserSubtractsMultipliesDividesMixedNumbersAndNegates()
        {
            Assert.True(Yx("5-2==3"));
            // Multiplication and division come before subtraction: 6-1 is 5 and 8/2 is 4.
            Assert.True(Yx("2*3-1==5&&8/2==4"));
            // Mixes an integer with a decimal: 1.5 is greater than 1.2.
            Assert.True(Yx("1+0.5>1.2"));
            // The minus after >= must read as a negative number, not subtraction.
            Assert.True(Yx("3>=-1"));
            // The not-node wraps the node parsed from "1>2", which is false, so the result is
            // true; the text given to the constructor is not used here.
            var not = new jalriNor.Cs.Expressions.NotExpressionNode();
            not.AddNode(new GameContextBoolYxExpression("").Parse("1>2"));
            Assert.True(not.Result());
        }

        [Fact]
        public void ConditionKeepsTriggeringTheListenerThatStillListens()
        {
            using (new Game(start: false))
            {
                var legion = Singleton<DoodleLegion>.Instance;
                var context = Singleton<GameContext>.Instance;
                // Set to 0 first so the condition starts false and the later set to 1 is what
                // makes it true.
                context.SetKv<int>("framework_test_count", 0);
                var got = new List<string>();
                Action<string, object[]> first = (k, m) => got.Add("first");
                Action<string, object[]> second = (k, m) => got.Add("second");
                legion.StartListening("framework_test_count>0", first);
                legion.StartListening("framework_test_count>0", second);
                // Both listeners share one condition string; removing the first must leave the
                // second registered.
                legion.StopListening("framework_test_count>0", first);
                context.SetKv<int>("framework_test_count", 1);
                // Exactly one entry: the second listener fired once and the removed one not at
                // all.
                Assert.Equal(new[] { "second" }, got);
            }
        }

        [Fact]
        public void HEnumMembersWithAValueAreFoundByItAndCompareWithNull()
        {
            var member = new HEnum("seven thousand", 7000);
            // The cast from the int value must find the member registered under 7000 and return
            // that same instance.
            Assert.Same(member, (HEnum) 7000);
            Assert.Contains(member, new HashSet<HEnum> { member });
            // The equality operators must cope with a null operand and not treat the member as
            // null.
            Assert.False(member == null);
            Assert.True(member != null);
        }

        public class Part { }
        public class Muzzle : Part { }
        public class Holder
        {
            /// <summary>
            /// Left null, so the injector has nothing to export from it.
            /// </summary>
            [jalriNor.Ioc.Injectors.Exports.Export] public Muzzle spare;
            /// <summary>
            /// Typed as the base class, so derived exports like Muzzle must fill it.
            /// </summary>
            [jalriNor.Ioc.Injectors.Imports.Import] public Part[] parts;
        }

        [Fact]
        public void InjectorSkipsAnEmptyExportAndFillsABaseClassArrayWithDerivedExports()
        {
            var muzzle = new Muzzle();
            // Registers the muzzle itself as an export, apart from any field.
            jalriNor.Ioc.Injectors.Injector.AddExporter(muzzle, new jalriNor.Ioc.Injectors.Exports.ExportAttribute());
            var holder = new Holder();
            jalriNor.Ioc.Injectors.Injector.Add(holder);
            // Only the registered muzzle: the holder's own null export is skipped.
            Assert.Equal(new Part[] { muzzle }, holder.parts);
            // Both are removed again so the injector's registries do not carry them into later
            // tests.
            jalriNor.Ioc.Injectors.Injector.Remove(holder);
            jalriNor.Ioc.Injectors.Injector.RemoveExporter(muzzle);
        }

        [Fact]
        public void KeyValueDictKeepsValuesOfTypesWithTheSameName()
        {
            var dict = new jalriNor.Cs.KeyValue.KeyValueDict();
            // List<int> and List<string> share the type name "List`1", yet both values under key
            // "a" must be kept apart.
            dict.SetValue("a", new List<int> { 1 });
            dict.SetValue("a", new List<string> { "b" });
            Assert.Equal(new[] { 1 }, dict.GetValue<string, List<int>>("a"));
            Assert.Equal(new[] { "b" }, dict.GetValue<string, List<string>>("a"));
        }

        [Fact]
        public void PermissionCheckReportsWhatTheNativeSideAnswers()
        {
            using (new Game(start: false))
            {
                // The activity's permissionDenied flag decides the native answer; by default
                // permission is granted.
                var activity = com.unity3d.player.UnityPlayer.currentActivity;
                Assert.True(DoodlePlatform.CheckPermission());
                activity.permissionDenied = true;
                try
                {
                    Assert.False(DoodlePlatform.CheckPermission());
                }
                finally
                {
                    // Reset in finally so later tests see permission granted even if the assert
                    // fails.
                    activity.permissionDenied = false;
                }
            }
        }

        /// <summary>
        /// Adds its index and then yields, so each frame adds one number.
        /// </summary>
        static IEnumerator Ticks(List<int> ticks, int count)
        {
            for (int i = 0; i < count; i++)
            {
                ticks.Add(i);
                yield return null;
            }
        }

        [Fact]
        public void StoppedCoroutineRunsNoFurtherAndReportsAManualFinish()
        {
            using (var game = new Game(start: false))
            {
                var ticks = new List<int>();
                bool? manual = null;
                // The coroutine runs on the host's frames without an explicit start.
                var coroutine = new CoroutineStoppable(Ticks(ticks, 100));
                coroutine.onFinish += m => manual = m;
                Assert.True(game.RunUntil(() => ticks.Count >= 3, 5));
                coroutine.Stop();
                var count = ticks.Count;
                game.Host.RunSeconds(1);
                Assert.Equal(count, ticks.Count);
                // True means the finish came from Stop rather than from the enumerator ending.
                Assert.True(manual);
            }
        }

        static IEnumerator YieldInner(CoroutineStoppable inner, List<string> log)
        {
            // The outer coroutine must not reach the log line until the inner one has finished.
            yield return inner;
            log.Add("after inner");
        }

        [Fact]
        public void StoppableCoroutineYieldedFromAnotherHonoursItsPause()
        {
            using (var game = new Game(start: false))
            {
                var ticks = new List<int>();
                var log = new List<string>();
                var inner = new CoroutineStoppable(Ticks(ticks, 3), false);
                // Paused before the outer coroutine yields it, so the outer one must wait as well.
                inner.Pause();
                new CoroutineStoppable(YieldInner(inner, log));
                game.Host.RunSeconds(1);
                Assert.Empty(ticks);
                Assert.Empty(log);
                inner.Continue();
                Assert.True(game.RunUntil(() => log.Count > 0, 2));
                // After Continue the inner runs its three ticks, and only then does the outer log.
                Assert.Equal(new[] { 0, 1, 2 }, ticks);
            }
        }

        class LogCommand : AbsCommand
        {
            readonly List<string> log;
            public LogCommand(List<string> log) { this.log = log; }
            public override void Execute(Commander commander, object obj)
            {
                log.Add("next command");
                // Reports the command finished so the commander can move on.
                OnExecuteEnd(commander, obj);
            }
        }

        static IEnumerator Slow(List<string> log)
        {
            log.Add("coroutine start");
            // The one-second wait is what the next command must not overtake.
            yield return new WaitForSeconds(1);
            log.Add("coroutine end");
        }

        [Fact]
        public void CommandChainedAfterACoroutineCommandRunsWhenTheCoroutineEnds()
        {
            using (var game = new Game(start: false))
            {
                var log = new List<string>();
                // The expected order shows the log command waiting for the coroutine's end, all
                // within 3 virtual seconds.
                SingletonScript<Commander>.Instance.ExecuteCommandQueue(new CoroutineCommand(Slow(log)), new LogCommand(log));
                Assert.True(game.RunUntil(() => log.Contains("next command"), 3));
                Assert.Equal(new[] { "coroutine start", "coroutine end", "next command" }, log);
            }
        }

        class IntList : AbsListAdapter<int>
        {
            /// <summary>
            /// Does nothing; the test checks only whether views are active.
            /// </summary>
            public override void ResetView(int index, GameObject view) { }
        }

        [Fact]
        public void ListResetOverTimeEndsAndHidesTheViewsLeftOverAfterTheListShrinks()
        {
            using (new Game(start: false))
            {
                var adapter = new GameObject("list").AddComponent<IntList>();
                adapter.Items = new List<int> { 1, 2, 3 };
                adapter.Reset();
                // Reset builds one view per item: three.
                Assert.Equal(3, adapter.GetViewCount());
                adapter.Items = new List<int> { 1 };
                var reset = adapter.ResetC();
                int steps = 0;
                while (steps < 100 && reset.MoveNext()) steps++;
                Assert.True(steps < 100);
                // With one item left the first view stays shown, while views 1 and 2 are kept but
                // hidden.
                Assert.True(adapter.views[0].activeSelf);
                Assert.False(adapter.views[1].activeSelf);
                Assert.False(adapter.views[2].activeSelf);
            }
        }

        class Toaster : AbsUIToaster<Toaster>
        {
            public readonly List<string> log = new List<string>();
            public override void OnShow(UIToastEvent ute) { log.Add("show " + ute.content); }
            /// <summary>
            /// A hide may come with no event, which logs "none".
            /// </summary>
            public override void OnHide(UIToastEvent ute) { log.Add("hide " + (ute == null ? "none" : ute.content)); }
        }

        [Fact]
        public void ImmediateToastIsShownForItsWholeTime()
        {
            using (var game = new Game(start: false))
            {
                var toaster = new GameObject("toaster").AddComponent<Toaster>();
                // Trace: the queued toast lasts 2 seconds; at 1 second the immediate one hides it
                // and shows itself.
                toaster.OnToastEvent(new UIToastEvent("queued", null, UIToastType.Queue, 2));
                game.Host.RunSeconds(1);
                toaster.OnToastEvent(new UIToastEvent("now", null, UIToastType.Now, 2));
                game.Host.RunSeconds(1.5f);
                // At 2.5 seconds, 1.5 into the immediate toast, it is still shown, so it has not
                // taken over the queued toast's remaining second.
                Assert.Equal(new[] { "show queued", "hide queued", "show now" }, toaster.log);
                game.Host.RunSeconds(1);
                // At 3.5 seconds, past its own 2 seconds, the immediate toast is hidden.
                Assert.Equal(new[] { "show queued", "hide queued", "show now", "hide now" }, toaster.log);
            }
        }

        /// <summary>
        /// Empty subclass that exists only to reach the static GetParams through its generic base.
        /// </summary>
        class UriManager : AbsUnityManager<UriManager> { }

        [Fact]
        public void QueryWithAKeyWithoutValueOrATrailingAmpersandIsParsed()
        {
            // The leading "?" is dropped, "b" without "=" gets an empty value, the trailing "&"
            // adds no key, and keys keep their order.
            var query = UriManager.GetParams("?a=1&b&c=3&");
            Assert.Equal(new[] { "a", "b", "c" }, query.AllKeys);
            Assert.Equal("1", query["a"]);
            Assert.Equal("", query["b"]);
            Assert.Equal("3", query["c"]);
        }
    }
}
