/*
 * Starts asynchronous scene loads through an ISceneManager and passes its start, progress and
 * finish events on to registered listeners. The provider is a singleton that builds a SceneManager
 * and registers its actions in the constructor. Each action keeps the provider it was given and
 * turns its object array into a call on the provider or directly on its sceneManager. Listeners
 * are kept in three separate lists. Every load passes the provider's own three handlers, so anyone
 * registered when an event fires hears it.
 */
using System;
using System.Collections.Generic;
using jalriNor.Legion.Routers.Action;
using jalriNor.Unity.Scenes;

namespace jalriNor.Legion.Routers.Common
{
    using Action = System.Action;

    public class SceneProvider : AbsSingletonProvider<SceneProvider>
    {
        public const string PROVIDER_SCENE = "PROVIDER_SCENE";
        public const string ACTION_SCENE_LOAD_ASYNC = "ACTION_SCENE_LOAD_ASYNC";
        public const string ACTION_SCENE_SET_PARAM = "ACTION_SCENE_SET_PARAM";
        public const string ACTION_SCENE_GET_PARAM = "ACTION_SCENE_GET_PARAM";
        public const string ACTION_SCENE_REGISTER = "ACTION_SCENE_REGISTER";
        public const string ACTION_SCENE_UNREGISTER = "ACTION_SCENE_UNREGISTER";
        public const string ACTION_SCENE_GET_CURRENT = "ACTION_SCENE_GET_CURRENT";
        public const string ACTION_SCENE_GET_TARGET = "ACTION_SCENE_GET_TARGET";
        public const string ACTION_SCENE_IS_LOADING = "ACTION_SCENE_IS_LOADING";

        /// <summary>
        /// Public so the actions can call SetSceneParam and the scene queries on it directly.
        /// </summary>
        public ISceneManager sceneManager;

        /// <summary>
        /// Three parallel listener lists. Register and Unregister handle each list on its own, so a
        /// callback can be in one list without being in the others.
        /// </summary>
        public List<Action> onStartListeners = new List<Action>();
        public List<Action<float>> onProgressListeners = new List<Action<float>>();
        public List<Action> onFinishListeners = new List<Action>();

        public SceneProvider() {
            sceneManager = new SceneManager();
            RegisterActions();
        }

        protected override void RegisterActions() {
            RegisterAction(ACTION_SCENE_LOAD_ASYNC, new LoadSceneAsyncAction(this));
            RegisterAction(ACTION_SCENE_SET_PARAM, new SetSceneParamAction(this));
            RegisterAction(ACTION_SCENE_GET_PARAM, new GetSceneParamAction(this));
            RegisterAction(ACTION_SCENE_REGISTER, new RegisterSceneAction(this));
            RegisterAction(ACTION_SCENE_UNREGISTER, new UnregisterSceneAction(this));
            RegisterAction(ACTION_SCENE_GET_CURRENT, new GetCurrentSceneAction(this));
            RegisterAction(ACTION_SCENE_GET_TARGET, new GetTargetSceneAction(this));
            RegisterAction(ACTION_SCENE_IS_LOADING, new IsLoadingAction(this));
        }

        /// <summary>
        /// Each callback is added only if its list does not already hold it, so registering the
        /// same trio twice still fires each callback once per event.
        /// </summary>
        public void Register(Action onStart, Action<float> onProgress, Action onFinish) {
            if (!onStartListeners.Contains(onStart)) {
                onStartListeners.Add(onStart);
            }
            if (!onProgressListeners.Contains(onProgress)) {
                onProgressListeners.Add(onProgress);
            }
            if (!onFinishListeners.Contains(onFinish)) {
                onFinishListeners.Add(onFinish);
            }
        }

        /// <summary>
        /// Removes each callback that is present and skips, without error, any that was never
        /// registered.
        /// </summary>
        public void Unregister(Action onStart, Action<float> onProgress, Action onFinish) {
            if (onStartListeners.Contains(onStart)) {
                onStartListeners.Remove(onStart);
            }
            if (onProgressListeners.Contains(onProgress)) {
                onProgressListeners.Remove(onProgress);
            }
            if (onFinishListeners.Contains(onFinish)) {
                onFinishListeners.Remove(onFinish);
            }
        }

