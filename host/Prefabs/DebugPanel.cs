using UnityEngine;

namespace Host
{
    /// <summary>
    /// The level's debug tools: the switch button (HLUIDebugSwitch) and the panel it shows and
    /// hides, which holds HLDebug and one button an action, each bound to its HLDebug method as
    /// the inspector binds an NGUI button's On Click.
    /// </summary>
    public static partial class Prefabs
    {
        /// <summary>HLDebug's actions, one button each, named after the method it calls.</summary>
        internal static readonly string[] DebugActions =
        {
            "PlayerDeath", "PlayerHurt", "EnemyHurt", "EnemyDead", "SpawnEnemy",
            "SwitchEdgeDetection", "SwitchTonemapping", "SwitchBlur", "SwitchBloom",
            "LowQuality", "MidQuality", "SpawnTrap",
        };

        /// <summary>
        /// The switch and the panel under the NGUI root. The panel starts hidden, as
        /// HLUIDebugSwitch's first tap shows it. HLDebug's prefabs: the chaser the level's
        /// prefab controller also spawns, and the trap zone (HLTT).
        /// </summary>
        internal static void DebugPanel(GameObject root)
        {
            GameObject panel = Kit.Obj("DebugPanel", root, active: false);
            HLDebug debug = panel.AddComponent<HLDebug>();
            debug.EnemyPrefab = Resources.Load<GameObject>("Prefabs/EnemyChaser");
            debug.TrapTriggerPrefab = TrapTrigger();
            foreach (string action in DebugActions)
            {
                UIButton button = Kit.Button(action, panel, action).GetComponent<UIButton>();
                EventDelegate call = new EventDelegate(debug, action);
                if (action == "EnemyHurt" || action == "EnemyDead")
                {
                    // The enemy argument: the test enemy the panel spawned last.
                    call.parameters = new[] { new EventDelegate.Parameter(debug, "TestEnemy") };
                }
                button.onClick.Add(call);
            }

            GameObject switchButton = Kit.Button("DebugSwitch", root, "Debug");
            switchButton.AddComponent<HLUIDebugSwitch>().DebugUI = panel;
        }

        /// <summary>
        /// The debug build's test ground. With HLDebugController._DebugEnabled the level makes no
        /// map (HLGameController.StartStage puts the girl at the origin and returns), so the scene
        /// holds a hand-placed one, wired into HLMapController as its inspector would be: the
        /// start block at the origin, the ground block the girl walks in to, a strip of ground
        /// and the finish; the floor collider covers it.
        /// </summary>
        internal static void DebugGround(HLMapController map)
        {
            GameObject parent = GameObject.Find("Scene/Map");
            map.StartBlock = DebugBlock("Prefabs/Blocks/StartBlock", parent, 0);
            map.GameStartBlock = DebugBlock("Prefabs/Blocks/Ground01", parent, 2);
            for (int z = 3; z < 8; z++)
            {
                DebugBlock("Prefabs/Blocks/Ground01", parent, z);
            }
            map.FinishBlock = DebugBlock("Prefabs/Blocks/FinishBlock", parent, 8);
            Transform ground = GameObject.Find("Scene/GroundCollider").transform;
            ground.localScale = new Vector3(20f, 1f, 20f);
            ground.position = new Vector3(0f, -0.5f, 0f);
        }

        private static GameObject DebugBlock(string path, GameObject parent, int z)
        {
            GameObject block = (GameObject)Object.Instantiate(Resources.Load<GameObject>(path), parent.transform);
            block.transform.localPosition = new Vector3(0f, 0f, z);
            return block;
        }
    }
}
