/*
 * Implements a snail that hides in its shell when hurt. Hurt starts the shell, with a cooldown,
 * unless the snail is attracted, stiff or fleeing; while isInShell is true it takes no damage and
 * base contact damage is off. FixedUpdate ends the shell after inShellTime, and Move or Chase
 * leave the shell first, only going on once the animator's AlreadyInShell bool is false. IntoShell
 * and OutShell only drive the animator's InShell bool; isInShell is read here but not written in
 * this class.
 */
using UnityEngine;

/// <summary>
/// Hl enemy snail.
/// </summary>

public class HLEnemySnail : HLEnemy
{
    /// <summary>
    /// How long a shell lasts, counted from curInShellTime.
    /// </summary>
    public float inShellTime;
    private float curInShellTime;
    /// <summary>
    /// Minimum time between shells, counted from curInShellCD.
    /// </summary>
    public float inShellCD;
    private float curInShellCD;

    #region unity methods

    void Start()
    {
        base.Start();
    }

    public override void Init(int hp, float speed, int attack, int exp, string matName)
    {
        base.Init(hp, speed, attack, exp, matName);

    }

    private void FixedUpdate()
    {
        if (isInShell)
        {
            //如果进入壳里状态的话，判断
            if (Time.time - curInShellTime > inShellTime)
            {
                OutShell();
            }
        }
    }
    #endregion

    #region override virtual methods

    public override void Move(Vector3 pos)
    {
        if (isInShell)
        {
            OutShell();
        }
        if (ModelAnimator.GetBool("AlreadyInShell") == false)
            base.Move(pos);
    }

    public override void Chase(GameObject target)
    {
        if (isInShell)
        {
            OutShell();
        }
        if (ModelAnimator.GetBool("AlreadyInShell") == false)
            base.Chase(target);
    }

    public override void Hurt(int damage)
    {
        // A shelled snail ignores damage before the base checks.
        if (isInShell)
        {
            return;
        }

        base.Hurt(damage);

        // curInShellCD starts at 0, so the first shell can only happen once Time.time exceeds
        // inShellCD.
        if (CheckCanIntoShell() && Time.time - curInShellCD > inShellCD)
        {
            curInShellCD = Time.time;
            curInShellTime = Time.time;
            IntoShell();
        }
    }

    //判断可否进入壳里
    private bool CheckCanIntoShell()
    {
        // Attracted, stiff or fleeing snails never hide.
        if (isAttracked || isStiffness || isRunAway)
            return false;

        return true;
    }

    public override void IntoShell()
    {
        ModelAnimator.SetBool("InShell", true);
    }

    public override void OutShell()
    {
        ModelAnimator.SetBool("InShell", false);
    }
    #endregion
}