        /// <summary>
        /// loadingSceneName defaults to null and is passed on as given. The manager receives the
        /// three handlers below, not the listeners themselves.
        /// </summary>
        public void LoadAsync(string targetSceneName, string loadingSceneName = null) {
            sceneManager.LoadLevelAsync(targetSceneName, loadingSceneName, OnLoadingStart, OnLoadingProgress, OnLoadingFinish);
        }

        /// <summary>
        /// Invokes the start listeners in the order they were registered.
        /// </summary>
        void OnLoadingStart() {
            for (int i = 0; i < onStartListeners.Count; i++) {
                onStartListeners[i].Invoke();
            }
        }

        /// <summary>
        /// Passes the manager's progress value unchanged to every progress listener.
        /// </summary>
        void OnLoadingProgress(float progress) {
            for (int i = 0; i < onProgressListeners.Count; i++) {
                onProgressListeners[i].Invoke(progress);
            }
        }

        void OnLoadingFinish() {
            for (int i = 0; i < onFinishListeners.Count; i++) {
                onFinishListeners[i].Invoke();
            }
        }
    }

    public abstract class AbsSceneAction {
        public SceneProvider sceneProvider;
        public AbsSceneAction(SceneProvider sceneProvider) {
            this.sceneProvider = sceneProvider;
        }
    }

    public class LoadSceneAsyncAction : AbsSceneAction, IAction_Void_0 {
        public LoadSceneAsyncAction(SceneProvider sceneProvider) : base(sceneProvider) {}

        /// <summary>
        /// Expects three items: the target scene name, the loading scene name and the scene
        /// parameter. The parameter is stored under the target name before the load is started, so
        /// it is already in place when loading begins.
        /// </summary>
        public void Act(params object[] data) {
            sceneProvider.sceneManager.SetSceneParam((string) data[0], (ISceneParam) data[2]);
            sceneProvider.LoadAsync((string) data[0], (string) data[1]);
        }
    }

    public class SetSceneParamAction : AbsSceneAction, IAction_Void_0 {
        public SetSceneParamAction(SceneProvider sceneProvider) : base(sceneProvider) {}

        public void Act(params object[] data) {
            string name = (string) data[0];
            ISceneParam param = (ISceneParam) data[1];

            sceneProvider.sceneManager.SetSceneParam(name, param);
        }
    }

    public class GetSceneParamAction : AbsSceneAction, IAction_Result_0 {
        public GetSceneParamAction(SceneProvider sceneProvider) : base(sceneProvider) {}

        public object ActWithResult(params object[] data) {
            string name = (string) data[0];

            return sceneProvider.sceneManager.GetSceneParam(name);
        }
    }

    public class RegisterSceneAction : AbsSceneAction, IAction_Void_0 {
        public RegisterSceneAction(SceneProvider sceneProvider) : base(sceneProvider) {}

        public void Act(params object[] data) {
            // Expects the start, progress and finish callbacks in that order, and each must cast
            // to its exact delegate type.
            sceneProvider.Register((Action) data[0], (Action<float>) data[1], (Action) data[2]);
        }
    }

    public class UnregisterSceneAction : AbsSceneAction, IAction_Void_0 {
        public UnregisterSceneAction(SceneProvider sceneProvider) : base(sceneProvider) {}

        public void Act(params object[] data) {
            sceneProvider.Unregister((Action) data[0], (Action<float>) data[1], (Action) data[2]);
        }
    }

    public class GetCurrentSceneAction : AbsSceneAction, IAction_Result_0 {
        public GetCurrentSceneAction(SceneProvider sceneProvider) : base(sceneProvider) {}

        public object ActWithResult(params object[] data) {
            return sceneProvider.sceneManager.GetCurrentSceneName();
        }
    }

    public class GetTargetSceneAction : AbsSceneAction, IAction_Result_0 {
        public GetTargetSceneAction(SceneProvider sceneProvider) : base(sceneProvider) {}

        public object ActWithResult(params object[] data) {
            return sceneProvider.sceneManager.GetTargetSceneName();
        }
    }

    public class IsLoadingAction : AbsSceneAction, IAction_Result_0 {
        public IsLoadingAction(SceneProvider sceneProvider) : base(sceneProvider) {}

        public object ActWithResult(params object[] data) {
            // The bool result is returned boxed as object.
            return sceneProvider.sceneManager.IsLoading();
        }
    }
}
