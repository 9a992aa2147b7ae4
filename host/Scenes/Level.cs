using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.ImageEffects;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Registers the main level "prototype0" and the prefabs it and the tables load.</summary>
        public static void RegisterLevel()
        {
            EngineHost.RegisterScene("prototype0", Prototype0);
            // Prefabs/EnergySphere (HLPrefabController's EnergySphere) is registered with guide 1.
            Prefabs.Register();
        }

        /// <summary>
        /// The main level. The map is not in the scene: HLMapController builds it from the dungeon
        /// tables in HLGameController.Start. The scene holds the camera rig, the lights and the sky,
        /// the controllers, the scene layers (HLSceneController's children, with the floor collider
        /// the map sizes), the pools, the two heroes and the UI. Objects are made in the order the
        /// scene's scripts need one another: the map controller starts before the game controller
        /// (its Start sets the layer the map goes on), the heroes wake before the UI that reads them.
        /// </summary>
        private static void Prototype0()
        {
            Bootstrap();
            Kit.Obj("EventSystem").AddComponent<EventSystem>();
            Kit.Obj("TalkingData").AddComponent<TalkingDataManager>();
            Kit.Obj("Fyber").AddComponent<FyberManager>();

            HLCameraController cameraController = CameraRig();
            GameObject mainLight = Lights();
            Sky();
            SceneLayers();
            Pools();

            GameObject mapObj = Kit.Obj("Map");
            HLMapController map = mapObj.AddComponent<HLMapController>();
            map.WorldScaleRate = 1f;
            Prefabs.MapPrefabs(map);
            mapObj.AddComponent<HLMapGenerator>();
            if (GameHost.DebugSettings)
            {
                Prefabs.DebugGround(map);
            }

            GameObject controllers = Kit.Obj("GameController");
            HLGameController game = controllers.AddComponent<HLGameController>();
            game.GirlSpeed = 3f;
            game.FlySpeed = 5f;
            game.DaddySpeed = 3.5f;
            game.EnemySpeed = 2f;
            game.SpawnEnemyCountMax = 10;
            game.StartEnemyLimit = 3;
            game.CharacterSwitchCD = 60f;
            game.DefenceTime = 30f;
            game.winAudio = controllers.AddComponent<AudioSource>();
            game.overAudio = controllers.AddComponent<AudioSource>();
            game.InteractIndicator = Kit.Obj("InteractIndicator", controllers, active: false);

            controllers.AddComponent<HLInputController>();
            controllers.AddComponent<HLConfig>();
            controllers.AddComponent<HLDebugController>()._DebugEnabled = GameHost.DebugSettings;
            HLTrailController trails = controllers.AddComponent<HLTrailController>();
            trails.FootPrintSpawnDistance = 0.6f;
            trails.FootPrintShineInterval = 0.2f;
            HLDayNightController dayNight = DayNight(controllers, mainLight);
            HLReplay replay = controllers.AddComponent<HLReplay>();
            replay.LittleGirlShadowPrefab = Prefabs.LittleGirlShadowPrefab();
            replay._MaxReplayDistance = 3f;
            controllers.AddComponent<HLSpawnEnemyController>();
            controllers.AddComponent<HLSpawnItemController>();
            controllers.AddComponent<HLEnemyDataController>();
            ItemController(controllers);
            Prefabs.UsedEffectPrefabs(controllers.AddComponent<HLUsedItemController>());
            PrefabController(controllers);
            controllers.AddComponent<HLInteractableObjectController>();
            controllers.AddComponent<HLMechanismController>();
            controllers.AddComponent<HLRecordableObjectController>();
            controllers.AddComponent<FloatingInfoController>();
            Cutscenes(mainLight);

            Material entity1 = new Material(Shader.Find("Standard")) { name = "Girl_Entity1" };
            Material entity2 = new Material(Shader.Find("Standard")) { name = "Girl_Entity2" };
            game.LittleGirl = Prefabs.LittleGirl(entity1, entity2);
            game.BigDaddy = Prefabs.BigDaddy();
            dayNight.dayMat = new[] { new Material(Shader.Find("Standard")) { name = "Girl_Day1" }, new Material(Shader.Find("Standard")) { name = "Girl_Day2" } };
            dayNight.nightMat = new[] { entity1, entity2 };

            HLObjectIndicator indicator;
            game.gameUI = Prefabs.CanvasGameUI(out indicator);
            HLGameUI ui = Prefabs.LevelUI(game.gameUI, indicator);
            Prefabs.DebugPanel(ui.gameObject);
            ScreenTip(ui.gameObject);
        }

        /// <summary>
        /// The camera: HLCameraController on the rig that follows the hero (it keeps its yaw, so
        /// the axes move the hero along world x and z), the main camera under it with the day and
        /// night music, the image effects the replay and the debug panel switch, the shaker, the
        /// season flakes (spring, summer, autumn, winter) and the death animation.
        /// </summary>
        private static HLCameraController CameraRig()
        {
            GameObject rig = Kit.Obj("CameraRig", null, new Vector3(0f, 25f, -25f));
            GameObject camera = Kit.MainCamera(rig);
            // The day and the night music (HLDayNightController's dayBGM and nightBGM): looping, both
            // play on awake; the night one is paused by HLDayNightController.Awake.
            AudioSource[] music = camera.GetComponents<AudioSource>();
            music[0].clip = AudioClip.Create("BGM_Day", 44100 * 90, 2, 44100, false);
            music[1].clip = AudioClip.Create("BGM_Night", 44100 * 90, 2, 44100, false);
            music[0].loop = music[1].loop = true;
            camera.AddComponent<Grayscale>().enabled = false;
            camera.AddComponent<ScreenOverlay>().enabled = false;
            camera.AddComponent<EdgeDetection>().enabled = false;
            camera.AddComponent<Tonemapping>().enabled = false;
            camera.AddComponent<VignetteAndChromaticAberration>().enabled = false;
            camera.AddComponent<BloomOptimized>().enabled = false;
            ColorCorrectionCurves colors = camera.AddComponent<ColorCorrectionCurves>();
            colors.enabled = false;
            camera.AddComponent<EZCameraShake.CameraShaker>();
            HLCameraController controller = rig.AddComponent<HLCameraController>();
            controller.colorCorrection = colors;
            foreach (string season in new[] { "SpringFlakes", "SummerFlakes", "AutumnFlakes", "WinterFlakes" })
            {
                GameObject flakes = Kit.Obj(season, camera);
                flakes.AddComponent<ParticleSystem>();
                controller.flakes.Add(flakes);
            }
            controller.gameOver = Kit.Obj("GameOver", camera, active: false);
            controller.anim = rig.AddComponent<Animation>();
            controller.anim.enabled = false;
            return controller;
        }

        /// <summary>The sun (HLDayNightController's day light, with its directional light child) and the night light.</summary>
        private static GameObject Lights()
        {
            GameObject sun = Kit.Obj("DayLight");
            sun.AddComponent<Light>().intensity = 1f;
            GameObject directional = Kit.Obj("Directional Light", sun);
            directional.AddComponent<Light>();
            directional.transform.localEulerAngles = new Vector3(50f, -30f, 0f);
            GameObject night = Kit.Obj("NightLight");
            night.AddComponent<Light>().intensity = 0f;
            return sun;
        }

        private static void Sky()
        {
            GameObject sky = Kit.Obj("SkySphere");
            sky.AddComponent<MeshRenderer>();
            HLSkySphereController controller = sky.AddComponent<HLSkySphereController>();
            controller._DayMaterial = new Material(Shader.Find("Standard")) { name = "Sky_Day" };
            controller._NightMaterial = new Material(Shader.Find("Standard")) { name = "Sky_Night" };
            // The scene starts by day.
            sky.GetComponent<MeshRenderer>().sharedMaterial = controller._DayMaterial;
        }

        /// <summary>
        /// HLSceneController and the containers it finds by name. GroundCollider is the floor: a
        /// unit box whose top is the ground plane (y 0); SetGroundColliderSize scales it to the map.
        /// </summary>
        private static void SceneLayers()
        {
            GameObject scene = Kit.Obj("Scene");
            foreach (string layer in new[] { "Map", "Enemies", "Trails", "GroundEffects", "Items", "Energies", "Chests", "Jars", "Golds" })
            {
                Kit.Obj(layer, scene);
            }
            GameObject ground = Kit.Obj("GroundCollider", scene, new Vector3(0f, -0.5f, 0f), "GroundCollider");
            ground.AddComponent<BoxCollider>();
            HLSceneController controller = scene.AddComponent<HLSceneController>();
            controller.energyDayMaterial = new Material(Shader.Find("Standard")) { name = "Energy_Day" };
            controller.energyNightMaterial = new Material(Shader.Find("Standard")) { name = "Energy_Night" };
            controller.ChestDayMaterial = new Material(Shader.Find("Standard")) { name = "Chest_Day" };
            controller.ChestNightMaterial = new Material(Shader.Find("Standard")) { name = "Chest_Night" };
        }

        /// <summary>The PathologicalGames pools and their prefabs, as their inspectors list them.</summary>
        private static void Pools()
        {
            GameObject pools = Kit.Obj("Pools");
            SpawnPool enemies = Pool(pools, "EnemyPool");
            foreach (string res in Prefabs.EnemyNames)
            {
                enemies.AddPrefab(res, Prefabs.PoolEnemy(res));
            }
            SpawnPool bullets = Pool(pools, "BulletPool");
            foreach (string name in Prefabs.BulletNames)
            {
                bullets.AddPrefab(name, Prefabs.Bullet(name));
            }
            Pool(pools, "ParticlePool").AddPrefab("guaiwuchusheng", Prefabs.SpawnSmokePrefab());
            Pool(pools, "FloatingInfoPool").AddPrefab("FloatingInfo", Prefabs.FloatingInfoPrefab());
            Pool(pools, "FootPrintPool").AddPrefab("FootPrint", Prefabs.FootPrintPrefab());
        }

        private static SpawnPool Pool(GameObject parent, string name)
        {
            SpawnPool pool = Kit.Obj(name, parent).AddComponent<SpawnPool>();
            pool.poolName = name;
            return pool;
        }

        /// <summary>The day clock: a day of 50 s, a dusk of 10 s, a night as long as both less the 5 s dawn.</summary>
        private static HLDayNightController DayNight(GameObject controllers, GameObject sun)
        {
            HLDayNightController dayNight = controllers.AddComponent<HLDayNightController>();
            dayNight._DayLight = sun.GetComponent<Light>();
            dayNight._NightLight = GameObject.Find("NightLight").GetComponent<Light>();
            dayNight._DayLength = 50f;
            dayNight._DuskLength = 10f;
            dayNight._DawnLength = 5f;
            dayNight.replenishmentBag = Prefabs.ReplenishmentBag();
            return dayNight;
        }

        /// <summary>HLItemController's inspector prefabs: the pickups the code spawns itself.</summary>
        private static void ItemController(GameObject controllers)
        {
            HLItemController items = controllers.AddComponent<HLItemController>();
            items.AmmoSphere = Resources.Load<GameObject>("Prefabs/Item/AmmoSphere");
            items.ItemGlue = Resources.Load<GameObject>("Prefabs/Item/ItemGlue");
            items.ItemBomb = Resources.Load<GameObject>("Prefabs/Item/ItemBomb");
            items.ItemHP = Resources.Load<GameObject>("Prefabs/Item/ItemHP");
            items.ItemExp = Resources.Load<GameObject>("Prefabs/Item/ItemExp");
            items.ItemSmallAmmo = Resources.Load<GameObject>("Prefabs/Item/ItemSmallAmmo");
            items.ItemMiddleAmmo = Resources.Load<GameObject>("Prefabs/Item/ItemMiddleAmmo");
            items.ItemBigAmmo = Resources.Load<GameObject>("Prefabs/Item/ItemBigAmmo");
            items.ItemGold = Resources.Load<GameObject>("Prefabs/Item/ItemGold");
            Prefabs.UsedItemPrefabs(items);
        }

        /// <summary>
        /// HLPrefabController's type-to-file list (Prefabs/&lt;file&gt;) and the slot items the
        /// "one item at the start" skill picks from.
        /// </summary>
        private static void PrefabController(GameObject controllers)
        {
            HLPrefabController prefabs = controllers.AddComponent<HLPrefabController>();
            prefabs._PrefabTypes = new List<HLPrefabController.HLPrefabType>
            {
                HLPrefabController.HLPrefabType.EnemySentinel,
                HLPrefabController.HLPrefabType.EnemyChaser,
                HLPrefabController.HLPrefabType.EnemyFrog,
                HLPrefabController.HLPrefabType.EnemyChaseFrog,
                HLPrefabController.HLPrefabType.UIHeart,
                HLPrefabController.HLPrefabType.EnergySphere,
                HLPrefabController.HLPrefabType.EnemyChaseSnail,
                HLPrefabController.HLPrefabType.EnemyChaseWolf,
            };
            prefabs._PrefabFileNames = new List<string>
            {
                "EnemySentinel", "EnemyChaser", "EnemyFrog", "EnemyChaseFrog", "UIHeart", "EnergySphere", "EnemyChaseSnail", "EnemyChaseWolf",
            };
            foreach (string item in new[] { "ItemGlue", "ItemBomb", "ItemMushroom", "ItemPimiento", "ItemHidingFriut", "ItemShrinkFlower" })
            {
                prefabs.useableItems.Add(Resources.Load<GameObject>("Prefabs/Item/" + item));
            }
        }

        /// <summary>HLCutsceneController with its CutScene (HLCutscene and the clip's Animator), off.</summary>
        private static void Cutscenes(GameObject mainLight)
        {
            GameObject root = Kit.Obj("Cutscenes");
            GameObject cut = Kit.Obj("CutScene", root);
            GameObject clip = Kit.Obj("Clip", cut);
            Animator animator = clip.AddComponent<Animator>();
            animator.AddState("Play", 3f, false, "End");
            animator.AddState("End", 1f, true);
            animator.AddEvent("Play", 1f, "PlayFinished");
            clip.AddComponent<HLCutsceneAnimator>();
            cut.AddComponent<HLCutscene>();
            root.AddComponent<HLCutsceneController>().MainLight = mainLight;
        }

        /// <summary>ScreenUITip, the short message over the screen (it hides itself at start).</summary>
        private static void ScreenTip(GameObject uiRoot)
        {
            GameObject tip = Kit.Obj("ScreenUITip", uiRoot);
            ScreenUITip screenTip = tip.AddComponent<ScreenUITip>();
            screenTip.sprite = Kit.Sprite("Bg", tip);
            screenTip.contentLabel = Kit.Label("Content", tip);
        }
    }
}
