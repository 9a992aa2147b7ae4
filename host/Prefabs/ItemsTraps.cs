using UnityEngine;

namespace Host
{
    /// <summary>
    /// The trap zone (HLTT) that HLDebug.SpawnTrap puts under the hero (its TrapTriggerPrefab, an
    /// inspector prefab of the debug panel): when the girl steps in, it scatters falling-stone
    /// traps (HLTIFallStone, whose "FallStone" child is the HLFallStone) around her and fences
    /// her in with a trap wall (HLTrapWall) for a while. And the chest trap (Prefabs/Trap/*,
    /// HLChestTrap) that a dungeon's spawnItemList places on the map.
    /// </summary>
    public static partial class Prefabs
    {
        // The falling stones' layer; in the layer collision matrix it does not meet itself, so
        // two stones falling side by side pass each other.
        public const int TrapLayer = 14;

        private static void RegisterTraps()
        {
            Resource("Prefabs/Trap/ChestTrap", ChestTrap);
        }

        /// <summary>A chest trap: a trigger that always springs on the girl and raises two or three snails around itself.</summary>
        private static GameObject ChestTrap()
        {
            GameObject trap = new GameObject("ChestTrap");
            Box(trap, new Vector3(0f, 0.5f, 0f), new Vector3(1f, 1f, 1f), true);
            HLChestTrap chestTrap = trap.AddComponent<HLChestTrap>();
            chestTrap._ActiveProbability = 100f;
            chestTrap._EnemyType = HLPrefabController.HLPrefabType.EnemyChaseSnail;
            chestTrap._MinSpawnCount = 2;
            chestTrap._MaxSpawnCount = 3;
            chestTrap._SpawnRadius = 3f;
            return trap;
        }

        /// <summary>The trap zone: a trigger the girl walks into, the two prefabs it places.</summary>
        public static GameObject TrapTrigger()
        {
            return Kit.Prefab("Traps/TrapTrigger", () =>
            {
                EngineHost.SetLayerName(TrapLayer, "Trap");
                Physics.IgnoreLayerCollision(TrapLayer, TrapLayer);
                GameObject zone = new GameObject("TrapTrigger");
                Box(zone, new Vector3(0f, 0.5f, 0f), new Vector3(1f, 1f, 1f), true);
                HLTT tt = zone.AddComponent<HLTT>();
                tt._TrapPrefab = FallStoneTrap();
                tt._TrapWallPrefab = TrapWall();
                tt._SpawnCnt = 5;
                tt._SpawnRadius = 4f;
                return zone;
            });
        }

        /// <summary>
        /// A falling-stone trap: its mark on the ground, the stone high above it (HLTIFallStone
        /// lifts it to a random height) that drops a second after the trap is set and is gone,
        /// trap and all, when it touches anything (a kinematic body, so that it meets the floor).
        /// </summary>
        private static GameObject FallStoneTrap()
        {
            return Kit.Prefab("Traps/FallStoneTrap", () =>
            {
                GameObject trap = new GameObject("FallStoneTrap");
                Model(trap, "TrapMark");
                GameObject stone = Kit.Obj("FallStone", trap);
                stone.layer = TrapLayer;
                Mesh(stone, "FallStone");
                Sphere(stone, 0.4f, true);
                Rigidbody body = stone.AddComponent<Rigidbody>();
                body.isKinematic = true;
                body.useGravity = false;
                stone.AddComponent<HLFallStone>()._FallSpeed = 8f;
                HLTIFallStone fall = trap.AddComponent<HLTIFallStone>();
                fall._ActiveDelay = 1f;
                fall._MinHeight = 4f;
                fall._MaxHeight = 6f;
                return trap;
            });
        }

        /// <summary>
        /// The trap wall: a square fence of unit size (four solid sides on the wall layer) that
        /// HLTT scales to the zone and that stands for 5 s.
        /// </summary>
        private static GameObject TrapWall()
        {
            return Kit.Prefab("Traps/TrapWall", () =>
            {
                GameObject wall = new GameObject("TrapWall");
                wall.layer = WallLayer;
                foreach (Vector3 side in new[] { new Vector3(0f, 0f, 1f), new Vector3(0f, 0f, -1f), new Vector3(-1f, 0f, 0f), new Vector3(1f, 0f, 0f) })
                {
                    GameObject part = Kit.Obj("Side", wall, side * 0.5f);
                    part.layer = WallLayer;
                    Vector3 size = side.x != 0f ? new Vector3(0.05f, 1f, 1f) : new Vector3(1f, 1f, 0.05f);
                    Box(part, new Vector3(0f, 0.5f, 0f), size, false);
                    Mesh(part, "TrapWall");
                }
                wall.AddComponent<HLTrapWall>()._LifeTime = 5f;
                return wall;
            });
        }
    }
}
