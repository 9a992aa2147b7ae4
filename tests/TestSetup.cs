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
    }
}
