using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Utility;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Rookie guide 2 and the prefabs that the guides load by path.</summary>
        public static void RegisterGuide2()
        {
            RegisterGuidePrefabs();
            EngineHost.RegisterScene("RookieGuide_2", Guide2);
        }

        /// <summary>
        /// Rookie guide 2 (GameController and the _2 family): the girl walks in from StartBlock to
        /// GameStartBlock and carries the energy spheres to FinishBlock by day; at night she hides,
        /// her path plays back on the shadow and BigDaddy shoots the snails that spawn at the
        /// EnemySpawnPos markers. The Scenario scene with the cartoons is loaded by GameController.
        /// Objects are made in the order their Awake needs: BigDaddy and the fire button look each
        /// other up before the girl's Awake hides BigDaddy and the game UI.
        /// </summary>
        private static void Guide2()
        {
            Bootstrap();
            GuideWorld world = GuideWorldBase(3);
            HLDayNightController_2 dayNight = Kit.Obj("DayNightController").AddComponent<HLDayNightController_2>();
            dayNight._DayLight = world.DayLight;
            dayNight._NightLight = world.NightLight;
            dayNight._DayLength = 20f;
            dayNight._DuskLength = 5f;
            dayNight._DawnLength = 5f;
            dayNight.spawnEnemyInterval = 5f;

            GameController controller = Kit.Obj("GameController").AddComponent<GameController>();
            controller.ExitlNeedEnergy = 3;
            controller.HP = 8;
            controller.smoothFollow = world.Follow;
            controller.finishBlock = world.FinishBlock;

            HLReplay_2 replay = Kit.Obj("Replay").AddComponent<HLReplay_2>();
            replay.LittleGirlShadowPrefab = ShadowPrefab("Guide2/LittleGirlShadow", false, typeof(HLCharShadow_2));

            GameObject markers = Kit.Obj("EnemySpawnPositions");
            foreach (Vector3 position in GuideSpawnPositions)
            {
                Kit.Obj("EnemySpawnPos", markers, position).AddComponent<EnemySpawnPos>();
            }

            // BigDaddy first: his Awake finds the fire button under GameUI while both are active.
            GuideCharacter daddy = GuideBigDaddy(GuideBigDaddyPosition);
            BigDaddy_2 bigDaddy = daddy.Root.AddComponent<BigDaddy_2>();
            bigDaddy.AudioAttack = daddy.Audio;
            bigDaddy.MeshBodyRender = daddy.MeshBody;
            bigDaddy.smoothFollow = world.Follow;
            daddy.Model.AddComponent<HLCharAnimator_2>().character = bigDaddy;
            daddy.AutoAim.AddComponent<HLAutoAim_2>();
            controller.bigDaddy = bigDaddy;

            // The uGUI canvas: fire button with its ammo Text, the girl's fly button and stamina.
            GameObject gameUI = Kit.Obj("GameUI");
            gameUI.AddComponent<Canvas>();
            GameObject fireBg = UiImage("FireButtonBg", gameUI);
            GameObject fire = UiImage("FireButton", gameUI);
            UiText("Text", fire, "");
            HLUINormalActionButton_2 fireButton = fire.AddComponent<HLUINormalActionButton_2>();
            fireButton.Imagebg = fireBg.GetComponent<Image>();
            UIInteractButton_2 interact = UiImage("InteractButton", gameUI).AddComponent<UIInteractButton_2>();
            UIStamina_2 stamina = UiImage("Stamina", gameUI).AddComponent<UIStamina_2>();
            stamina._AutoHideTime = 1f;
            stamina._Slider = UiImage("Slider", stamina.gameObject).GetComponent<Image>();
            stamina._SliderBg = UiImage("SliderBg", stamina.gameObject);
            UiImage("Icon", stamina._SliderBg);
            controller.uiStamina = stamina;
            controller.UILittleGirl = UiImage("UILittleGirl", gameUI);

            // The NGUI root: the HUD that the win hides, and the dialog, restart, result and game
            // over panels outside it.
            GuideHud hud = GuideHudBase(gameUI);
            TimePanel_2 timePanel = hud.TimePanel.AddComponent<TimePanel_2>();
            hud.StatusArea.AddComponent<HLUIStatArea_2>();
            controller.uiRoot = hud.Game;
            controller.StatusArea = hud.StatusArea;
            controller.TimePanel = hud.TimePanel;
            controller.restartBtn = hud.RestartButton;
            controller.gameOver = hud.GameOver;
            controller.anim = hud.GameOverAnimation;
            controller.rookieGuideDialog = hud.Dialog;
            controller.resultScene = hud.Result;

            // The girl last: her Awake hides BigDaddy, the status area and the game UI.
            GuideCharacter girlParts = GuideGirl(world.StartBlock.transform.position);
            CharLittleGirl_2 girl = girlParts.Root.AddComponent<CharLittleGirl_2>();
            girl.smoothFollow = world.Follow;
            girl.BigDaddy = daddy.Root;
            girl.pickUpEnergy = girlParts.PickUpEnergy;
            girl.audioPutIntPool = girlParts.Audio;
            girl.MeshBodyRender = girlParts.MeshBody;
            girl.Box = girlParts.Box;
            girl.interactBtn = interact;
            girl.finishTip = world.FinishTip;
            girl.uiStar = hud.Stars.GetComponent<RookieGuideUIStar>();
            girl.statusArea = hud.StatusArea;
            girl.gameUI = gameUI;
            girl.uiRoot = hud.Game;
            girl.pauseUI = hud.Pause;
            girl.restartBtn = hud.RestartButton;
            girl.finishBlock = world.FinishBlock;
            girl.TimePanel_2 = timePanel.gameObject;
            interact.litteGirl = girl;
            controller.littleGirl = girl;

            foreach (Vector3 position in GuideEnergyPositions)
            {
                GuideEnergySphere(world.Map, position).AddComponent<EnergySphere_2>();
            }
        }

        // ---- Shared by the guides: layout ----

        /// <summary>
        /// Where the snails spawn. GameController picks Random.Range(0, count - 1), so the last
        /// marker is never used: the snails come from the two behind GameStartBlock, one on each
        /// side, about three steps away.
        /// </summary>
        private static readonly Vector3[] GuideSpawnPositions =
        {
            new Vector3(2.5f, 0f, -1.5f),
            new Vector3(-2.5f, 0f, -1.5f),
            new Vector3(0f, 0f, -10f),
        };

        /// <summary>BigDaddy stands (switched off by the girl's Awake) just behind GameStartBlock, which he walks to at night.</summary>
        private static readonly Vector3 GuideBigDaddyPosition = new Vector3(0f, 0f, -1.2f);

        /// <summary>
        /// The energy spheres: ahead of GameStartBlock, and left and right of the way to
        /// FinishBlock (guide 2 needs all three in FinishBlock, guide 3 one in the chest and two).
        /// </summary>
        private static readonly Vector3[] GuideEnergyPositions =
        {
            new Vector3(0f, 0f, 3f),
            new Vector3(3f, 0f, 3f),
            new Vector3(-3f, 0f, 3f),
        };

        /// <summary>What both guides hold besides their own scripts.</summary>
        private class GuideWorld
        {
            public SmoothFollow Follow;
            public Light DayLight;
            public Light NightLight;
            public GameObject Map;
            public GameObject StartBlock;
            public GameObject GameStartBlock;
            public GameObject FinishBlock;
            public HLChestEnergyTip FinishTip;
        }

        /// <summary>
        /// The main camera (SmoothFollow, the replay's grey screen effects, day and night music),
        /// the lights, the sky, the ground with StartBlock, GameStartBlock and FinishBlock, the
        /// BulletPool and EnemyPool, and the HLPrefabController that makes hearts and dropped
        /// energy spheres.
        /// </summary>
        private static GuideWorld GuideWorldBase(int exitNeedEnergy)
        {
            GuideWorld world = new GuideWorld();
            GameObject camera = Kit.MainCamera();
            camera.transform.position = new Vector3(0f, 25f, -25f);
            world.Follow = camera.AddComponent<SmoothFollow>();
            camera.AddComponent<ScreenOverlay>().enabled = false;
            camera.AddComponent<Grayscale>().enabled = false;

            world.DayLight = Kit.Obj("DayLight").AddComponent<Light>();
            world.DayLight.intensity = 1f;
            Kit.Obj("DirectionalLight", world.DayLight.gameObject);
            world.NightLight = Kit.Obj("NightLight").AddComponent<Light>();
            world.NightLight.intensity = 0f;
            GameObject sky = Kit.Obj("SkySphere");
            sky.AddComponent<MeshRenderer>();
            HLSkySphereController skyController = sky.AddComponent<HLSkySphereController>();
            skyController._DayMaterial = new Material(Shader.Find("Standard")) { name = "SkyDay" };
            skyController._NightMaterial = new Material(Shader.Find("Standard")) { name = "SkyNight" };

            world.Map = Kit.Obj("Map");
            GameObject ground = Kit.Obj("GroundCollider", world.Map, "GroundCollider");
            BoxCollider groundBox = ground.AddComponent<BoxCollider>();
            groundBox.center = new Vector3(0f, -0.5f, 0f);
            groundBox.size = new Vector3(40f, 1f, 40f);
            world.StartBlock = Kit.Obj("StartBlock", world.Map, new Vector3(0f, 0f, -3f), "StartBlock");
            world.GameStartBlock = Kit.Obj("GameStartBlock", world.Map, Vector3.zero, "GameStartBlock");
            world.FinishBlock = GuideFinishBlock(world.Map, exitNeedEnergy);
            world.FinishTip = world.FinishBlock.transform.Find("UIRoot/Sprite").GetComponent<HLChestEnergyTip>();

            GameObject pools = Kit.Obj("Pools");
            SpawnPool bullets = Kit.Obj("BulletPool", pools).AddComponent<SpawnPool>();
            bullets.poolName = "BulletPool";
            foreach (string name in new[] { "Bullet_Carbine_New", "Bullet_Sniper_New", "Bullet_Shotgun_New" })
            {
                bullets.AddPrefab(name, BulletPrefab(name).transform);
            }
            // Dead snails ask EnemyPool whether it spawned them before they destroy themselves.
            Kit.Obj("EnemyPool", pools).AddComponent<SpawnPool>().poolName = "EnemyPool";

            HLPrefabController prefabs = Kit.Obj("PrefabController").AddComponent<HLPrefabController>();
            prefabs._PrefabTypes = new List<HLPrefabController.HLPrefabType> { HLPrefabController.HLPrefabType.UIHeart, HLPrefabController.HLPrefabType.EnergySphere };
            prefabs._PrefabFileNames = new List<string> { "UIHeart", "EnergySphere" };
            return world;
        }

        /// <summary>
        /// FinishBlock: a trigger box the girl walks into (named FinishBlock, the name the girl
        /// checks), the win effects Win01/Win02 and the energy tip UIRoot/Sprite showing "cur/max".
        /// </summary>
        private static GameObject GuideFinishBlock(GameObject map, int need)
        {
            GameObject finish = Kit.Obj("FinishBlock", map, new Vector3(0f, 0f, 8f));
            BoxCollider box = finish.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0f, 1f, 0f);
            box.size = new Vector3(2f, 2f, 2f);
            Kit.Obj("Win01", finish, active: false);
            Kit.Obj("Win02", finish, active: false);
            EnergyTip(finish, "[b]0/" + need + "[-]");
            return finish;
        }

        /// <summary>UIRoot/Sprite with HLChestEnergyTip (turned to the camera by LookAtTarget) and its Label.</summary>
        private static GameObject EnergyTip(GameObject owner, string text)
        {
            GameObject uiRoot = Kit.Obj("UIRoot", owner, new Vector3(0f, 2.5f, 0f));
            GameObject sprite = Kit.Sprite("Sprite", uiRoot, "energy_tip").gameObject;
            sprite.AddComponent<LookAtTarget>();
            Kit.Label("Label", sprite, text);
            sprite.AddComponent<HLChestEnergyTip>();
            return sprite;
        }

        /// <summary>An energy sphere lying in the level: a trigger the girl walks into, and a Model that jumps when set down.</summary>
        private static GameObject GuideEnergySphere(GameObject parent, Vector3 position)
        {
            GameObject sphere = Kit.Obj("EnergySphere", parent, position);
            SphereCollider trigger = sphere.AddComponent<SphereCollider>();
            trigger.isTrigger = true;
            trigger.center = new Vector3(0f, 0.5f, 0f);
            trigger.radius = 0.4f;
            JumpingModel(sphere);
            return sphere;
        }

        private static void JumpingModel(GameObject owner)
        {
            Animator animator = Kit.Obj("Model", owner).AddComponent<Animator>();
            animator.AddParameter("Jump", AnimatorControllerParameterType.Trigger);
            animator.AddState("Idle", 1f, true);
            animator.AddState("Jump", 0.5f, false, "Idle");
            animator.AddTransition("Jump", "Jump");
        }

        // ---- Shared by the guides: characters ----

        /// <summary>The parts of a character that the scripts and the inspector refer to.</summary>
        private class GuideCharacter
        {
            public GameObject Root;
            public GameObject Model;
            public SkinnedMeshRenderer MeshBody;
            public GameObject Box;
            public GameObject PickUpEnergy;
            public GameObject AutoAim;
            public AudioSource Audio;
        }

        /// <summary>
        /// The girl (named LittleGirl, tag Player): a solid capsule that stands on the ground and a
        /// trigger box that feels the snails, her Rigidbody, the star sound and the put-down sound;
        /// Model (its Animator first among the children) with MeshBody, Windmill_Fly, the windmill
        /// in her hand (tag windWillPivot) and the find-item effect; FaceTo; the hiding Box; the
        /// energy she carries.
        /// </summary>
        private static GuideCharacter GuideGirl(Vector3 position)
        {
            GuideCharacter girl = new GuideCharacter();
            girl.Root = Kit.Obj("LittleGirl", null, "Player");
            girl.Root.transform.position = position;
            girl.Model = Kit.Obj("Model", girl.Root);
            Animator animator = girl.Model.AddComponent<Animator>();
            foreach (string name in new[] { "Moving", "StartFly", "Flying", "InBox", "AlreadyInBox", "IsOutLevel", "IsDead", "UninterruptableAnimationPlaying" })
            {
                animator.AddParameter(name, AnimatorControllerParameterType.Bool);
            }
            animator.AddParameter("Blend", AnimatorControllerParameterType.Float);
            foreach (string name in new[] { "PickUp", "PutDown", "HurtTrigger" })
            {
                animator.AddParameter(name, AnimatorControllerParameterType.Trigger);
            }
            animator.AddState("Idle", 1f, true);
            animator.AddState("Hurt", 0.5f, false, "Idle");
            animator.AddState("InBox", 1f, true, null, ScriptableObject.CreateInstance<HLBoxAnimEvent>());
            animator.AddState("Death", 1f, false);
            animator.AddTransition("IsDead", "Death");
            animator.AddTransition("InBox", "InBox");
            animator.AddTransition("HurtTrigger", "Hurt");

            girl.MeshBody = Kit.Obj("MeshBody", girl.Model).AddComponent<SkinnedMeshRenderer>();
            GameObject windmill = Kit.Obj("Windmill_Fly", girl.Model, active: false);
            Animator windmillAnimator = windmill.AddComponent<Animator>();
            windmillAnimator.AddParameter("Flying", AnimatorControllerParameterType.Bool);
            windmillAnimator.AddState("Idle", 1f, true);
            windmillAnimator.AddState("Fly", 1f, true);
            windmillAnimator.AddTransition("Flying", "Fly");
            Kit.Obj("WindmillInHand", girl.Model, "windWillPivot");
            ParticleSystem findItem = Kit.Obj("FX_Light_FindItem01", girl.Model, active: false).AddComponent<ParticleSystem>();
            findItem.loop = false;
            findItem.duration = 1f;
            Kit.Obj("FaceTo", girl.Root, new Vector3(0f, 0f, 0.6f));
            girl.Box = HidingBox(girl.Root);
            girl.PickUpEnergy = Kit.Obj("PickUpEnergy", girl.Root, new Vector3(0f, 1.2f, 0f));

            girl.Root.AddComponent<Rigidbody>();
            CapsuleCollider capsule = girl.Root.AddComponent<CapsuleCollider>();
            capsule.center = new Vector3(0f, 0.5f, 0f);
            capsule.radius = 0.3f;
            capsule.height = 1f;
            BoxCollider feel = girl.Root.AddComponent<BoxCollider>();
            feel.isTrigger = true;
            feel.center = new Vector3(0f, 0.5f, 0f);
            feel.size = new Vector3(0.8f, 1f, 0.8f);
            AudioSource star = girl.Root.AddComponent<AudioSource>();
            star.playOnAwake = false;
            girl.Audio = girl.Root.AddComponent<AudioSource>();
            girl.Audio.playOnAwake = false;
            return girl;
        }

        /// <summary>
        /// BigDaddy (named BigDaddy, tag Player): capsule, Rigidbody and the shot sound; Model with
        /// its Animator (the Attack state sends DoAttack to HLCharAnimator at the shot's frame),
        /// MeshBody and the gun pivot (tag weaponPivot); FaceTo; Box; HLAutoAim, a trigger sphere
        /// with its own kinematic Rigidbody so that what it feels is not felt by BigDaddy himself.
        /// </summary>
        private static GuideCharacter GuideBigDaddy(Vector3 position)
        {
            GuideCharacter daddy = new GuideCharacter();
            daddy.Root = Kit.Obj("BigDaddy", null, "Player");
            daddy.Root.transform.position = position;
            daddy.Model = Kit.Obj("Model", daddy.Root);
            Animator animator = daddy.Model.AddComponent<Animator>();
            foreach (string name in new[] { "Moving", "InBox", "AlreadyInBox", "Flying", "IsOutLevel", "IsDead", "UninterruptableAnimationPlaying" })
            {
                animator.AddParameter(name, AnimatorControllerParameterType.Bool);
            }
            animator.AddParameter("GunIndex", AnimatorControllerParameterType.Float);
            animator.AddParameter("AttackTrigger", AnimatorControllerParameterType.Trigger);
            animator.AddParameter("HurtTrigger", AnimatorControllerParameterType.Trigger);
            animator.AddState("Idle", 1f, true);
            animator.AddState("Attack", 0.2f, false, "Idle");
            animator.AddEvent("Attack", 0.3f, "DoAttack");
            animator.AddState("Hurt", 0.4f, false, "Idle");
            animator.AddState("InBox", 1f, true, null, ScriptableObject.CreateInstance<HLBoxAnimEvent>());
            animator.AddState("Death", 1f, false);
            animator.AddTransition("IsDead", "Death");
            animator.AddTransition("AttackTrigger", "Attack");
            animator.AddTransition("HurtTrigger", "Hurt");
            animator.AddTransition("InBox", "InBox");
            daddy.MeshBody = Kit.Obj("MeshBody", daddy.Model).AddComponent<SkinnedMeshRenderer>();
            Kit.Obj("WeaponPivot", daddy.Model, new Vector3(0.3f, 0.5f, 0.2f), "weaponPivot");
            Kit.Obj("FaceTo", daddy.Root, new Vector3(0f, 0f, 0.8f));
            daddy.Box = HidingBox(daddy.Root);

            daddy.AutoAim = Kit.Obj("HLAutoAim", daddy.Root);
            SphereCollider aim = daddy.AutoAim.AddComponent<SphereCollider>();
            aim.isTrigger = true;
            aim.radius = 8f;
            Rigidbody aimBody = daddy.AutoAim.AddComponent<Rigidbody>();
            aimBody.isKinematic = true;
            aimBody.useGravity = false;

            daddy.Root.AddComponent<Rigidbody>();
            CapsuleCollider capsule = daddy.Root.AddComponent<CapsuleCollider>();
            capsule.center = new Vector3(0f, 0.7f, 0f);
            capsule.radius = 0.4f;
            capsule.height = 1.4f;
            daddy.Audio = daddy.Root.AddComponent<AudioSource>();
            daddy.Audio.playOnAwake = false;
            return daddy;
        }

        /// <summary>The box a character hides in at the switch: off until then, with its own Animator.</summary>
        private static GameObject HidingBox(GameObject owner)
        {
            GameObject box = Kit.Obj("Box", owner, new Vector3(0f, 3f, 0f));
            Animator animator = box.AddComponent<Animator>();
            animator.AddParameter("InBox", AnimatorControllerParameterType.Bool);
            animator.AddParameter("AlreadyInBox", AnimatorControllerParameterType.Bool);
            animator.AddState("Idle", 1f, true);
            animator.AddState("Box_Man_IdelBox", 1f, true);
            animator.AddTransition("InBox", "Box_Man_IdelBox");
            box.SetActive(false);
            return box;
        }

        /// <summary>
        /// The girl's shadow that the replay instantiates: tag LittleGirlShadow with a trigger, a
        /// Model with the girl's walking parameters, the SpotLight, and the carried energy. A new
        /// asset for each load of the scene, as Unity reads it again after a single scene load;
        /// HLReplay's Start switches this one off.
        /// </summary>
        private static GameObject ShadowPrefab(string name, bool windmill, Type script)
        {
            return Kit.Prefab(name + "#" + (++guideAssetCount), () =>
            {
                GameObject shadow = Kit.Obj("LittleGirlShadow", null, "LittleGirlShadow");
                SphereCollider trigger = shadow.AddComponent<SphereCollider>();
                trigger.isTrigger = true;
                trigger.center = new Vector3(0f, 0.5f, 0f);
                trigger.radius = 0.4f;
                GameObject model = Kit.Obj("Model", shadow);
                Animator animator = model.AddComponent<Animator>();
                animator.AddParameter("Moving", AnimatorControllerParameterType.Bool);
                animator.AddParameter("StartFly", AnimatorControllerParameterType.Bool);
                animator.AddParameter("Blend", AnimatorControllerParameterType.Float);
                animator.AddParameter("PickUp", AnimatorControllerParameterType.Trigger);
                animator.AddParameter("PutDown", AnimatorControllerParameterType.Trigger);
                animator.AddState("Idle", 1f, true);
                if (windmill)
                {
                    Animator windmillAnimator = Kit.Obj("Windmill_Fly", model, active: false).AddComponent<Animator>();
                    windmillAnimator.AddParameter("Flying", AnimatorControllerParameterType.Bool);
                    windmillAnimator.AddState("Idle", 1f, true);
                }
                Light spot = Kit.Obj("SpotLight", shadow, new Vector3(0f, 3f, 0f)).AddComponent<Light>();
                spot.spotAngle = 75f;
                GameObject energy = Kit.Obj("PickUpEnergy", shadow, new Vector3(0f, 1.2f, 0f));
                Component shadowScript = shadow.AddComponent(script);
                Kit.Set(shadowScript, "pickUpEnergy", energy);
                return shadow;
            });
        }

        private static int guideAssetCount;

        // ---- Shared by the guides: UI ----

        /// <summary>The NGUI panels both guides have.</summary>
        private class GuideHud
        {
            public GameObject Game;
            public GameObject StatusArea;
            public GameObject TimePanel;
            public GameObject Stars;
            public GameObject Pause;
            public GameObject RestartButton;
            public GameObject GameOver;
            public Animation GameOverAnimation;
            public RookieGuideDialog Dialog;
            public HLUIResultScene_RookieGuide Result;
        }

        /// <summary>
        /// UI Root: Game (the HUD that the win and the replay hide: hearts, the day clock, the star
        /// counters, the pause menu) and, outside it, the guide dialog, the restart button, the
        /// result panel and the game over banner, which stay visible when Game is hidden.
        /// </summary>
        private static GuideHud GuideHudBase(GameObject gameUI)
        {
            GuideHud hud = new GuideHud();
            // Away from the level, so that the buttons' colliders are not in the characters' way.
            GameObject root = Kit.Obj("UI Root", null, new Vector3(0f, -50f, 0f));
            root.AddComponent<UIRoot>();
            Kit.Obj("Camera", root).AddComponent<UICamera>();
            hud.Game = Kit.Obj("Game", root);

            hud.StatusArea = Kit.Obj("StatusArea", hud.Game);
            hud.TimePanel = Kit.Sprite("TimePanel", hud.Game, "time_panel").gameObject;
            TweenScale scale = hud.TimePanel.AddComponent<TweenScale>();
            scale.from = Vector3.one * 0.5f;
            scale.to = Vector3.one;
            TweenRotation dial = Kit.Sprite("Dial", hud.TimePanel, "time_dial").gameObject.AddComponent<TweenRotation>();
            dial.to = new Vector3(0f, 0f, -360f);

            hud.Stars = Kit.Obj("Stars", hud.Game);
            Kit.Label("Count", hud.Stars, "0/1");
            Kit.Sprite("Slider", hud.Stars, "star_slider");
            hud.Stars.AddComponent<RookieGuideUIStar>();

            UISprite collected = Kit.Sprite("CollectionStars", hud.Game, "star_bg");
            collected.width = 120;
            Kit.Label("Label", collected.gameObject, "0");
            collected.gameObject.AddComponent<TweenPosition>();
            collected.gameObject.AddComponent<CollectionStars>();

            hud.Pause = Kit.Obj("Pause", hud.Game);
            RookieGuidePauseUI pause = hud.Pause.AddComponent<RookieGuidePauseUI>();
            pause.pauseBtn = Kit.Button("PauseButton", hud.Pause);
            pause.resumeBtn = Kit.Button("ResumeButton", hud.Pause, "Resume");
            pause.quitBtn = Kit.Button("QuitButton", hud.Pause, "Quit");
            pause.gameUI = gameUI;

            hud.Dialog = GuideDialog(root);

            hud.RestartButton = Kit.Button("RestartButton", root, "Continue");
            hud.RestartButton.AddComponent<UIRestart>();
            hud.RestartButton.SetActive(false);

            GameObject result = Kit.Obj("Result", root);
            hud.Result = result.AddComponent<HLUIResultScene_RookieGuide>();
            hud.Result.gameOverLabel = Kit.Label("GameOverLabel", result, "Game Over");
            hud.Result.winLabel = Kit.Label("WinLabel", result);
            hud.Result.starLabel = Kit.Label("StarLabel", result);
            hud.Result.goldLabel = Kit.Label("GoldLabel", result);
            hud.Result.allGold = Kit.Label("AllGold", result);
            hud.Result.bestStar = Kit.Label("BestStar", result);
            hud.Result.quitBtn = Kit.Button("QuitButton", result, "Retry");
            hud.Result.menuBtn = Kit.Button("MenuButton", result, "Menu");
            result.SetActive(false);

            hud.GameOver = Kit.Sprite("GameOver", root, "game_over").gameObject;
            hud.GameOverAnimation = hud.GameOver.AddComponent<Animation>();
            hud.GameOverAnimation.enabled = false;
            hud.GameOver.SetActive(false);
            return hud;
        }

        /// <summary>A uGUI element with an Image (which brings its RectTransform).</summary>
        private static GameObject UiImage(string name, GameObject parent)
        {
            GameObject go = Kit.Obj(name, parent);
            go.AddComponent<Image>();
            return go;
        }

        private static Text UiText(string name, GameObject parent, string text)
        {
            Text label = Kit.Obj(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        // ---- Prefabs the guides load by path ----

        /// <summary>
        /// What the guides' code loads with Resources.Load: the snail and its spawn effect
        /// (GameController/GameController1), BigDaddy's guns for every WeaponData row (BigDaddy_2/3
        /// load them all), and the hearts of HLPrefabController. Its other prefab, the energy
        /// sphere the girl sets down (Prefabs/EnergySphere), is the main level's, registered with
        /// guide 1.
        /// </summary>
        private static void RegisterGuidePrefabs()
        {
            EngineHost.RegisterResource("Prefabs/Monster/Snail01", SnailPrefab);
            EngineHost.RegisterResource("Particle/guaiwuchusheng", () =>
            {
                GameObject effect = Kit.Obj("guaiwuchusheng");
                ParticleSystem particles = effect.AddComponent<ParticleSystem>();
                particles.loop = false;
                particles.duration = 1f;
                return effect;
            });
            // The rows of Tables/WeaponData.csv (prefabPath) with the gun script each prefab carries.
            Weapon<SubmachineGun>("Carbine");
            Weapon<SniperGun>("Sniper");
            Weapon<Cannon>("Cannon");
            Weapon<RepeatGun>("Gatling");
            Weapon<ShotGun>("Shotgun");
            Weapon<DefaultGun>("Pistol");
            EngineHost.RegisterResource("Prefabs/UIHeart", HeartPrefab);
        }

        /// <summary>
        /// Snail01: tag Enemy, a solid box (Die switches it off) on a kinematic body that the
        /// NavMeshAgent moves, the attack and death sound; Model with HLCharAnimator, MeshBody and
        /// the states HLCreature asks for (the Death state removes the snail when it is played
        /// out); FaceTo; BulletSpawn/BulletDirection. The guides add their own enemy scripts.
        /// </summary>
        private static UnityEngine.Object SnailPrefab()
        {
            GameObject snail = Kit.Obj("Snail01", null, "Enemy");
            BoxCollider box = snail.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, 0.4f, 0f);
            box.size = new Vector3(0.8f, 0.8f, 0.8f);
            Rigidbody body = snail.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            snail.AddComponent<AudioSource>().playOnAwake = false;
            snail.AddComponent<NavMeshAgent>();

            GameObject model = Kit.Obj("Model", snail);
            Animator animator = model.AddComponent<Animator>();
            animator.AddParameter("Moving", AnimatorControllerParameterType.Bool);
            animator.AddParameter("IsDead", AnimatorControllerParameterType.Bool);
            animator.AddParameter("UninterruptableAnimationPlaying", AnimatorControllerParameterType.Bool);
            animator.AddParameter("AttackTrigger", AnimatorControllerParameterType.Trigger);
            animator.AddState("Idle", 1f, true);
            animator.AddState("Walk", 1f, true);
            animator.AddState("Run", 0.6f, true);
            animator.AddState("Attack", 0.5f, false, "Idle", ScriptableObject.CreateInstance<HLEnemyAttackEvent>());
            animator.AddState("Hurt", 0.3f, false, "Idle");
            animator.AddState("Death", 1f, false, null, ScriptableObject.CreateInstance<HLEnemyDeathAnimEvent>());
            animator.AddTransition("IsDead", "Death");
            animator.AddTransition("AttackTrigger", "Attack");
            animator.AddTransition("Moving", "Walk");
            model.AddComponent<HLCharAnimator>();
            MeshRenderer mesh = Kit.Obj("MeshBody", model).AddComponent<MeshRenderer>();
            mesh.sharedMaterial = new Material(Shader.Find("Standard")) { name = "Snail" };
            Kit.Obj("FaceTo", snail, new Vector3(0f, 0f, 0.5f));
            GameObject spawn = Kit.Obj("BulletSpawn", snail, new Vector3(0f, 0.4f, 0.4f));
            Kit.Obj("BulletDirection", spawn, new Vector3(0f, 0f, 1f));
            return snail;
        }

        /// <summary>
        /// A gun under Prefabs/weapons: its script, the shot sound, BulletSpawn with BulletDirection
        /// ahead of it (the aim), and FireEffectPivot with the muzzle flash.
        /// </summary>
        private static void Weapon<T>(string prefabPath) where T : WeaponBase
        {
            EngineHost.RegisterResource("Prefabs/weapons/" + prefabPath, () =>
            {
                GameObject gun = Kit.Obj(prefabPath);
                gun.AddComponent<T>();
                gun.AddComponent<AudioSource>().playOnAwake = false;
                GameObject spawn = Kit.Obj("BulletSpawn", gun, new Vector3(0f, 0f, 0.5f));
                Kit.Obj("BulletDirection", spawn, new Vector3(0f, 0f, 1f));
                GameObject pivot = Kit.Obj("FireEffectPivot", gun, new Vector3(0f, 0f, 0.5f));
                ParticleSystem flash = Kit.Obj("Flash", pivot).AddComponent<ParticleSystem>();
                flash.loop = false;
                flash.playOnAwake = false;
                flash.duration = 0.1f;
                return gun;
            });
        }

        /// <summary>A bullet of the BulletPool: HLBullet pushed by its Rigidbody (no gravity), with a small trigger.</summary>
        private static GameObject BulletPrefab(string name)
        {
            return Kit.Prefab("Guides/" + name, () =>
            {
                GameObject bullet = Kit.Obj(name);
                Rigidbody body = bullet.AddComponent<Rigidbody>();
                body.useGravity = false;
                SphereCollider trigger = bullet.AddComponent<SphereCollider>();
                trigger.isTrigger = true;
                trigger.radius = 0.15f;
                bullet.AddComponent<HLBullet>();
                return bullet;
            });
        }

        /// <summary>A heart of the status area: HLUIHeart with its Sprite, one sprite name per HP it holds (0, 1, 2).</summary>
        private static UnityEngine.Object HeartPrefab()
        {
            GameObject heart = Kit.Obj("UIHeart");
            Kit.Sprite("Sprite", heart, "heart_2");
            HLUIHeart script = heart.AddComponent<HLUIHeart>();
            script._ImageList = new List<string> { "heart_0", "heart_1", "heart_2" };
            script.width = 40f;
            return heart;
        }
    }
}
