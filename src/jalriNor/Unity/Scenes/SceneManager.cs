/*
 * Scene loading for the scene provider: loads a level through Application.LoadLevelAsync on the
 * Handler, reporting start, progress and finish, and keeps one parameter object per scene name.
 * When a loading scene is named, it is shown first, the start is reported there, and the target follows it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace jalriNor.Unity.Scenes
{
    /// <summary>
    /// A parameter handed to a scene when it is loaded.
    /// </summary>
    public interface ISceneParam
    {
    }

    public interface ISceneManager
    {
        void LoadLevelAsync(string targetSceneName, string loadingSceneName, Action onStart, Action<float> onProgress, Action onFinish);
        void SetSceneParam(string sceneName, ISceneParam param);
        ISceneParam GetSceneParam(string sceneName);
        string GetCurrentSceneName();
        string GetTargetSceneName();
        bool IsLoading();
    }

    public class SceneManager : ISceneManager
    {
        private Dictionary<string, ISceneParam> sceneParams = new Dictionary<string, ISceneParam>();
        private string targetSceneName;
        private bool loading;

        public void LoadLevelAsync(string targetSceneName, string loadingSceneName, Action onStart, Action<float> onProgress, Action onFinish)
        {
            if (loading)
            {
                return;
            }
            loading = true;
            this.targetSceneName = targetSceneName;
            Handler.Instance.StartCoroutine(LoadC(targetSceneName, loadingSceneName, onStart, onProgress, onFinish));
        }

        private IEnumerator LoadC(string targetSceneName, string loadingSceneName, Action onStart, Action<float> onProgress, Action onFinish)
        {
            if (!string.IsNullOrEmpty(loadingSceneName))
            {
                AsyncOperation loadingOperation = Application.LoadLevelAsync(loadingSceneName);
                while (!loadingOperation.isDone)
                {
                    yield return null;
                }
            }
            onStart();
            AsyncOperation operation = Application.LoadLevelAsync(targetSceneName);
            while (!operation.isDone)
            {
                onProgress(operation.progress);
                yield return null;
            }
            onProgress(1f);
            loading = false;
            onFinish();
        }

        public void SetSceneParam(string sceneName, ISceneParam param)
        {
            sceneParams[sceneName] = param;
        }

        public ISceneParam GetSceneParam(string sceneName)
        {
            ISceneParam param;
            sceneParams.TryGetValue(sceneName, out param);
            return param;
        }

        public string GetCurrentSceneName()
        {
            return Application.loadedLevelName;
        }

        public string GetTargetSceneName()
        {
            return targetSceneName;
        }

        public bool IsLoading()
        {
            return loading;
        }
    }

    /// <summary>
    /// The component of a loading scene: it opens defaultLoading unless the scene manager is already
    /// bringing another scene through this one.
    /// </summary>
    public abstract class AbsSceneLoading : MonoBehaviour
    {
        public string defaultLoading;

        public bool LoadingHandled()
        {
            string target = Legion.Routers.Common.SceneProvider.Instance.sceneManager.GetTargetSceneName();
            return !string.IsNullOrEmpty(target) && target != Application.loadedLevelName;
        }
    }
}
