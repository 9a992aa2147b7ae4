/*
 * Implements a wolf that lurks in grass: ChangeShaderInGrass swaps to an alpha shader at zero
 * opacity and shows red-eye particles, and Chase or JumpRush restore the normal shader and hide
 * the eyes. Uninterruptible animations also pause auto move and resume it when they finish, and
 * Charge, JumpRush and their stop methods drive the animator's Charge and Rush bools.
 */
using UnityEngine;

/// <summary>
/// Hl enemy wolf.
/// </summary>
public class HLEnemyWolf : HLEnemy
{
    /// <summary>
    /// Shader used while the wolf hides in grass.
    /// </summary>
    public Shader alphaShader;    //玩家进入草丛后的着色器

    private GameObject redEye;
    private ParticleSystem redEyeEffect;

    #region unity methods

    void Start()
    {
        base.Start();
        redEye = transform.FindChild("WolfRedEye").gameObject;
        redEyeEffect = redEye.GetComponent<ParticleSystem>();
        redEye.SetActive(false);
    }

    /// <summary>
    /// Hides the eyes again when a wolf is re-enabled; redEye is null until Start has run.
    /// </summary>
    void OnEnable()
    {
        if (redEye != null)
            redEye.SetActive(false);
    }

    public override void Init(int hp, float speed, int attack, int exp, string matName)
    {
        base.Init(hp, speed, attack, exp, matName);

    }
    #endregion

    #region override virtual methods

    //重写一件攻击动画开始执行的方法
    public override void UninterruptableAnimationPlayStart(AnimatorStateInfo stateInfo)
    {
        ModelAnimator.SetBool("UninterruptableAnimationPlaying", true);
        // Stops moving while an uninterruptible animation plays.
        base.PauseAutoMove();
    }

    //重写一件攻击动画结束播放的方法
    public override void UninterruptableAnimationPlayFinished(AnimatorStateInfo stateInfo)
    {
        ModelAnimator.SetBool("UninterruptableAnimationPlaying", false);
        base.ResumeAutoMove();
    }

    public override void Chase(GameObject target)
    {
        //目前主要是由于玩家从草丛中出来了，所以要把狼的状态改为普通着色器
        ChangeMaterialShader(normalShader);
        redEye.SetActive(false);
        // Clears any rush or charge animation before chasing.
        StopJumpRush();
        StopCharge();
        base.Chase(target);
    }

    public override void Charge()
    {
        ModelAnimator.SetBool("Charge", true);
        PauseAutoMove();
    }

    public override void StopCharge()
    {
        ModelAnimator.SetBool("Charge", false);
    }

    //跳跃冲刺主要是要改变当前怪物的着色器
    public override void JumpRush()
    {
        StopCharge();
        // Auto move resumes with the rush animation, and the wolf becomes visible again.
        ModelAnimator.SetBool("Rush", true);
        ResumeAutoMove();
        ChangeMaterialShader(normalShader);
        redEye.SetActive(false);
    }

    public override void StopJumpRush()
    {
        ModelAnimator.SetBool("Rush", false);
    }

    public override void ChangeShaderInGrass()
    {
        ChangeMaterialShader(alphaShader);
        // Opacity 0 leaves only the red eyes visible.
        SetMaterialOpacity(0);
        PlayRedEyeEffect();
    }

    public void PlayRedEyeEffect()
    {
        redEye.SetActive(true);
        redEyeEffect.Play();
    }
    #endregion
}
