// The framework rules the jobs rest on: the event bus, scene loading, the coroutine state machine, the type and
// message switches and the condition parser, through the framework's own classes.
using System;
using System.Collections.Generic;
using System.Linq;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Unity.Scenes;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FrameworkTests
    {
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

        [Fact]
        public void QuotedDigitsAreAString()
        {
            using (new Game(start: false))
            {
                Singleton<GameContext>.Instance.SetKv<string>("player_code", "12");
                Assert.True(GameContextBoolExpression.Get("player_code==\"12\"").Value());
                Assert.False(GameContextBoolExpression.Get("player_code==\"13\"").Value());
                Assert.True(Yx("\"12\"==\"12\""));
            }
        }
    }
}
