using UnityEngine;

namespace Host
{
    /// <summary>
    /// Chests (Prefabs/Chest/*, HLChest; the asset names SamllChest/MiddleChest/BigChest tell
    /// HLSpawnItemController their size) and jars (Prefabs/Jar/*, HLItemJar), both placed on the
    /// map by the dungeon's spawnItemList.
    /// </summary>
    public static partial class Prefabs
    {
        private static void RegisterChests()
        {
            Resource("Prefabs/Chest/SamllChest", () => Chest("SamllChest", HLChest.ChestType.small));
            Resource("Prefabs/Chest/MiddleChest", () => Chest("MiddleChest", HLChest.ChestType.middle));
            Resource("Prefabs/Chest/BigChest", () => Chest("BigChest", HLChest.ChestType.big));
            Resource("Prefabs/Jar/SmallJar", () => Jar("SmallJar", HLItemJar.JarType.small));
            Resource("Prefabs/Jar/MiddleJar", () => Jar("MiddleJar", HLItemJar.JarType.middle));
            Resource("Prefabs/Jar/BigJar", () => Jar("BigJar", HLItemJar.JarType.big));
        }

        /// <summary>
        /// A chest: a trigger BigDaddy touches (kinematic Rigidbody on the root), "Model" with the
        /// Animator (bool Opened) and the lid mesh Chest01_Ani01 whose material the day and night
        /// swap, the energy tip UIRoot/Sprite, and the opening sound.
        /// </summary>
        private static GameObject Chest(string name, HLChest.ChestType type)
        {
            GameObject chest = new GameObject(name);
            chest.tag = "Chest";
            chest.layer = ItemLayer;
            Box(chest, new Vector3(0f, 0.5f, 0f), new Vector3(1f, 1f, 1f), true);
            Rigidbody body = chest.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            GameObject model = Kit.Obj("Model", chest);
            Animator animator = model.AddComponent<Animator>();
            animator.AddParameter("Opened", AnimatorControllerParameterType.Bool);
            animator.AddState("Closed", 1f, true);
            animator.AddState("Open", 1f, true);
            animator.AddTransition("Opened", "Open");
            animator.AddTransition("Opened", "Closed", false);
            Mesh(Kit.Obj("Chest01_Ani01", model), "Chest");
            GameObject uiRoot = Kit.Obj("UIRoot", chest, new Vector3(0f, 1.5f, 0f));
            Kit.Obj("Sprite", uiRoot).AddComponent<UISprite>().spriteName = "chest_tip";
            chest.AddComponent<AudioSource>();
            chest.AddComponent<HLChest>().chestType = type;
            return chest;
        }

        /// <summary>
        /// A jar: a trigger any hero breaks (kinematic Rigidbody), "Model" with the Animator whose
        /// Open trigger breaks it, the glow normalFx, the breaking sound.
        /// </summary>
        private static GameObject Jar(string name, HLItemJar.JarType type)
        {
            GameObject jar = new GameObject(name);
            jar.layer = ItemLayer;
            Box(jar, new Vector3(0f, 0.5f, 0f), new Vector3(0.8f, 1f, 0.8f), true);
            Rigidbody body = jar.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            GameObject model = Model(jar);
            Animator animator = SimpleAnimator(model, "Open");
            animator.AddState("Broken", 1f, true);
            animator.AddTransition("Open", "Broken");
            HLItemJar item = jar.AddComponent<HLItemJar>();
            item.jarType = type;
            item.audioOpen = jar.AddComponent<AudioSource>();
            item.normalFx = Particle("NormalFx", jar, false);
            return jar;
        }
    
        /// <summary>
        /// The replenishment bag BigDaddy's equipment drops at dawn (HLDayNightController's
        /// replenishmentBag, an inspector prefab): "Model" with its Animator, a trigger, the drop
        /// list (ammo, kit, exp) and weights, the opening sound.
        /// </summary>
        internal static GameObject ReplenishmentBag()
        {
            return Kit.Prefab("ReplenishmentBag", () =>
            {
                GameObject bag = new GameObject("ReplenishmentBag");
                bag.layer = ItemLayer;
                Box(bag, new Vector3(0f, 0.5f, 0f), new Vector3(1f, 1f, 1f), true);
                Rigidbody body = bag.AddComponent<Rigidbody>();
                body.isKinematic = true;
                body.useGravity = false;
                SimpleAnimator(Model(bag), "Open");
                ReplenishmentBag script = bag.AddComponent<ReplenishmentBag>();
                script._DropList = new System.Collections.Generic.List<GameObject>
                {
                    Resources.Load<GameObject>("Prefabs/Item/ItemMiddleAmmo"),
                    Resources.Load<GameObject>("Prefabs/Item/ItemHP"),
                    Resources.Load<GameObject>("Prefabs/Item/ItemExp"),
                };
                script._DropWeigh = new System.Collections.Generic.List<int> { 5, 3, 2 };
                script.AudioOpen = bag.AddComponent<AudioSource>();
                return bag;
            });
        }
    }
}
