using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The map's blocks (Prefabs/Blocks/*, named by DungeonMapElementData): one unit cell each,
    /// pivot on the ground at the cell's centre, the art under "Model". The floor itself is the
    /// scene's GroundCollider, so plain ground has no collider; hills, obstacles and the border
    /// are solid; grass and water are triggers.
    /// </summary>
    public static partial class Prefabs
    {
        private static void RegisterBlocks()
        {
            Resource("Prefabs/Blocks/Ground01", () => Ground("Ground01"));
            Resource("Prefabs/Blocks/Ground02", () => Ground("Ground02"));
            Resource("Prefabs/Blocks/Grass01", Grass);
            Resource("Prefabs/Blocks/Wall01", () => Solid("Wall01", WallLayer, true));
            Resource("Prefabs/Blocks/WallBorder01", () => Solid("WallBorder01", FloorWallLayer, false));
            Resource("Prefabs/Blocks/BorderDecorator01", () => Plain("BorderDecorator01", FloorWallLayer));
            Resource("Prefabs/Blocks/Water01", Water);
            Resource("Prefabs/Blocks/StartBlock", Start);
            Resource("Prefabs/Blocks/FinishBlock", Finish);
            Resource("Prefabs/Blocks/Obstacle01", () => Solid("Obstacle01", SpecialWallLayer, true));
            Resource("Prefabs/Blocks/Obstacle02", () => Solid("Obstacle02", SpecialWallLayer, true));
        }

        /// <summary>A block with only its art: HLBlock (X, Y, Type are set by the map).</summary>
        private static GameObject Plain(string name, int layer)
        {
            GameObject block = new GameObject(name);
            block.layer = layer;
            block.AddComponent<HLBlock>();
            Model(block);
            return block;
        }

        /// <summary>Walkable ground: HLGroundBlock, tag Block (items are placed on these).</summary>
        private static GameObject Ground(string name)
        {
            GameObject block = new GameObject(name);
            block.tag = "Block";
            block.layer = BlockLayer;
            block.AddComponent<HLGroundBlock>();
            Model(block);
            return block;
        }

        /// <summary>Grass: ground with HLBlockGrass, whose trigger tells the girl she is in it.</summary>
        private static GameObject Grass()
        {
            GameObject block = new GameObject("Grass01");
            block.tag = "GrassBlock";
            // Not a wall-like layer: a charging pig's rush ends on those (HLEnemyPig), not in grass.
            block.layer = 0;
            block.AddComponent<HLGroundBlock>();
            Box(block, new Vector3(0f, 0.5f, 0f), new Vector3(1f, 1f, 1f), true);
            block.AddComponent<HLBlockGrass>();
            Model(block);
            Particle("InGrassParticle", block, false);
            return block;
        }

        /// <summary>A solid block (hill, border, obstacle); hills and obstacles carve the NavMesh.</summary>
        private static GameObject Solid(string name, int layer, bool obstacle)
        {
            GameObject block = Plain(name, layer);
            Box(block, new Vector3(0f, 0.5f, 0f), new Vector3(1f, 1f, 1f), false);
            if (obstacle)
            {
                block.AddComponent<NavMeshObstacle>();
            }
            return block;
        }

        /// <summary>Water: a trigger that HLBlockWater watches for the girl on foot.</summary>
        private static GameObject Water()
        {
            GameObject block = Plain("Water01", WaterLayer);
            block.tag = "Water";
            Box(block, new Vector3(0f, 0.25f, 0f), new Vector3(1f, 0.5f, 1f), true);
            block.AddComponent<HLBlockWater>();
            return block;
        }

        private static GameObject Start()
        {
            GameObject block = Plain("StartBlock", BlockLayer);
            block.tag = "StartBlock";
            return block;
        }

        /// <summary>
        /// The finish: HLBlockFinish with the trigger the girl walks into, the energy tip over it
        /// (UIRoot/Sprite: HLChestEnergyTip facing the camera, with its Label), the win effects
        /// Win01/Win02 (off), PutEnergyEffect, Trigger01 (the exit point), the rune aura and the
        /// two sounds.
        /// </summary>
        private static GameObject Finish()
        {
            GameObject block = new GameObject("FinishBlock");
            block.tag = "Finish";
            block.layer = BlockLayer;
            HLBlockFinish finish = block.AddComponent<HLBlockFinish>();
            Box(block, new Vector3(0f, 0.5f, 0f), new Vector3(1f, 1f, 1f), true);
            Model(block);
            GameObject uiRoot = Kit.Obj("UIRoot", block, new Vector3(0f, 2f, 0f));
            GameObject tip = Kit.Obj("Sprite", uiRoot);
            tip.AddComponent<UISprite>().spriteName = "energy_tip";
            tip.AddComponent<LookAtTarget>();
            tip.AddComponent<HLChestEnergyTip>();
            Kit.Label("Label", tip);
            Kit.Obj("Win01", block, active: false);
            Kit.Obj("Win02", block, active: false);
            Particle("PutEnergyEffect", block);
            Kit.Obj("Trigger01", block, new Vector3(0f, 0f, 1f));
            Particle("FX_MagicAura_B_Runic", block);
            finish.audioAddEnergy = block.AddComponent<AudioSource>();
            finish.audioMaxEnergy = block.AddComponent<AudioSource>();
            return block;
        }

        /// <summary>
        /// The map controller's inspector prefabs that no table names: the fallback block, the
        /// empty cell outside the border, the chest cell and the enemy spawn point.
        /// </summary>
        internal static void MapPrefabs(HLMapController map)
        {
            map.NULLPrefab = Kit.Prefab("Blocks/NULL", () => Plain("NULL", BlockLayer));
            map.EmptyPrefab = Kit.Prefab("Blocks/Empty", () => Plain("Empty", FloorWallLayer));
            map.ChestPrefab = Kit.Prefab("Blocks/ChestBlock", () =>
            {
                GameObject block = Ground("ChestBlock");
                Kit.Obj("Chest", block.transform.Find("Model").gameObject);
                return block;
            });
            map.SpawnPointPrefab = Kit.Prefab("Blocks/SpawnPoint", () =>
            {
                GameObject block = new GameObject("SpawnPoint");
                block.tag = "Block";
                block.layer = BlockLayer;
                HLBlockSpawnPoint spawn = block.AddComponent<HLBlockSpawnPoint>();
                spawn._SpawnInterval = 10f;
                spawn.EnemyList = new List<HLPrefabController.HLPrefabType> { HLPrefabController.HLPrefabType.EnemyChaser };
                spawn.EnemyWeighList = new List<int> { 100 };
                Model(block);
                return block;
            });
        }
    }
}
