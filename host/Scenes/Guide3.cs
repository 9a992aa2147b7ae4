using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Rookie guide 3 and the prefabs that the guides load by path.</summary>
        public static void RegisterGuide3()
        {
            RegisterGuidePrefabs();
            EngineHost.RegisterScene("RookieGuide_3", Guide3);
        }

        /// <summary>
        /// Rookie guide 3 (GameController1 and the _3 family): as guide 2, with the small chest
        /// (SamllChest) that the girl fills before FinishBlock takes energy, the jar that shows
        /// itself to BigDaddy near the replayed path, the grass that hides the girl, and the
        /// second gun from the chest. The three cartoons come from the girl's walk-in, the shadow
        /// and the jar. Objects are made in the order their Awake needs, as in guide 2.
        /// </summary>
        private static void Guide3()
        {
            Bootstrap();
            GuideWorld world = GuideWorldBase(2);
            HLDayNightController_3 dayNight = Kit.Obj("DayNightController").AddComponent<HLDayNightController_3>();
            dayNight._DayLight = world.DayLight;
            dayNight._NightLight = world.NightLight;
            dayNight._DayLength = 20f;
            dayNight._DuskLength = 5f;
            dayNight._DawnLength = 5f;
            dayNight.spawnEnemyInterval = 5f;

            GameController1 controller = Kit.Obj("GameController").AddComponent<GameController1>();
            controller.ExitlNeedEnergy = 2;
            controller.HP = 8;
            controller.MaxHp = 8;
            controller.smoothFollow = world.Follow;
            controller.finishBlock = world.FinishBlock;
            controller.startBlock = world.StartBlock.transform;
            controller.GameStartBlock = world.GameStartBlock.transform;

            HLReplay_3 replay = Kit.Obj("Replay").AddComponent<HLReplay_3>();
            replay.LittleGirlShadowPrefab = ShadowPrefab("Guide3/LittleGirlShadow", true, typeof(HLCharShadow_3));

            GameObject markers = Kit.Obj("EnemySpawnPositions");
            foreach (Vector3 position in GuideSpawnPositions)
            {
                Kit.Obj("EnemySpawnPos", markers, position).AddComponent<EnemySpawnPos1>();
            }

            GameObject chest = GuideChest(world.Map, new Vector3(4f, 0f, 6f));
            GameObject grass = Kit.Obj("Grass", world.Map, new Vector3(-4f, 0f, 8f), "GrassBlock");
            BoxCollider grassBox = grass.AddComponent<BoxCollider>();
            grassBox.isTrigger = true;
            grassBox.center = new Vector3(0f, 0.5f, 0f);
            grassBox.size = new Vector3(2f, 1f, 2f);
            Kit.Obj("InGrassParticle", grass, active: false).AddComponent<ParticleSystem>();
            grass.AddComponent<HLBlockGrass_3>();

            // BigDaddy first, as in guide 2.
            GuideCharacter daddy = GuideBigDaddy(GuideBigDaddyPosition);
            GameObject pointLight = Kit.Obj("Pointlight", daddy.Root, new Vector3(0f, 2f, 0f));
            pointLight.AddComponent<Light>();
            BigDaddy_3 bigDaddy = daddy.Root.AddComponent<BigDaddy_3>();
            bigDaddy.AudioAttack = daddy.Audio;
            bigDaddy.MeshBodyRender = daddy.MeshBody;
            bigDaddy.smoothFollow = world.Follow;
            bigDaddy.pointLight = pointLight;
            daddy.Model.AddComponent<HLCharAnimator_3>().character = bigDaddy;
            daddy.AutoAim.AddComponent<HLAutoAim_3>();
            controller.bigDaddy = bigDaddy;

            GuideJar(world.Map, new Vector3(-5f, 0f, 4f), daddy.Root);

            GameObject gameUI = Kit.Obj("GameUI");
            gameUI.AddComponent<Canvas>();
            GameObject fireBg = UiImage("FireButtonBg", gameUI);
            GameObject fire = UiImage("FireButton", gameUI);
            Text ammo = UiText("Text", fire, "");
            HLUINormalActionButton_3 fireButton = fire.AddComponent<HLUINormalActionButton_3>();
            fireButton.bigDaddy = bigDaddy;
            fireButton.image = fire.GetComponent<Image>();
            fireButton.text = ammo;
            fireButton.imageBg = fireBg;
            UIInteractButton_3 interact = UiImage("InteractButton", gameUI).AddComponent<UIInteractButton_3>();
            UIStamina_3 stamina = UiImage("Stamina", gameUI).AddComponent<UIStamina_3>();
            stamina._AutoHideTime = 1f;
            stamina._Slider = UiImage("Slider", stamina.gameObject).GetComponent<Image>();
            stamina._SliderBg = UiImage("SliderBg", stamina.gameObject);
            UiImage("Icon", stamina._SliderBg);
            controller.uiStamina = stamina;
            controller.UILittleGirl = UiImage("UILittleGirl", gameUI);

            GuideHud hud = GuideHudBase(gameUI);
            hud.TimePanel.AddComponent<TimePanel_3>();
            hud.StatusArea.AddComponent<HLUIStatArea_3>();
            GameObject changeWeapon = Kit.Button("ChangeWeapon", hud.Game);
            changeWeapon.AddComponent<ChangeWeaponBtn_3>();
            bigDaddy.changeweapon = changeWeapon.GetComponent<ChangeWeaponBtn_3>();
            controller.changeWeapon = changeWeapon;
            controller.uiRoot = hud.Game;
            controller.StatusArea = hud.StatusArea;
            controller.TimePanel = hud.TimePanel;
            controller.restartBtn = hud.RestartButton;
            controller.gameOver = hud.GameOver;
            controller.anim = hud.GameOverAnimation;
            controller.rookieGuideDialog = hud.Dialog;
            controller.resultScene = hud.Result;

            // The girl last: her Awake hides BigDaddy and the game UI and finds SamllChest.
            GuideCharacter girlParts = GuideGirl(world.StartBlock.transform.position);
            CharLittleGirl_3 girl = girlParts.Root.AddComponent<CharLittleGirl_3>();
            girl.smoothFollow = world.Follow;
            girl.BigDaddy = daddy.Root;
            girl.pickUpEnergy = girlParts.PickUpEnergy;
            girl.audioPutIntPool = girlParts.Audio;
            girl.MeshBodyRender = girlParts.MeshBody;
            girl.Box = girlParts.Box;
            girl.interactBtn = interact;
            girl.finishTip = world.FinishTip;
            girl.gameUI = gameUI;
            girl.uiRoot = hud.Game;
            girl.pauseUI = hud.Pause;
            girl.restartBtn = hud.RestartButton;
            interact.litteGirl = girl;
            controller.littleGirl = girl;

            foreach (Vector3 position in GuideEnergyPositions)
            {
                GuideEnergySphere(world.Map, position).AddComponent<EnergySphere_3>();
            }
        }

        /// <summary>
        /// SamllChest (tag Chest): a trigger the girl brings energy into and BigDaddy opens, the
        /// chest sound, Model with the ready glow pot_jihuo, the open effect, the energy tip, and
        /// the second gun it drops.
        /// </summary>
        private static GameObject GuideChest(GameObject map, Vector3 position)
        {
            GameObject chest = Kit.Obj("SamllChest", map, position, "Chest");
            BoxCollider trigger = chest.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.center = new Vector3(0f, 0.5f, 0f);
            trigger.size = new Vector3(1.2f, 1f, 1.2f);
            chest.AddComponent<AudioSource>().playOnAwake = false;
            GameObject model = Kit.Obj("Model", chest);
            Kit.Obj("pot_jihuo", model, active: false);
            ParticleSystem open = Kit.Obj("OpenEffect", chest, active: false).AddComponent<ParticleSystem>();
            open.loop = false;
            open.duration = 1f;
            EnergyTip(chest, "[b]0/1[-]");
            HLChest_3 script = chest.AddComponent<HLChest_3>();
            script._OpenEffect = open;
            script._DropList = new List<GameObject> { PickupPrefab("Guide3/ItemShotgun", false) };
            return chest;
        }

        /// <summary>
        /// The jar: hidden (its mesh off) until BigDaddy comes near during the replay; a trigger
        /// he breaks it with, the break effect, and the heart it drops.
        /// </summary>
        private static GameObject GuideJar(GameObject map, Vector3 position, GameObject bigDaddy)
        {
            GameObject jar = Kit.Obj("Jar", map, position);
            BoxCollider trigger = jar.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.center = new Vector3(0f, 0.5f, 0f);
            trigger.size = new Vector3(1f, 1f, 1f);
            GameObject model = Kit.Obj("Model", jar);
            Animator animator = model.AddComponent<Animator>();
            animator.AddParameter("Open", AnimatorControllerParameterType.Trigger);
            animator.AddState("Idle", 1f, true);
            Kit.Obj("MeshBody", model).AddComponent<SkinnedMeshRenderer>();
            ParticleSystem effect = Kit.Obj("BreakEffect", jar, active: false).AddComponent<ParticleSystem>();
            effect.loop = false;
            effect.duration = 0.5f;
            HLItemJar_3 script = jar.AddComponent<HLItemJar_3>();
            script.bigDaddy = bigDaddy;
            script.particle = effect;
            script.dropItem = PickupPrefab("Guide3/ItemHP", true);
            return jar;
        }

        /// <summary>
        /// A pickup that BigDaddy walks over: a trigger, and a Model whose first Animator parameter
        /// is the popping flag the guides' item spheres set. The jar's heart also has AutoAdsorb,
        /// the child that flies it to the player (HLAutoAdsorb, which the jar swaps for its own).
        /// </summary>
        private static GameObject PickupPrefab(string name, bool autoAdsorb)
        {
            return Kit.Prefab(name, () =>
            {
                GameObject item = Kit.Obj(name.Substring(name.IndexOf('/') + 1));
                SphereCollider trigger = item.AddComponent<SphereCollider>();
                trigger.isTrigger = true;
                trigger.center = new Vector3(0f, 0.5f, 0f);
                trigger.radius = 0.6f;
                Animator animator = Kit.Obj("Model", item).AddComponent<Animator>();
                animator.AddParameter("IsPopping", AnimatorControllerParameterType.Bool);
                animator.AddState("Idle", 1f, true);
                animator.AddState("Pop", 0.5f, true);
                animator.AddTransition("IsPopping", "Pop");
                if (autoAdsorb)
                {
                    GameObject adsorb = Kit.Obj("AutoAdsorb", item);
                    SphereCollider range = adsorb.AddComponent<SphereCollider>();
                    range.isTrigger = true;
                    range.center = new Vector3(0f, 0.5f, 0f);
                    range.radius = 1f;
                    adsorb.AddComponent<HLAutoAdsorb>();
                }
                return item;
            });
        }
    }
}
