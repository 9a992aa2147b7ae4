using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Rookie guide 1 and the girl's game-over scene, and the energy sphere prefab that the
        /// girl drops (HLPrefabController loads it from Prefabs/).
        /// </summary>
        public static void RegisterGuide1()
        {
            EngineHost.RegisterScene("RookieGuide_1", RookieGuide1);
            EngineHost.RegisterScene("GameOver_Girl", GameOverGirl);
            EngineHost.RegisterResource("Prefabs/EnergySphere", EnergySpherePrefab);
        }

        /// <summary>
        /// Guide 1: the girl (CharLittleGirl) drops onto the ground from above. The level runs
        /// along +z from her start: the energy sphere 5 units ahead, the FinishBlock 12 ahead; the
        /// water lies 3 units to her right (+x). The camera's yaw is 0, so Vertical walks +z and
        /// Horizontal +x. The ground's top is at y 0.5, where she stands (her pivot is at her
        /// feet), so she meets the water above waterHeight.
        /// </summary>
        private static void RookieGuide1()
        {
            Bootstrap();
            GameObject camera = Kit.MainCamera();
            camera.transform.position = new Vector3(0f, 25f, -25f);
            camera.AddComponent<SmoothFollow>();

            GameObject ground = Kit.Obj("Ground", null, new Vector3(0f, 0f, 5f), "GroundCollider");
            ground.AddComponent<BoxCollider>().size = new Vector3(20f, 1f, 30f);
            BoxCollider landing = ground.AddComponent<BoxCollider>();
            landing.size = new Vector3(20f, 1f, 30f);
            landing.isTrigger = true;

            GameObject water = Kit.Obj("Water", null, new Vector3(5f, 0.75f, 0f), "Water");
            BoxCollider waterCollider = water.AddComponent<BoxCollider>();
            waterCollider.size = new Vector3(4f, 0.5f, 4f);
            waterCollider.isTrigger = true;

            GameObject sphere = Kit.Obj("EnergySphere", null, new Vector3(0f, 1f, 5f));
            SphereModel(sphere);
            sphere.AddComponent<SphereCollider>().isTrigger = true;
            sphere.GetComponent<SphereCollider>().radius = 0.5f;
            sphere.AddComponent<EnergySphere>();

            GameObject prefabs = Kit.Obj("PrefabController");
            HLPrefabController prefabController = prefabs.AddComponent<HLPrefabController>();
            prefabController._PrefabTypes = new List<HLPrefabController.HLPrefabType> { HLPrefabController.HLPrefabType.EnergySphere };
            prefabController._PrefabFileNames = new List<string> { "EnergySphere" };

            GameObject finish = FinishBlock();

            GameObject eventSystem = Kit.Obj("EventSystem");
            eventSystem.AddComponent<EventSystem>();
            GameObject canvas = Kit.Obj("Canvas");
            canvas.AddComponent<Canvas>();
            GameObject gameUI = GameUI(canvas);

            GameObject uiRoot = Kit.Obj("UIRoot");
            uiRoot.AddComponent<UIRoot>();
            Kit.Obj("Camera", uiRoot).AddComponent<UICamera>();
            GameObject pauseUI = GuidePause(uiRoot, gameUI);
            Stars(uiRoot);
            RookieGuideDialog dialog = GuideDialog(uiRoot);
            GameObject restart = Kit.Button("RestartButton", uiRoot);
            restart.AddComponent<UIRestart>();
            restart.SetActive(false);
            GuideResult(uiRoot);

            GameObject girl = LittleGirl(new Vector3(0f, 1.5f, 0f));
            CharLittleGirl charGirl = girl.GetComponent<CharLittleGirl>();
            charGirl.chestEnergyTip = finish.GetComponentInChildren<HLChestEnergyTip>();
            charGirl.finishBlock = finish;
            charGirl.restartBtn = restart;
            charGirl.rookieGuideDialog = dialog;
            charGirl.gameUI = gameUI;
            charGirl.pauseUI = pauseUI;
        }

        /// <summary>
        /// The girl: Model (Animator, MeshBody, the windmill in her hand, the energy she carries,
        /// the flying windmill, the pickup flash), FaceTo in front of her, the blob shadow, a
        /// Rigidbody with gravity and a capsule standing on her pivot, and two sounds (the first
        /// is the star's, the second the one of putting energy into the pool).
        /// </summary>
        private static GameObject LittleGirl(Vector3 position)
        {
            GameObject girl = Kit.Obj("LittleGirl", null, position, "Player");
            GameObject model = Kit.Obj("Model", girl);
            GirlAnimator(model.AddComponent<Animator>());
            GameObject body = Kit.Obj("MeshBody", model);
            body.AddComponent<SkinnedMeshRenderer>();
            Kit.Obj("WindmillPivot", model, new Vector3(0.3f, 0.8f, 0f), "windWillPivot");
            GameObject energyPivot = Kit.Obj("EnergyPivot", model, new Vector3(0f, 1.2f, 0.3f), "EnergyPivot");
            Kit.Obj("Energy", energyPivot).SetActive(false);
            Kit.Obj("Energy1", energyPivot).SetActive(false);
            GameObject windmill = Kit.Obj("Windmill_Fly", model, new Vector3(0f, 1.6f, 0f));
            Animator windmillAnimator = windmill.AddComponent<Animator>();
            windmillAnimator.AddParameter("Flying", AnimatorControllerParameterType.Bool);
            windmillAnimator.AddParameter("Dashing", AnimatorControllerParameterType.Bool);
            windmillAnimator.AddState("Idle", 1f, true);
            windmillAnimator.AddState("Fly", 0.5f, true);
            windmillAnimator.AddTransition("Flying", "Fly");
            windmillAnimator.AddTransition("Flying", "Idle", false);
            windmill.SetActive(false);
            GameObject flash = Kit.Obj("FX_Light_FindItem01", model);
            flash.AddComponent<ParticleSystem>();
            flash.SetActive(false);
            Kit.Obj("FaceTo", girl, new Vector3(0f, 0.5f, 0.8f));

            CharLittleGirl charGirl = girl.AddComponent<CharLittleGirl>();
            charGirl.BlobShadowProjector = Kit.Obj("BlobShadowProjector", girl, new Vector3(0f, 2f, 0f));
            girl.AddComponent<Rigidbody>();
            CapsuleCollider capsule = girl.AddComponent<CapsuleCollider>();
            capsule.center = new Vector3(0f, 0.5f, 0f);
            capsule.radius = 0.3f;
            capsule.height = 1f;
            girl.AddComponent<AudioSource>();
            charGirl.audioPutIntPool = girl.AddComponent<AudioSource>();
            return girl;
        }

        /// <summary>
        /// The girl's controller: Idle, the pickup and put-down gestures (uninterruptable), the
        /// win pose (IsOutLevel) and a death state that calls Death near its end. Moving, StartFly
        /// and Blend only blend the pose, so they have no states of their own here.
        /// </summary>
        private static void GirlAnimator(Animator animator)
        {
            animator.AddParameter("Moving", AnimatorControllerParameterType.Bool);
            animator.AddParameter("StartFly", AnimatorControllerParameterType.Bool);
            animator.AddParameter("Blend", AnimatorControllerParameterType.Float);
            animator.AddParameter("PickUp", AnimatorControllerParameterType.Trigger);
            animator.AddParameter("PutDown", AnimatorControllerParameterType.Trigger);
            animator.AddParameter("IsOutLevel", AnimatorControllerParameterType.Bool);
            animator.AddParameter("IsDead", AnimatorControllerParameterType.Bool);
            animator.AddParameter("UninterruptableAnimationPlaying", AnimatorControllerParameterType.Bool);
            animator.AddState("Idle", 1f, true);
            animator.AddState("PickUp", 0.5f, false, "Idle", ScriptableObject.CreateInstance<UninterratableAnimEvent>());
            animator.AddState("PutDown", 0.5f, false, "Idle", ScriptableObject.CreateInstance<UninterratableAnimEvent>());
            animator.AddState("Win", 1f, true);
            animator.AddState("Death", 1f, false, null, ScriptableObject.CreateInstance<PlayerDeathAnimEvent>());
            animator.AddTransition("IsDead", "Death");
            animator.AddTransition("IsOutLevel", "Win");
            animator.AddTransition("PickUp", "PickUp");
            animator.AddTransition("PutDown", "PutDown");
        }

        /// <summary>The sphere's Model with the Animator whose Jump plays when it is put down.</summary>
        private static void SphereModel(GameObject sphere)
        {
            GameObject model = Kit.Obj("Model", sphere);
            model.AddComponent<MeshRenderer>();
            Animator animator = model.AddComponent<Animator>();
            animator.AddParameter("Jump", AnimatorControllerParameterType.Trigger);
            animator.AddState("Idle", 1f, true);
            animator.AddState("Jump", 0.5f, false, "Idle");
            animator.AddTransition("Jump", "Jump");
        }

        /// <summary>
        /// Prefabs/EnergySphere, the main level's sphere (HLEnergySphere); the guide's girl swaps
        /// its script for EnergySphere when she drops one.
        /// </summary>
        private static Object EnergySpherePrefab()
        {
            GameObject sphere = Kit.Obj("EnergySphere");
            SphereModel(sphere);
            SphereCollider collider = sphere.AddComponent<SphereCollider>();
            collider.isTrigger = true;
            collider.radius = 0.5f;
            sphere.AddComponent<HLEnergySphere>();
            return sphere;
        }

        /// <summary>
        /// FinishBlock: a trigger the girl walks into, the win effects (off), and the energy tip
        /// that faces the camera (HLChestEnergyTip with its Label).
        /// </summary>
        private static GameObject FinishBlock()
        {
            GameObject finish = Kit.Obj("FinishBlock", null, new Vector3(0f, 1f, 12f));
            BoxCollider trigger = finish.AddComponent<BoxCollider>();
            trigger.size = new Vector3(2f, 1f, 2f);
            trigger.isTrigger = true;
            Kit.Obj("Win01", finish).SetActive(false);
            Kit.Obj("Win02", finish).SetActive(false);
            GameObject tip = Kit.Obj("EnergyTip", finish, new Vector3(0f, 2f, 0f));
            tip.AddComponent<LookAtTarget>();
            tip.AddComponent<HLChestEnergyTip>();
            Kit.Label("Label", tip, "[b]0/1[-]");
            return finish;
        }

        /// <summary>
        /// The game UI (hidden until the girl lands): the stamina bar with its windmill icon and
        /// the interact button that she flies with while it is held.
        /// </summary>
        private static GameObject GameUI(GameObject canvas)
        {
            GameObject gameUI = Kit.Obj("GameUI", canvas);
            GameObject staminaObj = Kit.Obj("Stamina", gameUI);
            UIStamina stamina = staminaObj.AddComponent<UIStamina>();
            stamina._AutoHideTime = 1f;
            stamina._SliderBg = Kit.Obj("SliderBg", staminaObj);
            stamina._SliderBg.AddComponent<Image>();
            Kit.Obj("Icon", stamina._SliderBg).AddComponent<Image>();
            stamina._Slider = Kit.Obj("Slider", staminaObj).AddComponent<Image>();

            GameObject interact = Kit.Obj("InteractButton", gameUI);
            interact.AddComponent<Image>();
            interact.AddComponent<UIInteractButton>();
            return gameUI;
        }

        /// <summary>The guide's pause: the pause button, and resume and quit shown while paused.</summary>
        private static GameObject GuidePause(GameObject uiRoot, GameObject gameUI)
        {
            GameObject panel = Kit.Obj("PauseUI", uiRoot);
            RookieGuidePauseUI pause = panel.AddComponent<RookieGuidePauseUI>();
            pause.pauseBtn = Kit.Button("PauseButton", panel);
            pause.resumeBtn = Kit.Button("ResumeButton", panel);
            pause.quitBtn = Kit.Button("QuitButton", panel);
            pause.gameUI = gameUI;
            return panel;
        }

        /// <summary>The star counter: a sprite that slides out (TweenPosition) and pops (TweenScale), with its Label.</summary>
        private static void Stars(GameObject uiRoot)
        {
            GameObject stars = Kit.Obj("CollectionStars", uiRoot, new Vector3(480f, 300f, 0f));
            UISprite sprite = stars.AddComponent<UISprite>();
            sprite.spriteName = "star";
            sprite.width = 120;
            TweenPosition slide = stars.AddComponent<TweenPosition>();
            slide.duration = 0.3f;
            TweenScale pop = stars.AddComponent<TweenScale>();
            pop.from = Vector3.one;
            pop.to = Vector3.one * 1.2f;
            pop.duration = 0.2f;
            Kit.Label("Label", stars);
            stars.AddComponent<CollectionStars>();
        }

        /// <summary>
        /// The guides' result panel (shown by guides 2 and 3; off here): win/game-over titles,
        /// stars, gold, coins and best star, quit (retry) and menu.
        /// </summary>
        private static void GuideResult(GameObject uiRoot)
        {
            GameObject panel = Kit.Obj("Result", uiRoot, active: false);
            HLUIResultScene_RookieGuide result = panel.AddComponent<HLUIResultScene_RookieGuide>();
            result.winLabel = Kit.Label("WinLabel", panel);
            result.gameOverLabel = Kit.Label("GameOverLabel", panel);
            result.starLabel = Kit.Label("StarLabel", panel);
            result.goldLabel = Kit.Label("GoldLabel", panel);
            result.allGold = Kit.Label("AllGold", panel);
            result.bestStar = Kit.Label("BestStar", panel);
            result.quitBtn = Kit.Button("QuitButton", panel);
            result.menuBtn = Kit.Button("MenuButton", panel);
        }

        /// <summary>The girl's game over: a picture and the button that tries the guide again.</summary>
        private static void GameOverGirl()
        {
            Bootstrap();
            Kit.MainCamera();
            GameObject uiRoot = Kit.Obj("UIRoot");
            uiRoot.AddComponent<UIRoot>();
            Kit.Obj("Camera", uiRoot).AddComponent<UICamera>();
            Kit.Sprite("GameOver", uiRoot, "gameover_girl");
            Kit.Button("Restart", uiRoot).AddComponent<HLUIReStart>();
        }
    }
}
