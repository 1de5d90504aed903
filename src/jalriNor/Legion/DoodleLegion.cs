/*
 * A facade that turns typed calls for scenes, UI, events, data, timers, key-value storage and
 * expression listening into string-named actions sent through the IRouter that Init registers.
 * Each method fetches the router with Get<IRouter>() and calls Route or RouteWithResult with an
 * action constant from a provider class, with its arguments packed into params object[]. The
 * number of generic arguments picks which typed action interface the router casts to. When no
 * provider has the action, the router only logs a warning, so result methods return the default
 * value.
 */
using System;
using System.Collections.Generic;
using jalriNor.Legion.Routers;
using jalriNor.Legion.Routers.Common;
using jalriNor.Unity.Scenes;

namespace jalriNor.Legion
{
    public class DoodleLegion : AbsLegion<DoodleLegion>
    {
        public DoodleLegion()
        {
            
        }

        /// <summary>
        /// Runs from the AbsLegion constructor, before this constructor's body. Every method below
        /// depends on the RouterDefault stored under IRouter here.
        /// </summary>
        protected override void Init()
        {
            Register<IRouter, RouterDefault>(new RouterDefault());
        }

        #region Scene

        public void SceneSetSceneParam(string sceneName, ISceneParam sceneParam)
        {
            Get<IRouter>().Route(
                SceneProvider.ACTION_SCENE_SET_PARAM,
                sceneName,sceneParam
            );
        }

        public T SceneGetSceneParam<T>(string sceneName) where T : ISceneParam
        {
            return Get<IRouter>().RouteWithResult<T>(
                SceneProvider.ACTION_SCENE_GET_PARAM,
                sceneName
            );
        }

        /// <summary>
        /// All three arguments are always forwarded, defaults included, so the scene action always
        /// receives three data items.
        /// </summary>
        public void SceneLoadAsync(string targetSceneName,string loadingScene = "",ISceneParam sceneParam = null)
        {
            Get<IRouter>().Route(
                SceneProvider.ACTION_SCENE_LOAD_ASYNC,
                targetSceneName,loadingScene,sceneParam
            );
        }

        public void SceneRegister(Action onStart, Action<float> onProgress, Action onFinish)
        {
            Get<IRouter>().Route(
                SceneProvider.ACTION_SCENE_REGISTER,
                onStart,onProgress,onFinish
            );
        }

        public void SceneUnregister(Action onStart, Action<float> onProgress, Action onFinish)
        {
            Get<IRouter>().Route(
                SceneProvider.ACTION_SCENE_UNREGISTER,
                onStart,onProgress,onFinish
            );
        }

        public bool SceneIsLoading()
        {
            return Get<IRouter>().RouteWithResult<bool>(
                SceneProvider.ACTION_SCENE_IS_LOADING
            );
        }

        public string SceneGetTarget()
        {
            return Get<IRouter>().RouteWithResult<string>(
                SceneProvider.ACTION_SCENE_GET_TARGET
            );
        }
        #endregion
        
        #region UI
        /// <summary>
        /// Only typeof(T).Name is sent, without the namespace. messages travels as one nested
        /// element: UINext&lt;MenuUI&gt;(1, 2) routes data = ["MenuUI", object[]{1, 2}].
        /// </summary>
        public void UINext<T>(params object[] messages)
        {
            Get<IRouter>().Route(
                UIProvider.ACTION_UI_NEXT,
                typeof(T).Name, messages
            );
        }

        /// <summary>
        /// Here messages is itself the params array, so UILast(1, 2) routes data = {1, 2}, not a
        /// nested array as in UINext.
        /// </summary>
        public void UILast(params object[] messages)
        {
            Get<IRouter>().Route(
                UIProvider.ACTION_UI_LAST,
                messages
            );
        }

        public jalriNor.UI.IUIState UICurrent(params object[] messages)
        {
            return Get<IRouter>().RouteWithResult<jalriNor.UI.IUIState>(
                UIProvider.ACTION_UI_CURRENT,
                messages
            );
        }
        #endregion

        #region Event

