using UnityEngine;

namespace Host
{
    /// <summary>
    /// What a used slot item puts into the world (inspector prefabs of HLItemController and
    /// HLUsedItemController): the bomb, the glue, the bee bomb (a glue bomb that goes off at once),
    /// the mushroom that lures and then blasts, the music flower, the light stone, the stinky
    /// flower, the thunder fruit's strikes, and the shrink and freeze effects. Each has the trigger
    /// the enemies walk into (their Rigidbodies make the contact) and the children its script finds.
    /// </summary>
    public static partial class Prefabs
    {
        /// <summary>HLItemController's prefabs of the placed items.</summary>
        internal static void UsedItemPrefabs(HLItemController items)
        {
            items.UseBomb = Kit.Prefab("Used/Bomb", () => Bomb<HLBomb, HLBombAnimator>("Bomb"));
            items.UseBeeBomb = Kit.Prefab("Used/BeeBomb", () => Bomb<HLGlueBomb, HLGlueBombAnimator>("BeeBomb"));
            items.UseGlue = Kit.Prefab("Used/Glue", Glue);
            items.UseMushroom = Kit.Prefab("Used/Mushroom", Mushroom);
            items.UseMusicFlower = Kit.Prefab("Used/MusicFlower", () => Flower<HLMusicFlower>("MusicFlower"));
            items.UseStinkyFlower = Kit.Prefab("Used/StinkyFlower", () => Flower<HLStinkyFlower>("StinkyFlower"));
            items.UseLightStone = Kit.Prefab("Used/LightStone", () =>
            {
                GameObject stone = Placed("LightStone", 3f);
                stone.AddComponent<HLLightStone>();
                return stone;
            });
        }

        /// <summary>HLUsedItemController's prefabs: the thunder fruit and the two effects.</summary>
        internal static void UsedEffectPrefabs(HLUsedItemController used)
        {
            used.thunderFriut = Kit.Prefab("Used/ThunderFriut", () =>
            {
                GameObject thunder = Placed("ThunderFriut", 3f);
                thunder.AddComponent<HLItemThunderFriut>();
                return thunder;
            });
            used.sfEffect = Kit.Prefab("Used/ShrinkEffect", () => Effect("ShrinkEffect"));
            used.freezeEffect = Kit.Prefab("Used/FreezeEffect", () => Effect("FreezeEffect"));
        }

        /// <summary>A placed item: a trigger sphere of its range, a kinematic body, its sound.</summary>
        private static GameObject Placed(string name, float radius)
        {
            GameObject go = new GameObject(name);
            Sphere(go, radius, true);
            Rigidbody body = go.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            go.AddComponent<AudioSource>();
            return go;
        }

        /// <summary>
        /// A bomb: the script on the root, "Model" whose ExplodeTrigger plays Explode, whose clip
        /// sends OnExplode and then PostExplode to the animator script (which blasts the enemies in
        /// range and sets the BombParticle free), the blast particles (off).
        /// </summary>
        private static GameObject Bomb<TBomb, TAnimator>(string name) where TBomb : HLBomb where TAnimator : Component
        {
            GameObject bomb = Placed(name, 0.8f);
            GameObject model = Model(bomb);
            Animator animator = SimpleAnimator(model, "ExplodeTrigger");
            animator.AddState("Explode", 1f, false);
            animator.AddEvent("Explode", 0.3f, "OnExplode");
            animator.AddEvent("Explode", 0.9f, "PostExplode");
            animator.AddTransition("ExplodeTrigger", "Explode");
            Particle("Effect", model);
            bomb.AddComponent<TBomb>();
            model.AddComponent<TAnimator>();
            Particle("BombParticle", bomb, false);
            return bomb;
        }

        /// <summary>Glue: HLGlue's slowing trigger and the goo whose emission StopEmissionParticle ends.</summary>
        private static GameObject Glue()
        {
            GameObject glue = Placed("Glue", 1.5f);
            GameObject goo = Particle("Goo", glue);
            goo.AddComponent<StopEmissionParticle>();
            glue.AddComponent<HLGlue>();
            return glue;
        }

        /// <summary>
        /// The mushroom bomb: "Model" (HurtTrigger when an enemy bites), the lure range "Attrack"
        /// (HLAttrackRange and its trigger), the blast effect it leaves.
        /// </summary>
        private static GameObject Mushroom()
        {
            GameObject mushroom = Placed("Mushroom", 0.8f);
            GameObject model = Model(mushroom);
            Animator animator = SimpleAnimator(model, "HurtTrigger");
            animator.AddState("Hurt", 0.3f, false, "Idle");
            animator.AddTransition("HurtTrigger", "Hurt");
            GameObject lure = Kit.Obj("Attrack", mushroom);
            Sphere(lure, 4f, true);
            lure.AddComponent<HLAttrackRange>();
            HLMushroomBomb bomb = mushroom.AddComponent<HLMushroomBomb>();
            bomb.Model = model;
            bomb.ExplodeEffectPrefab = Kit.Prefab("Used/MushroomBlast", () => Effect("MushroomBlast"));
            return mushroom;
        }

        /// <summary>A flower (music or stinky): "Model" with its DeathTrigger, the trigger of its range.</summary>
        private static GameObject Flower<T>(string name) where T : Component
        {
            GameObject flower = Placed(name, 2f);
            GameObject model = Model(flower);
            Animator animator = SimpleAnimator(model, "DeathTrigger");
            animator.AddState("Death", 0.5f, false);
            animator.AddTransition("DeathTrigger", "Death");
            flower.AddComponent<T>();
            return flower;
        }
    }
}
