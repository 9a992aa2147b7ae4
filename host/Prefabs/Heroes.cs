using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The two heroes of the main level (scene objects of prototype0) and the girl's replay
    /// shadow (HLReplay's LittleGirlShadowPrefab): the children, tags and layers the hero scripts
    /// find, a Rigidbody and a BoxCollider on the root, and the Animator controllers on "Model"
    /// with the states, parameters, StateMachineBehaviours and animation events the code expects.
    /// </summary>
    public static partial class Prefabs
    {
        private static void RegisterHeroes()
        {
        }

        /// <summary>
        /// The girl: Model (her controller, HLCharAnimator, MeshBody, the windmill in her hand
        /// tagged windWillPivot, the carried energy under the EnergyPivot, the flying windmill, the
        /// pickup flash and the revival effect), FaceTo in front, the star hint, the item-use flash
        /// shifang_dj, her sounds.
        /// </summary>
        internal static GameObject LittleGirl(Material entity1, Material entity2)
        {
            GameObject girl = Kit.Obj("LittleGirl", null, "Player");
            girl.layer = PlayerLayer;
            GameObject model = GirlModel(girl, true);
            HLCharLittleGirl charGirl = girl.AddComponent<HLCharLittleGirl>();
            model.GetComponent<HLCharAnimator>().character = charGirl;
            GirlBody(girl, charGirl);
            charGirl.AudioHurt = girl.AddComponent<AudioSource>();
            charGirl.AudioUseItem = girl.AddComponent<AudioSource>();
            charGirl.AudioDead = girl.AddComponent<AudioSource>();
            charGirl.AudioAttack = girl.AddComponent<AudioSource>();
            charGirl.AudioGainEnergy = girl.AddComponent<AudioSource>();
            charGirl.EntityMat1 = entity1;
            charGirl.EntityMat2 = entity2;
            charGirl.UnrealMat = Mat("Girl_Unreal");
            return girl;
        }

        /// <summary>The girl's shared set-up: collider, body, inspector values of HLCharLittleGirl.</summary>
        private static void GirlBody(GameObject girl, HLCharLittleGirl charGirl)
        {
            Box(girl, new Vector3(0f, 0.5f, 0f), new Vector3(0.6f, 1f, 0.6f), false);
            girl.AddComponent<Rigidbody>();
            Kit.Obj("FaceTo", girl, new Vector3(0f, 0.5f, 0.8f));
            Kit.Obj("StarHint01", girl, new Vector3(0f, 2f, 0f)).SetActive(false);
            Particle("shifang_dj", girl, false);
            charGirl.InvunerableTime = 1.5f;
            charGirl.HurtInterval = 1f;
            charGirl.HurtAmount = 0;
            charGirl._SpawnItemPerEnergyCnt = 3;
            charGirl.starImageShowTime = 3f;
            charGirl.RevealDistance = 3f;
        }

        /// <summary>The girl's Model (also the shadow's, whose windmill is not tagged).</summary>
        private static GameObject GirlModel(GameObject girl, bool tagged)
        {
            GameObject model = Kit.Obj("Model", girl);
            GirlController(model.AddComponent<Animator>());
            model.AddComponent<HLCharAnimator>();
            GameObject body = Kit.Obj("MeshBody", model);
            body.AddComponent<SkinnedMeshRenderer>().sharedMaterials = new Material[] { Mat("Girl_Day1"), Mat("Girl_Day2") };
            GameObject windmill = Kit.Obj("Windmill", model, new Vector3(0.3f, 0.8f, 0f), tagged ? "windWillPivot" : null);
            WindmillController(windmill.AddComponent<Animator>());
            GameObject energyPivot = Kit.Obj("EnergyPivot", model, new Vector3(0f, 1.2f, 0.3f), tagged ? "EnergyPivot" : null);
            Model(energyPivot, "Energy");
            Model(energyPivot, "Energy1").transform.localPosition = new Vector3(0f, 0.4f, 0f);
            GameObject flying = Kit.Obj("Windmill_Fly", model, new Vector3(0f, 1.6f, 0f));
            WindmillController(flying.AddComponent<Animator>());
            flying.SetActive(false);
            Particle("FX_Light_FindItem01", model, false);
            Particle("RecoveryFx", model, false);
            return model;
        }

        /// <summary>The windmill's controller: it spins while Flying, faster while Dashing.</summary>
        private static void WindmillController(Animator animator)
        {
            animator.AddParameter("Flying", AnimatorControllerParameterType.Bool);
            animator.AddParameter("Dashing", AnimatorControllerParameterType.Bool);
            animator.AddState("Idle", 1f, true, null, When("Flying", true, "Fly"));
            animator.AddState("Fly", 0.5f, true, null, When("Flying", false, "Idle"), When("Dashing", true, "Dash"));
            animator.AddState("Dash", 0.25f, true, null, When("Dashing", false, "Fly"), When("Flying", false, "Idle"));
        }

        /// <summary>
        /// The girl's controller. From Idle: StartFly flies (gravity off, layer 18, the flying
        /// windmill), Disvisible hides her for the switch (she stays hidden in KeepDisvisible until
        /// Disvisible goes off, then IsVisible gives control back), IsOutLevel is the win pose.
        /// From any state: IsDead, and the PickUp, PutDown, InteractTrigger, UseItemTrigger
        /// gestures (uninterruptable; UseItem calls HLCharAnimator.PlayMidAction half way).
        /// Hurt is played by name.
        /// </summary>
        private static void GirlController(Animator animator)
        {
            foreach (string b in new[] { "Moving", "StartFly", "Flying", "Dashing", "IsOutLevel", "AlreadyOutLevel", "IsStartPrey", "IsPrey",
                "InBox", "AlreadyInBox", "Disvisible", "KeepDisvisible", "IsDead", "UninterruptableAnimationPlaying" })
            {
                animator.AddParameter(b, AnimatorControllerParameterType.Bool);
            }
            foreach (string t in new[] { "PickUp", "PutDown", "HurtTrigger", "InteractTrigger", "UseItemTrigger" })
            {
                animator.AddParameter(t, AnimatorControllerParameterType.Trigger);
            }
            animator.AddParameter("Blend", AnimatorControllerParameterType.Float);

            animator.AddState("Idle", 1f, true, null, Behaviour<HLCharacterIdleEvent>(),
                When("IsOutLevel", true, "Win"), When("Disvisible", true, "Disvisible"), When("StartFly", true, "Flying"));
            animator.AddState("Flying", 1f, true, null, Behaviour<HLCharacterFlyStartEvent>(), Behaviour<HLCharacterFlyingEvent>(),
                When("IsOutLevel", true, "Win"), When("Disvisible", true, "Disvisible"), When("StartFly", false, "FlyEnd"));
            animator.AddState("FlyEnd", 0.2f, false, "Idle", Behaviour<HLCharacterFlyEndEvent>());
            animator.AddState("PickUp", 0.4f, false, "Idle", Behaviour<HLUninterratableAnimEvent>());
            animator.AddState("PutDown", 0.4f, false, "Idle", Behaviour<HLUninterratableAnimEvent>());
            animator.AddState("Interact", 0.5f, false, "Idle", Behaviour<HLUninterratableAnimEvent>());
            animator.AddState("UseItem", 0.6f, false, "Idle", Behaviour<HLUninterratableAnimEvent>());
            animator.AddEvent("UseItem", 0.5f, "PlayMidAction");
            animator.AddState("Hurt", 0.3f, false, "Idle");
            animator.AddState("Win", 1f, true, null, Behaviour<HLAnimGrilWin>());
            animator.AddState("Death", 1.5f, false, null, Behaviour<HLPlayerDeathAnimEvent>(), When("IsDead", false, "Idle"));
            animator.AddState("Disvisible", 0.5f, false, "KeepDisvisible", Behaviour<HLDisvisibleEvent>());
            animator.AddState("KeepDisvisible", 1f, true, null, Behaviour<HLKeepDisvisibleEvent>(), When("Disvisible", false, "IsVisible"));
            animator.AddState("IsVisible", 0.5f, false, "Idle", Behaviour<HLIsVisibleEvent>());

            animator.AddTransition("IsDead", "Death");
            animator.AddTransition("PickUp", "PickUp");
            animator.AddTransition("PutDown", "PutDown");
            animator.AddTransition("InteractTrigger", "Interact");
            animator.AddTransition("UseItemTrigger", "UseItem");
        }

        /// <summary>
        /// HLReplay's shadow of the girl (an inspector prefab): the girl's body with an untagged
        /// windmill and energy pivot, HLCharShadow, the spot light that shows jars, off at first.
        /// </summary>
        internal static GameObject LittleGirlShadowPrefab()
        {
            return Kit.Prefab("LittleGirlShadow", () =>
            {
                GameObject shadow = new GameObject("LittleGirlShadow");
                shadow.tag = "LittleGirlShadow";
                shadow.layer = PlayerLayer;
                GameObject model = GirlModel(shadow, false);
                GameObject spot = Kit.Obj("SpotLight", shadow, new Vector3(0f, 4f, 0f));
                Light light = spot.AddComponent<Light>();
                light.spotAngle = 75f;
                light.intensity = 2f;
                spot.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
                spot.SetActive(false);
                HLCharShadow charShadow = shadow.AddComponent<HLCharShadow>();
                model.GetComponent<HLCharAnimator>().character = charShadow;
                // The energy it carries in the replay (the inspector's pickUpEnergy), shown by the replay only.
                charShadow.pickUpEnergy = model.transform.Find("EnergyPivot/Energy").gameObject;
                charShadow.pickUpEnergy.SetActive(false);
                model.transform.Find("EnergyPivot/Energy1").gameObject.SetActive(false);
                GirlBody(shadow, charShadow);
                charShadow.GetComponent<Rigidbody>().isKinematic = true;
                charShadow.AudioHurt = shadow.AddComponent<AudioSource>();
                charShadow.AudioUseItem = shadow.AddComponent<AudioSource>();
                charShadow.AudioDead = shadow.AddComponent<AudioSource>();
                charShadow.AudioGainEnergy = shadow.AddComponent<AudioSource>();
                return shadow;
            });
        }

        /// <summary>
        /// BigDaddy: Model (his controller, HLCharAnimator, MeshBody, the hand's weaponPivot that
        /// the guns hang on, the revival effect), FaceTo, the night Pointlight, the safe "Box" he
        /// hides in (its own controller), HLAutoAim (a trigger sphere of the lock range), the
        /// curve a thrown gun flies along, his sounds. Tagged Player as the girl is: the pickups
        /// (HLItemSphere, HLItemGold) and the enemies (HLEnemy, HLEnemyBullet) look for that tag.
        /// </summary>
        internal static GameObject BigDaddy()
        {
            // Tagged Player like the girl: the enemies' contact and spit and the pickups look for
            // the hero by that tag (HLEnemy, HLEnemyBullet, HLItemSphere), whichever is out.
            GameObject daddy = Kit.Obj("BigDaddy", null, "Player");
            daddy.layer = PlayerLayer;
            GameObject model = Kit.Obj("Model", daddy);
            DaddyController(model.AddComponent<Animator>());
            HLCharAnimator charAnimator = model.AddComponent<HLCharAnimator>();
            MeshBody(model, "Body");
            Kit.Obj("WeaponPivot", model, new Vector3(0.3f, 1f, 0.3f), "weaponPivot");
            Particle("RecoveryFx", model, false);
            Kit.Obj("FaceTo", daddy, new Vector3(0f, 0.5f, 0.8f));
            Particle("shifang_dj", daddy, false);
            Light point = Kit.Obj("Pointlight", daddy, new Vector3(0f, 3f, 0f)).AddComponent<Light>();
            point.intensity = 1f;
            // HLAutoAim locks only enemies inside this light's cone on the ground
            // (HLCharBigDaddy.CheckInLightRange: height * tan(spotAngle / 2)): 140° from 3 up
            // lights a radius of 8, the guns' lock range.
            point.spotAngle = 140f;

            GameObject box = Kit.Obj("Box", daddy);
            BoxController(box.AddComponent<Animator>());
            Model(box, "Safe");
            box.SetActive(false);

            GameObject aim = Kit.Obj("HLAutoAim", daddy);
            Sphere(aim, 8f, true);
            // HLAutoAim requires an HLCreature on its own object: the bare bones it reads.
            MeshBody(Kit.Obj("Model", aim), "None");
            Kit.Obj("FaceTo", aim, new Vector3(0f, 0f, 1f));
            aim.AddComponent<HLAutoAim>();

            BezierCurve curve = Curve(daddy, "ThrowCurve");
            curve.AddPointAt(new Vector3(0.3f, 1f, 0.3f));
            curve.AddPointAt(new Vector3(1f, 2.5f, -0.5f));
            curve.AddPointAt(new Vector3(2f, 0f, -1.5f));

            Box(daddy, new Vector3(0f, 0.75f, 0f), new Vector3(0.8f, 1.5f, 0.8f), false);
            daddy.AddComponent<Rigidbody>();
            HLCharBigDaddy charDaddy = daddy.AddComponent<HLCharBigDaddy>();
            charAnimator.character = charDaddy;
            charDaddy.AudioHurt = daddy.AddComponent<AudioSource>();
            charDaddy.AudioAttackNotBullet = daddy.AddComponent<AudioSource>();
            charDaddy.AudioDead = daddy.AddComponent<AudioSource>();
            charDaddy.AudioGainEnergy = daddy.AddComponent<AudioSource>();
            charDaddy.InvunerableTime = 1.5f;
            charDaddy.HurtInterval = 1f;
            charDaddy.HurtAmount = 0;
            charDaddy.MaxCamCenterDistance = 5f;
            return daddy;
        }

        /// <summary>
        /// BigDaddy's controller: AttackTrigger plays Attack, whose event fires the gun
        /// (HLCharAnimator.DoAttack); InBox from Idle takes him into the safe (HLBoxAnimEvent sets
        /// InBox status) until InBox goes off (HLOutBoxAnimEvent gives control back); IsOutLevel
        /// is his win pose; IsDead and Hurt as the girl's.
        /// </summary>
        private static void DaddyController(Animator animator)
        {
            foreach (string b in new[] { "Moving", "IsOutLevel", "AlreadyOutLevel", "InBox", "AlreadyInBox", "Disvisible", "KeepDisvisible",
                "IsDead", "UninterruptableAnimationPlaying", "Flying", "Dashing" })
            {
                animator.AddParameter(b, AnimatorControllerParameterType.Bool);
            }
            foreach (string t in new[] { "AttackTrigger", "HurtTrigger", "InteractTrigger", "UseItemTrigger" })
            {
                animator.AddParameter(t, AnimatorControllerParameterType.Trigger);
            }
            animator.AddParameter("GunIndex", AnimatorControllerParameterType.Float);
            animator.AddParameter("Blend", AnimatorControllerParameterType.Float);

            animator.AddState("Idle", 1f, true, null, Behaviour<HLCharacterIdleEvent>(),
                When("IsOutLevel", true, "Win"), When("InBox", true, "InBox"));
            animator.AddState("Attack", 0.25f, false, "Idle");
            animator.AddEvent("Attack", 0.2f, "DoAttack");
            animator.AddState("Interact", 0.5f, false, "Idle", Behaviour<HLUninterratableAnimEvent>());
            animator.AddState("UseItem", 0.6f, false, "Idle", Behaviour<HLUninterratableAnimEvent>());
            animator.AddEvent("UseItem", 0.5f, "PlayMidAction");
            animator.AddState("Hurt", 0.3f, false, "Idle");
            animator.AddState("InBox", 1f, true, null, Behaviour<HLBoxAnimEvent>(), When("InBox", false, "OutBox"));
            animator.AddState("OutBox", 0.5f, false, "Idle", Behaviour<HLOutBoxAnimEvent>());
            animator.AddState("Win", 1f, true, null, Behaviour<HLAnimGrilWin>());
            animator.AddState("Death", 1.5f, false, null, Behaviour<HLPlayerDeathAnimEvent>(), When("IsDead", false, "Idle"));

            animator.AddTransition("IsDead", "Death");
            animator.AddTransition("AttackTrigger", "Attack");
            animator.AddTransition("InteractTrigger", "Interact");
            animator.AddTransition("UseItemTrigger", "UseItem");
        }

        /// <summary>The safe's controller: idle, closing round him on InBox, opening when it goes off.</summary>
        private static void BoxController(Animator animator)
        {
            animator.AddParameter("InBox", AnimatorControllerParameterType.Bool);
            animator.AddParameter("AlreadyInBox", AnimatorControllerParameterType.Bool);
            animator.AddState("Box_Man_IdelBox", 1f, true, null, When("InBox", true, "BoxClose"));
            animator.AddState("BoxClose", 1f, true, null, Behaviour<HLEnterBoxEvent>(), When("InBox", false, "BoxOpen"));
            animator.AddState("BoxOpen", 0.5f, false, "Box_Man_IdelBox", Behaviour<HLOutBoxEvent>());
        }
    }
}
