using System;
using System.IO;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// dotnet run --project host -- [SCENE] [SCRIPT] [--platform NAME] [--seconds N] [--seed N] [--dungeon N] [--debug]
    /// [--fresh] [--save KEY=VALUE]...
    /// Loads SCENE (LogIn by default), plays the input SCRIPT (or runs N seconds), prints the log
    /// and the screen. --fresh starts from a new, empty save (a first install); --save writes an
    /// integer into the saved game before the game reads it (e.g. CurPlayerProgress=2, PlayerCoin=50).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = "LogIn";
            string script = null;
            float seconds = 3f;
            int positional = 0;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--platform")
                {
                    EngineHost.Platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i]);
                }
                else if (args[i] == "--seed")
                {
                    // The engine's random state, which the map generator draws from: the same
                    // seed gives the same map every run.
                    UnityEngine.Random.InitState(int.Parse(args[++i]));
                }
                else if (args[i] == "--debug")
                {
                    GameHost.DebugSettings = true;
                }
                else if (args[i] == "--fresh")
                {
                    EngineHost.PlayerPrefsFolder = Path.Combine(Path.GetTempPath(), "bigdaddy-fresh-" + Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(EngineHost.PlayerPrefsFolder);
                }
                else if (args[i] == "--save")
                {
                    string[] pair = args[++i].Split('=');
                    PlayerPrefs.SetInt(pair[0], int.Parse(pair[1]));
                }
                else if (args[i] == "--dungeon")
                {
                    // A new run of that dungeon (prototype0 only): the run's data reset, the saved
                    // progress at it.
                    GameHost.Dungeon = int.Parse(args[++i]);
                }
                else if (args[i] == "--seconds")
                {
                    seconds = float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (positional++ == 0)
                {
                    scene = args[i];
                }
                else
                {
                    script = args[i];
                }
            }
            GameHost.Start(scene);
            if (script != null)
            {
                GameHost.Play(File.ReadAllLines(script), Console.Out);
            }
            else
            {
                EngineHost.Run(seconds);
            }
            Console.WriteLine(GameHost.Screen());
            return 0;
        }
    }
}
