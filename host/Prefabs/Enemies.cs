using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The enemies of the EnemyPool (one prefab a MonsterTexture res): HLEnemy (or its subclass),
    /// HLBehaviourAIEnemy and the role script, a Rigidbody and a BoxCollider, the "Hint" marks,
    /// BulletSpawn/BulletDirection, and a Model whose controller has the states and behaviours
    /// the enemy code drives. Also the HLPrefabController enemies (Prefabs/Enemy*).
    /// </summary>
    public static partial class Prefabs
    {
        /// <summary>The EnemyPool's prefab names (MonsterTexture.res), by MonsterTexture id.</summary>
        internal static readonly string[] EnemyNames =
        {
            "EnemyChaser", "EnemySnail", "EnemyFrog", "EnemyPig", "EnemyWolf",
            "EnemyRangeAttack", "EnemyAutoDestruct", "EnemyCase", "EnemySentinel", "EnemyMarmot",
        };

        private static void RegisterEnemies()
        {
            // HLPrefabController's enemy types (Prefabs/<_PrefabFileNames>): spawned by
            // HLBlockSpawnPoint, HLChestTrap and the summoning AI.
            Resource("Prefabs/EnemyChaser", () => Enemy("EnemyChaser"));
            Resource("Prefabs/EnemySentinel", () => Enemy("EnemySentinel"));
            Resource("Prefabs/EnemyFrog", () => Enemy("EnemyFrog"));
            Resource("Prefabs/EnemyChaseFrog", () => Enemy("EnemyFrog", "EnemyChaseFrog"));
            Resource("Prefabs/EnemyChaseSnail", () => Enemy("EnemySnail", "EnemyChaseSnail"));
            Resource("Prefabs/EnemyChaseWolf", () => Enemy("EnemyWolf", "EnemyChaseWolf"));
        }

        /// <summary>An EnemyPool prefab (an asset the pool instantiates).</summary>
        internal static Transform PoolEnemy(string res)
        {
            return Kit.Prefab("EnemyPool/" + res, () => Enemy(res)).transform;
        }

        /// <summary>The enemy of kind res (MonsterTexture.res), named name.</summary>
        private static GameObject Enemy(string res, string name = null)
        {
            GameObject enemy = new GameObject(name ?? res);
            enemy.tag = "Enemy";
            enemy.layer = EnemyLayer;
            // A trigger (HLEnemy's contact damage and the pig's wall stop come by OnTrigger*), on
            // a body that its agent walks on the ground: no gravity; drag ends the knock-backs.
            // Narrow enough that, turned, it does not reach into the next cell's wall.
            Box(enemy, new Vector3(0f, 0.5f, 0f), new Vector3(0.6f, 1f, 0.6f), true);
            Rigidbody body = enemy.AddComponent<Rigidbody>();
            body.useGravity = false;
            body.drag = 5f;
            GameObject model = Kit.Obj("Model", enemy);
            MeshBody(model, "Body");
            Kit.Obj("FaceTo", enemy, new Vector3(0f, 0.5f, 0.8f));
            GameObject spawn = Kit.Obj("BulletSpawn", enemy, new Vector3(0f, 0.5f, 0.5f));
            // The spit is aimed at BulletDirection and flies along its left (HLEnemy.DoAttack:
            // LookAt, then -right), so the marker sits to the right: the spit goes straight ahead.
            Kit.Obj("BulletDirection", spawn, new Vector3(1f, 0f, 0f));
            GameObject hint = Kit.Obj("Hint", enemy, new Vector3(0f, 2f, 0f));
            Kit.Sprite("ExclamatoryMark", hint).gameObject.SetActive(false);
            Kit.Sprite("QuestionMark", hint).gameObject.SetActive(false);
            Particle("FireEffect", enemy, false);

            Type enemyClass = typeof(HLEnemy);
            Type role = typeof(HLRoleAIChaser);
            HLCreature.EnemyType kind = HLCreature.EnemyType.NormalRun;
            switch (res)
            {
                case "EnemySnail":
                    enemyClass = typeof(HLEnemySnail);
                    role = typeof(HLRoleAISnail);
                    break;
                case "EnemyFrog":
                    role = typeof(HLRoleAIFrog);
                    kind = HLCreature.EnemyType.Jump;
                    break;
                case "EnemyPig":
                    enemyClass = typeof(HLEnemyPig);
                    role = typeof(HLRoleAIPig);
                    break;
                case "EnemyWolf":
                    enemyClass = typeof(HLEnemyWolf);
                    role = typeof(HLRoleAIWolf);
                    Particle("WolfRedEye", enemy, false);
                    break;
                case "EnemyRangeAttack":
                    role = typeof(HLRoleAIRangeAttack);
                    kind = HLCreature.EnemyType.RangedAttack;
                    break;
                case "EnemyAutoDestruct":
                    role = typeof(HLRoleAIAutoDestruct);
                    kind = HLCreature.EnemyType.AutoDestruct;
                    break;
                case "EnemyCase":
                    role = typeof(HLRoleAICase);
                    kind = HLCreature.EnemyType.CaseEnemy;
                    break;
                case "EnemySentinel":
                    role = typeof(HLRoleAISentinel);
                    break;
                case "EnemyMarmot":
                    // It burrows to move (Move/Chase) and comes up to bite (Attack) or spit
                    // (RangeAttack): the spitter's decisions.
                    enemyClass = typeof(HLEnemyMarmot);
                    role = typeof(HLRoleAIRangeAttack);
                    break;
            }
            EnemyController(model.AddComponent<Animator>(), res);
            HLCharAnimator charAnimator = model.AddComponent<HLCharAnimator>();
            charAnimator.bombParticle = Kit.Prefab("Effects/EnemyExplosion", () =>
            {
                GameObject fx = new GameObject("EnemyExplosion");
                fx.AddComponent<ParticleSystem>();
                return fx;
            });

            HLEnemy script = (HLEnemy)enemy.AddComponent(enemyClass);
            charAnimator.character = script;
            script.enemyType = kind;
            script.daySpeed = 1.5f;
            script.nightSpeed = 2.5f;
            script.IdleAfterAttack = 1f;
            script.ChargeSpeed = 6f;
            script.Damage = 1;
            script.enemyRepulse = 100f;
            script.playerRepulse = 100f;
            script.bulletSpeed = 300f;
            script.firingRange = 6f;
            script.AudioAttack = enemy.AddComponent<AudioSource>();
            script.AudioDead = enemy.AddComponent<AudioSource>();
            script.AudioFindPlayer = enemy.AddComponent<AudioSource>();
            script.normalShader = Shader.Find("Standard");
            script.translucentShader = Shader.Find("Transparent/Diffuse");
            if (res == "EnemyRangeAttack" || res == "EnemyMarmot")
            {
                script.bulletPrefab = EnemyBulletPrefab();
            }
            HLEnemySnail snail = script as HLEnemySnail;
            if (snail != null)
            {
                snail.inShellTime = 3f;
                snail.inShellCD = 5f;
            }
            HLEnemyPig pig = script as HLEnemyPig;
            if (pig != null)
            {
                pig.walkSpeed = 1.5f;
                pig.rushSpeed = 8f;
            }
            HLEnemyWolf wolf = script as HLEnemyWolf;
            if (wolf != null)
            {
                wolf.alphaShader = Shader.Find("Transparent/Diffuse");
            }
            HLEnemyMarmot marmot = script as HLEnemyMarmot;
            if (marmot != null)
            {
                marmot.verticalRepulse = 150f;
            }
            HLBehaviourAIEnemy ai = enemy.AddComponent<HLBehaviourAIEnemy>();
            ai.jumpSpeed = 4f;
            ai.AttackDistance = 1f;
            ai.AttackCD = 1.5f;
            ai.MinPratrolCD = 2f;
            ai.MaxPratrolCD = 4f;
            ai.MinPratrolDisdance = 2;
            ai.MaxPratrolDisdance = 4;
            ai.RunAwayDistance = 5f;
            ai.SummonList = new List<HLPrefabController.HLPrefabType>();
            ai.SummonListWeigh = new List<int>();
            if (role != null)
            {
                enemy.AddComponent(role);
            }
            HLRoleAIFrog frog = enemy.GetComponent<HLRoleAIFrog>();
            if (frog != null)
            {
                frog.dayJumpCD = 3f;
                frog.nightJumpCD = 1.5f;
            }
            HLRoleAISentinel sentinel = enemy.GetComponent<HLRoleAISentinel>();
            if (sentinel != null)
            {
                sentinel.AlertRadius = 4f;
                sentinel.ChaseTime = 3f;
            }
            enemy.AddComponent<NavMeshAgent>();
            hint.AddComponent<HLEnemyHint>();
            return enemy;
        }

        /// <summary>
        /// An enemy's controller: Idle (HLEnemyIdleEvent), Attack on AttackTrigger, Hurt on
        /// HurtTrigger or by name, Stun on StunTrigger until IsStunned goes off, Death on IsDead
        /// (HLEnemyDeathAnimEvent sends it back to its pool), and the kinds' own: the snail's
        /// shell, the frog's jump, the pig's charge and rush, the marmot's burrow, the bomber's
        /// count-down and blast (its event AutoDestruct), the summon.
        /// </summary>
        private static void EnemyController(Animator animator, string res)
        {
            foreach (string b in new[] { "Moving", "IsDead", "IsStunned", "BeganExplode", "IsExplode", "Burrow", "UnderGround",
                "InShell", "AlreadyInShell", "Charge", "Rush", "Walk", "UninterruptableAnimationPlaying" })
            {
                animator.AddParameter(b, AnimatorControllerParameterType.Bool);
            }
            foreach (string t in new[] { "AttackTrigger", "HurtTrigger", "StunTrigger", "SummonTrigger" })
            {
                animator.AddParameter(t, AnimatorControllerParameterType.Trigger);
            }
            animator.AddState("Idle", 1f, true, null, Behaviour<HLEnemyIdleEvent>(),
                When("InShell", true, "InShell"), When("Burrow", true, "Burrow"), When("BeganExplode", true, "BeganExplode"),
                When("Charge", true, "Charge"), When("Rush", true, "Rush"));
            animator.AddState("Attack", 0.5f, false, "Idle", Behaviour<HLEnemyAttackEvent>());
            animator.AddState("Hurt", 0.3f, false, "Idle");
            animator.AddState("Stun", 1f, true, null, When("IsStunned", false, "Idle"));
            animator.AddState("Death", 1f, false, null, Behaviour<HLEnemyDeathAnimEvent>());
            animator.AddState("Summon", 1f, false, "Idle", Behaviour<HLEnemySummonEvent>());
            animator.AddState("InShell", 1f, true, null, Behaviour<HLEnemyInShellEvent>(), When("InShell", false, "OutShell"));
            animator.AddState("OutShell", 0.5f, false, "Idle", Behaviour<HLEnemyOutShellEvent>());
            animator.AddState("Burrow", 0.5f, false, "InGround", Behaviour<HLEnemyBurrowEvent>());
            animator.AddState("InGround", 1f, true, null, Behaviour<HLEnemyInGroundEvent>(), When("Burrow", false, "OutGround"));
            animator.AddState("OutGround", 0.5f, false, "Idle", Behaviour<HLEnemyOutGroundEvent>());
            animator.AddState("Charge", 1f, true, null, When("Charge", false, "Idle"), When("Rush", true, "Rush"));
            animator.AddState("Rush", 1f, true, null, When("Rush", false, "Idle"));
            animator.AddState("BeganExplode", 1f, false, "Explode", Behaviour<HLEnemyBeganExplode>());
            // The blast (its event AutoDestruct) is the bomber's end: it goes back to its pool.
            animator.AddState("Explode", 0.5f, false, null, Behaviour<HLEnemyDeathAnimEvent>());
            animator.AddEvent("Explode", 0.5f, "AutoDestruct");
            if (res == "EnemyRangeAttack" || res == "EnemyMarmot")
            {
                // The spit leaves the mouth half-way through the attack (HLCharAnimator.DoAttack).
                animator.AddEvent("Attack", 0.5f, "DoAttack");
            }
            if (res == "EnemyWolf")
            {
                // The leap: turn to the aim, fly along it, land (HLEnemyJumpEvent).
                HLEnemyJumpEvent leap = Behaviour<HLEnemyJumpEvent>();
                leap.prog1 = 0.2f;
                leap.prog2 = 0.8f;
                animator.AddState("Rush", 1f, true, null, leap, When("Rush", false, "Idle"));
            }
            if (res == "EnemyFrog")
            {
                HLEnemyJumpEvent jump = Behaviour<HLEnemyJumpEvent>();
                jump.prog1 = 0.2f;
                jump.prog2 = 0.8f;
                animator.AddState("Jump", 1f, true, null, jump, When("Moving", false, "Idle"));
                animator.AddState("Idle", 1f, true, null, Behaviour<HLEnemyIdleEvent>(), When("Moving", true, "Jump"));
            }

            animator.AddTransition("IsDead", "Death");
            animator.AddTransition("HurtTrigger", "Hurt");
            animator.AddTransition("StunTrigger", "Stun");
            animator.AddTransition("AttackTrigger", "Attack");
            animator.AddTransition("SummonTrigger", "Summon");
        }

        /// <summary>The spitter's bullet (HLEnemyBullet, a Rigidbody without gravity, a trigger).</summary>
        private static GameObject EnemyBulletPrefab()
        {
            return Kit.Prefab("EnemyBullet", () =>
            {
                GameObject bullet = new GameObject("EnemyBullet");
                Sphere(bullet, 0.2f, true);
                Rigidbody body = bullet.AddComponent<Rigidbody>();
                body.useGravity = false;
                Model(bullet);
                bullet.AddComponent<HLEnemyBullet>().playerRepulse = 100f;
                return bullet;
            });
        }
    }
}
