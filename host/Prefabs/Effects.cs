using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Effects and small props: the item name tip over pickups (Prefabs/ItemDropTips), the
    /// enemies' smiley (Prefabs/UI/EnemySmilies), the freeze ice (Prefabs/IceCube), the creature
    /// effects (Particle/*), and the pools' prefabs: the spawn smoke, the floating damage number,
    /// the footprint.
    /// </summary>
    public static partial class Prefabs
    {
        private static void RegisterEffects()
        {
            Resource("Prefabs/ItemDropTips", ItemDropTips);
            Resource("Prefabs/UI/EnemySmilies", EnemySmilies);
            Resource("Prefabs/IceCube", () => Effect("IceCube"));
            Resource("Particle/MusicEffect", () => Effect("MusicEffect"));
            Resource("Particle/ThunderEffect01", () =>
            {
                GameObject fx = new GameObject("ThunderEffect01");
                Particle("Thunder", fx);
                return fx;
            });
            Resource("Particle/ThunderEffect02", () => Effect("ThunderEffect02"));
        }

        private static GameObject Effect(string name)
        {
            GameObject fx = new GameObject(name);
            fx.AddComponent<ParticleSystem>();
            return fx;
        }

        /// <summary>
        /// The tip over a pickup: it faces the camera (LookAtTarget on the root) and holds the
        /// ItemDropTips with its ammo Slider and TipsShading/ItemName and Lv.
        /// </summary>
        private static GameObject ItemDropTips()
        {
            GameObject root = new GameObject("ItemDropTips");
            root.AddComponent<LookAtTarget>();
            GameObject tips = Kit.Obj("Tips", root);
            Kit.Sprite("Slider", tips);
            GameObject shading = Kit.Sprite("TipsShading", tips).gameObject;
            Kit.Label("ItemName", shading);
            Kit.Label("Lv", shading);
            tips.AddComponent<ItemDropTips>();
            return root;
        }

        /// <summary>The enemy's mood over its head: a Sprite facing the camera.</summary>
        private static GameObject EnemySmilies()
        {
            GameObject root = new GameObject("EnemySmilies");
            GameObject sprite = Kit.Sprite("Sprite", root).gameObject;
            sprite.AddComponent<LookAtTarget>();
            // The moods by index: 0 spotted, 1 lured (light stone, mushroom), 2 scared (stinky flower).
            root.AddComponent<HLEnemySmilies>().icons = new List<string> { "smilies_alert", "smilies_love", "smilies_scared" };
            return root;
        }

        /// <summary>A damage number (FloatingInfoPool "FloatingInfo"): the label flies along one of two curves.</summary>
        internal static Transform FloatingInfoPrefab()
        {
            return Kit.Prefab("Pools/FloatingInfo", () =>
            {
                GameObject info = new GameObject("FloatingInfo");
                GameObject anchor = Kit.Obj("uiAnchor", info);
                Kit.Sprite("Bg", anchor);
                Kit.Label("Label", anchor);
                BezierCurve left = Curve(info, "leftCurve");
                left.AddPointAt(new Vector3(0f, 1f, 0f));
                left.AddPointAt(new Vector3(-0.5f, 2f, 0f));
                left.AddPointAt(new Vector3(-1f, 1.5f, 0f));
                BezierCurve right = Curve(info, "rightCurve");
                right.AddPointAt(new Vector3(0f, 1f, 0f));
                right.AddPointAt(new Vector3(0.5f, 2f, 0f));
                right.AddPointAt(new Vector3(1f, 1.5f, 0f));
                info.AddComponent<FloatingInfo>();
                return info;
            }).transform;
        }

        /// <summary>A footprint (FootPrintPool "FootPrint"): HLFootPrint swaps its two materials.</summary>
        internal static Transform FootPrintPrefab()
        {
            return Kit.Prefab("Pools/FootPrint", () =>
            {
                GameObject print = new GameObject("FootPrint");
                Mesh(print, "FootPrint");
                HLFootPrint foot = print.AddComponent<HLFootPrint>();
                foot.NormalMat = Mat("FootPrint");
                foot.ShineMat = Mat("FootPrintShine");
                foot.disappearTime = 10f;
                return print;
            }).transform;
        }

        /// <summary>
        /// The smoke an enemy rises from, as the ParticlePool's prefab (Particle/guaiwuchusheng,
        /// registered with rookie guide 2, host/Scenes/Guide2.cs).
        /// </summary>
        internal static Transform SpawnSmokePrefab()
        {
            return Resources.Load<GameObject>("Particle/guaiwuchusheng").transform;
        }
    }
}
