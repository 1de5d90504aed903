/*
 * Routes key-value storage and expression-listening requests to the GameContext singleton. Each
 * action unpacks its data array and calls one of the static helpers at the bottom, which forward
 * to GameContext.Instance, so callers can use either the routed action or the static method
 * directly. There are two stores: the pref pair goes to SetKvPref/GetKvPref and the mem pair goes
 * to SetKv/GetKv.
 */
using System;
using jalriNor.Cs;
using jalriNor.Legion.Routers.Action;

namespace jalriNor.Legion.Routers.Common
{
    public class GameContextProvider : AbsProvider
    {
        // action names
        public const string PROVIDER_GAMECONTEXT = "PROVIDER_GAMECONTEXT"; 

        public const string GAMECONTEXT_SET_PREF = "GAMECONTEXT_SET_PREF"; 
        public const string GAMECONTEXT_GET_PREF = "GAMECONTEXT_GET_PREF"; 
        public const string GAMECONTEXT_SET_MEM = "GAMECONTEXT_SET_MEM"; 
        public const string GAMECONTEXT_GET_MEM = "GAMECONTEXT_GET_MEM"; 
        public const string GAMECONTEXT_EXP_STARTLISTENING = "GAMECONTEXT_EXP_STARTLISTENING"; 
        public const string GAMECONTEXT_EXP_STOPLISTENING = "GAMECONTEXT_EXP_STOPLISTENING";

        /// <summary>
        /// Actions are registered in the constructor, so the provider can route as soon as it is
        /// built.
        /// </summary>
        public GameContextProvider() {
            RegisterActions();
        }

        protected override void RegisterActions() {
            RegisterAction(GAMECONTEXT_SET_PREF, new GameContextPrefSetAction());
            RegisterAction(GAMECONTEXT_GET_PREF, new GameContextPrefGetAction());
            RegisterAction(GAMECONTEXT_SET_MEM, new GameContextMemSetAction());
            RegisterAction(GAMECONTEXT_GET_MEM, new GameContextMemGetAction());
            RegisterAction(GAMECONTEXT_EXP_STARTLISTENING, new GameContextExpStartListeningAction());
            RegisterAction(GAMECONTEXT_EXP_STOPLISTENING, new GameContextExpStopListeningAction());
        }

        public class AbsGameContextAction {
        }

        public class GameContextPrefSetAction : AbsGameContextAction, IAction_Void_1, IAction {
            /// <summary>
            /// The key is read with ToString, so any non-null key object works. The value is cast
            /// to T, and the cast throws if the value is not that type.
            /// </summary>
            public void Act<T>(params object[] data) {
                SetKvPref<T>(data[0].ToString(), (T) data[1]);
            }
        }

        public class GameContextPrefGetAction : AbsGameContextAction, IAction_Result_1, IAction_Result, IAction {
            /// <summary>
            /// The caller picks T through the generic call, and the typed value is returned boxed
            /// as object.
            /// </summary>
            public object ActWithResult<T>(params object[] data) {
                return  GetKvPref<T>(data[0].ToString());
            }
        }

        public class GameContextMemSetAction : AbsGameContextAction, IAction_Void_1, IAction {
            public void Act<T>(params object[] data) {
                SetKvMem<T>(data[0].ToString(), (T) data[1]);
            }
        }

        public class GameContextMemGetAction : AbsGameContextAction, IAction_Result_1, IAction_Result, IAction {
            public object ActWithResult<T>(params object[] data) {
                return GetKvMem<T>(data[0].ToString());
            }
        }

        public class GameContextExpStartListeningAction : AbsGameContextAction, IAction_Void_0, IAction {
            /// <summary>
            /// data[0] is the expression text and data[1] is the callback, which receives a string
            /// and an object array.
            /// </summary>
            public void Act(params object[] data) {
                StartListening((string) data[0], (Action<string, object[]>) data[1]);
            }
        }

        public class GameContextExpStopListeningAction : AbsGameContextAction, IAction_Void_0, IAction {
            public void Act(params object[] data) {
                StopListening((string) data[0], (Action<string, object[]>) data[1]);
            }
        }
        public static void SetKvPref<T>(string key, T value) {
            GameContext.Instance.SetKvPref<T>(key, value);
        }

        public static T GetKvPref<T>(string key) {
            return GameContext.Instance.GetKvPref<T>(key);
        }

        public static void SetKvMem<T>(string key, T value) {
            GameContext.Instance.SetKv<T>(key, value);
        }

        public static T GetKvMem<T>(string key) {
            return GameContext.Instance.GetKv<T>(key);
        }

        /// <summary>
        /// Each call looks the expression up from its text through GameContextBoolExpression.Get
        /// before attaching the callback.
        /// </summary>
        public static void StartListening(string expressionStr, Action<string, object[]> onTrigger) {
            GameContextBoolExpression exp = GameContextBoolExpression.Get(expressionStr);
            exp.StartListening(onTrigger);
        }

        /// <summary>
        /// Stopping resolves the expression from its text again, so it must be given the same text
        /// that was used when listening started.
        /// </summary>
        public static void StopListening(string expressionStr, Action<string, object[]> onTrigger) {
            GameContextBoolExpression exp = GameContextBoolExpression.Get(expressionStr);
            exp.StopListening(onTrigger);
        }
    }
}
