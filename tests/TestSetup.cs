using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// One engine and one set of game singletons per process, as in the game: the tests run one
    /// after another, with PlayerPrefs in a folder of their own and the log captured.
    /// </summary>
    public static class TestSetup
    {
        public static readonly List<string> Log = new List<string>();

        [ModuleInitializer]
        internal static void Init()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            string prefs = Path.Combine(Path.GetTempPath(), "bigdaddy-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(prefs);
            EngineHost.PlayerPrefsFolder = prefs;
            EngineHost.Log = line => { lock (Log) { Log.Add(line); } };
        }

        /// <summary>Log lines written since the mark.</summary>
        public static List<string> Since(int mark)
        {
            lock (Log)
            {
                return Log.GetRange(mark, Log.Count - mark);
            }
        }

        public static int Mark()
        {
            lock (Log)
            {
                return Log.Count;
            }
        }

        /// <summary>
        /// Enters prototype0 as the first level of a fresh run: the game's once-per-process set-up
        /// not yet done and the loading screen's progress line afresh (as in a new process, or as
        /// the result screen's quit has it), through the loading screen that loads the level.
        /// Returns its controller once the level is loaded and its scripts have started.
        /// </summary>
        public static HLGameController EnterLevel()
        {
            HLGameController.hasInit = false;
            UILoadingProgress.Restart();
            Host.GameHost.Start("prototype0");
            Assert.True(EngineHost.RunUntil(() => EngineHost.CurrentScene == "prototype0", 10f));
            // Its scripts start with the next frame.
            EngineHost.Step();
            return HLGameController.Instance;
        }

        /// <summary>Every block of the level's map by its cell.</summary>
        public static Dictionary<(int, int), HLBlock> Blocks()
        {
            Dictionary<(int, int), HLBlock> blocks = new Dictionary<(int, int), HLBlock>();
            foreach (Transform child in GameObject.Find("Scene/Map").transform)
            {
                HLBlock block = child.GetComponent<HLBlock>();
                blocks[(block.X, block.Y)] = block;
            }
            return blocks;
        }

        /// <summary>The cell holds a ground block.</summary>
        public static bool Open(Dictionary<(int, int), HLBlock> blocks, int x, int y)
        {
            HLBlock block;
            return blocks.TryGetValue((x, y), out block) && block.Type == HLMapGenerator.HLMapElementType.Ground;
        }
    }
}
