// Stand-in for UnityEngine.Application (no engine here): paths, platform and language come from EngineHost; Quit and OpenURL are only logged.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        ChineseSimplified = 40
    }

    public class Application
    {
        internal static int s_TargetFrameRate = -1;

        public static string dataPath
        {
            get { return EngineHost.DataPath; }
        }

        public static RuntimePlatform platform
        {
            get { return EngineHost.Platform; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return EngineHost.SystemLanguage; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        // Only held: the stand-in's frame length is EngineHost.FrameTime.
        public static int targetFrameRate
        {
            get { return s_TargetFrameRate; }
            set { s_TargetFrameRate = value; }
        }

        // Sends OnApplicationQuit to the scripts, logs "Application.Quit" and raises EngineHost.QuitRequested; nothing stops.
        public static void Quit()
        {
            if (EngineHost.QuitRequested)
            {
                return;
            }
            EngineHost.QuitRequested = true;
            Debug.Log("Application.Quit");
            EngineHost.SendApplicationQuit();
        }

        public static void LoadLevel(string name)
        {
            SceneManager.LoadScene(name);
        }
    }
}
