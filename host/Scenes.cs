using UnityEngine;

namespace Host
{
    /// <summary>The scenes of the build settings, each built as its scene file would load.</summary>
    public static partial class Scenes
    {
        public static void Register()
        {
            EngineHost.RegisterScene("LogIn", LogIn);
            EngineHost.RegisterScene("Loading01", Loading01);
            EngineHost.RegisterScene("Scenario", Scenario);
            RegisterGuide1();
            RegisterGuide2();
            RegisterGuide3();
            RegisterLevel();
        }

        /// <summary>
        /// Each scene starts with the game's bootstrap object, so that a run started in any scene
        /// finds the tables and managers ready.
        /// </summary>
        private static void Bootstrap()
        {
            Kit.Obj("GameInit").AddComponent<GameInit>();
        }
    }
}