        /// <summary>
        /// Route&lt;T&gt; makes the router use IAction_Void_1, so EventRegisterAction receives T
        /// and casts data[0] to Action&lt;T&gt;.
        /// </summary>
        public void EventRegister<T>(Action<T> onPost)
        {
            Get<IRouter>().Route<T>(EventProvider.ACTION_EVENT_REGISTER, onPost);
        }

        public void EventUnregister<T>(Action<T> onPost)
        {
            Get<IRouter>().Route<T>(EventProvider.ACTION_EVENT_UNREGISTER, onPost);
        }

        /// <summary>
        /// The Bus keys listeners by the compile-time T, so EventPost&lt;Derived&gt;(x) reaches
        /// only Action&lt;Derived&gt; listeners and not those registered for a base type.
        /// </summary>
        public void EventPost<T>(T t)
        {
            Get<IRouter>().Route<T>(EventProvider.ACTION_EVENT_POST, t);
        }
        #endregion
        #region Data

        /// <summary>
        /// T is passed on to the select action, and its result is cast to List&lt;T&gt;. With no
        /// data provider registered, this returns null.
        /// </summary>
        public List<T> DataSelect<T>()
        {
            return Get<IRouter>().RouteWithResult<List<T>, T>(AbsDataProvider.ACTION_DATA_SELECT);
        }

        public void DataUpdate<T>(T t)
        {
            Get<IRouter>().Route<T>(AbsDataProvider.ACTION_DATA_UPDATE, t);
        }
        #endregion
        #region Timer

        public TimeProvider.Timer GetTimer(string key)
        {
            return Get<IRouter>().RouteWithResult<TimeProvider.Timer>(
                TimeProvider.ACTION_TIMER_GET_TIMER, key
            );
        }

        public TimeProvider.BgTimer GetBgTimer(string key)
        {
            return Get<IRouter>().RouteWithResult<TimeProvider.BgTimer>(
                TimeProvider.ACTION_TIMER_GET_BGTIMER, key
            );
        }
        
        public void SetTimeScale(float timeScale)
        {
            Get<IRouter>().Route(
                TimeProvider.ACTION_TIMER_SET_TIMESCALE, timeScale
            );
        }
        
        public void SetFixedDeltaTime(float fixedDeltaTime)
        {
            Get<IRouter>().Route(
                TimeProvider.ACTION_TIMER_SET_FIXEDDELTA, fixedDeltaTime
            );
        }
        #endregion

        #region Kv

        /// <summary>
        /// key and value arrive as data[0] and data[1], and T tells the action the value's type.
        /// SetKv below does the same against the in-memory store.
        /// </summary>
        public void SetKvPref<T>(string key, T value)
        {
            Get<IRouter>().Route<T>(GameContextProvider.GAMECONTEXT_SET_PREF, key, value);
        }

        /// <summary>
        /// RouteWithResult&lt;T, T&gt; uses T both as the result cast and as the action's type
        /// argument. A missing action gives default(T).
        /// </summary>
        public T GetKvPref<T>(string key)
        {
            return Get<IRouter>().RouteWithResult<T, T>(GameContextProvider.GAMECONTEXT_GET_PREF, key);
        }
        
        public void SetKv<T>(string key, T value)
        {
            Get<IRouter>().Route<T>(GameContextProvider.GAMECONTEXT_SET_MEM, key, value);
        }
        public T GetKv<T>(string key)
        {
            return Get<IRouter>().RouteWithResult<T, T>(GameContextProvider.GAMECONTEXT_GET_MEM, key);
        }

        #endregion

        #region Expresion

        /// <summary>
        /// The expression string and the callback are both forwarded, and StopListening sends the
        /// same pair to stop.
        /// </summary>
        public void StartListening(string expressionStr, Action<string,object[]> onTrigger)
        {
            Get<IRouter>().Route(
                GameContextProvider.GAMECONTEXT_EXP_STARTLISTENING, expressionStr, onTrigger);
        }
        
        public void StopListening(string expressionStr, Action<string,object[]> onTrigger)
        {
            Get<IRouter>().Route(
                GameContextProvider.GAMECONTEXT_EXP_STOPLISTENING, expressionStr, onTrigger);
        }
        #endregion
    }
}
