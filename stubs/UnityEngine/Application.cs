// Stand-in for UnityEngine.Application (no engine here): paths, platform and language come from EngineHost; Quit and OpenURL are only logged.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Hungarian = 18,
        Icelandic = 19,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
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

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isMobilePlatform
        {
            get { return EngineHost.Platform == RuntimePlatform.Android || EngineHost.Platform == RuntimePlatform.IPhonePlayer; }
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
