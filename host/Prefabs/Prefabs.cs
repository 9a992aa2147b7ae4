using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The Resources prefabs of the main level (prototype0) and of the tables, one file a family
    /// (Blocks, Items, Chests, Weapons, Heroes, Enemies, Effects, UI), each built with the
    /// names, tags, layers, components and inspector fields that the code looks up on it.
    /// </summary>
    public static partial class Prefabs
    {
        // The project's named layers (Tags and Layers settings).
        public const int WaterLayer = 4;
        public const int WallLayer = 8;
        public const int FloorWallLayer = 9;
        public const int SpecialWallLayer = 10;
        public const int BlockLayer = 11;
        public const int EnemyLayer = 12;
        public const int ItemLayer = 13;
        public const int PlayerLayer = 16;
        public const int FlyingLayer = 18;

        private static bool registered;

        /// <summary>Registers every builder of the level's prefabs, and the layer settings.</summary>
        public static void Register()
        {
            if (registered)
            {
                return;
            }
            registered = true;
            EngineHost.SetLayerName(WallLayer, "Wall");
            EngineHost.SetLayerName(FloorWallLayer, "FloorWall");
            EngineHost.SetLayerName(SpecialWallLayer, "SpecialWall");
            EngineHost.SetLayerName(BlockLayer, "Block");
            EngineHost.SetLayerName(EnemyLayer, "Enemy");
            EngineHost.SetLayerName(ItemLayer, "Item");
            EngineHost.SetLayerName(PlayerLayer, "Player");
            EngineHost.SetLayerName(FlyingLayer, "PlayerFlying");
            // The layer collision matrix: the flying girl (HLCharacterFlyingEvent moves her to
            // layer 18) passes over hills and obstacles, not over the map's border.
            Physics.IgnoreLayerCollision(FlyingLayer, WallLayer);
            Physics.IgnoreLayerCollision(FlyingLayer, SpecialWallLayer);
            RegisterBlocks();
            RegisterItems();
            RegisterChests();
            RegisterTraps();
            RegisterWeapons();
            RegisterHeroes();
            RegisterEnemies();
            RegisterEffects();
            RegisterUI();
        }

        /// <summary>A Resources prefab at path, built by build; its asset name is the path's last part.</summary>
        private static void Resource(string path, Func<GameObject> build)
        {
            EngineHost.RegisterResource(path, () => build());
        }

        /// <summary>The name a Resources path gives its asset.</summary>
        private static string NameOf(string path)
        {
            return path.Substring(path.LastIndexOf('/') + 1);
        }

        private static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.center = center;
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        private static SphereCollider Sphere(GameObject go, float radius, bool trigger)
        {
            SphereCollider sphere = go.AddComponent<SphereCollider>();
            sphere.radius = radius;
            sphere.isTrigger = trigger;
            return sphere;
        }

        /// <summary>A "Model" child with a mesh renderer (the art).</summary>
        private static GameObject Model(GameObject parent, string name = "Model")
        {
            GameObject model = Kit.Obj(name, parent);
            Mesh(model, name);
            return model;
        }

        /// <summary>A mesh renderer with its material (named after the object).</summary>
        private static MeshRenderer Mesh(GameObject go, string material)
        {
            MeshRenderer renderer = go.AddComponent<MeshRenderer>();
            renderer.sharedMaterial = Mat(material);
            return renderer;
        }

        /// <summary>A "MeshBody" child: the skinned mesh of a creature, with its material.</summary>
        private static GameObject MeshBody(GameObject model, string material)
        {
            GameObject body = Kit.Obj("MeshBody", model);
            body.AddComponent<SkinnedMeshRenderer>().sharedMaterial = Mat(material);
            return body;
        }

        /// <summary>A child holding a particle system (an effect), active or not.</summary>
        private static GameObject Particle(string name, GameObject parent, bool active = true)
        {
            GameObject go = Kit.Obj(name, parent);
            go.AddComponent<ParticleSystem>();
            if (!active)
            {
                go.SetActive(false);
            }
            return go;
        }

        private static Material Mat(string name)
        {
            Material m = new Material(Shader.Find("Standard"));
            m.name = name;
            return m;
        }

        /// <summary>An Animator with bool/trigger parameters and one looping Idle state.</summary>
        private static Animator SimpleAnimator(GameObject go, params string[] triggers)
        {
            Animator animator = go.AddComponent<Animator>();
            animator.AddState("Idle", 1f, true);
            foreach (string t in triggers)
            {
                animator.AddParameter(t, AnimatorControllerParameterType.Trigger);
            }
            return animator;
        }

        private static T Behaviour<T>() where T : StateMachineBehaviour
        {
            return ScriptableObject.CreateInstance<T>();
        }

        private static When When(string parameter, bool value, string target)
        {
            return Host.When.Make(parameter, value, target);
        }
    }

    /// <summary>
    /// A transition of the AnimatorController out of the state this sits on: while the bool (or
    /// trigger) parameter has the value, the Animator goes to the target state. (The stand-in's
    /// AddTransition is a transition from any state; the game's controllers also have transitions
    /// from one state only, which this gives.)
    /// </summary>
    public class When : StateMachineBehaviour
    {
        public string Parameter;
        public bool Value;
        public string Target;

        public static When Make(string parameter, bool value, string target)
        {
            When when = ScriptableObject.CreateInstance<When>();
            when.Parameter = parameter;
            when.Value = value;
            when.Target = target;
            return when;
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (animator.GetBool(Parameter) == Value)
            {
                animator.Play(Target);
            }
        }
    }
}
