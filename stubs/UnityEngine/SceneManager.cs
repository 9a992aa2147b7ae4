// Stand-in for UnityEngine.SceneManagement.SceneManager (no engine here): a scene is whatever the builder the host registered (EngineHost.RegisterScene) creates.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public class SceneManager
    {
        // Takes effect at the end of the current frame (at once when called between frames).
        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        private static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!EngineHost.HasScene(sceneName))
            {
                EngineHost.LogUnknownScene(sceneName);
                return;
            }
            EngineHost.RequestSceneLoad(sceneName, mode, null);
        }

        // Progress grows over a few frames; then (if allowSceneActivation) the scene loads at the end of a frame and isDone turns true.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!EngineHost.HasScene(sceneName))
            {
                EngineHost.LogUnknownScene(sceneName);
                return null;
            }
            AsyncOperation operation = new AsyncOperation();
            EngineHost.RequestSceneLoad(sceneName, mode, operation);
            return operation;
        }
    }
}
