/*
 * Drives the current character's display model by firing Animator triggers for idle, item pickup,
 * jump-in and jump-out, and records whether the model is jumped in. When nothing was assigned,
 * Init builds a placeholder Animator object and a particle object under it, so the later calls
 * have targets once Init has run.
 */
using UnityEngine;

/// <summary>
/// 角色展示：当前角色模型的动作（待机、拿到道具、跳入详情、跳出）和它身上的展示粒子。
/// </summary>
public class CharacterShowManager : MonoSingletonBase<CharacterShowManager>
{
    /// <summary>
    /// 当前角色是否已跳入（角色详情、建筑界面）
    /// </summary>
    public bool isCurRoleJumpIn;

    public Animator curRoleAnim;

    public GameObject curRoleShowParticle;

    public override void Init()
    {
        if (curRoleAnim == null)
        {
            GameObject role = new GameObject("CurRole");
            role.transform.SetParent(transform);
            curRoleAnim = role.AddComponent<Animator>();
        }
        if (curRoleShowParticle == null)
        {
            curRoleShowParticle = new GameObject("CurRoleShowParticle");
            curRoleShowParticle.transform.SetParent(curRoleAnim.transform);
            curRoleShowParticle.AddComponent<ParticleSystem>();
        }
        // After Init, the model counts as being at its main-interface position.
        isCurRoleJumpIn = false;
    }

    /// <summary>
    /// 途经检查点时角色拿到道具的动作
    /// </summary>
    public void GetProp()
    {
        curRoleAnim.SetTrigger("GetPropTrigger");
    }

    /// <summary>
    /// 当前角色待机
    /// </summary>
    public void CurRoleIdle()
    {
        curRoleAnim.SetTrigger("IdleTrigger");
    }

    /// <summary>
    /// 隐藏当前角色的展示粒子（切换场景时）
    /// </summary>
    public void HideCurRoleShowParticle()
    {
        curRoleShowParticle.SetActive(false);
    }

    /// <summary>
    /// 当前角色跳入
    /// </summary>
    public void ShowCurRoleJumpIn()
    {
        // The flag changes as soon as the trigger is set, not when the animation finishes.
        isCurRoleJumpIn = true;
        curRoleAnim.SetTrigger("JumpInTrigger");
    }

    /// <summary>
    /// 当前角色跳出，回到主界面的位置
    /// </summary>
    public void ShowCurRoleJumpOut()
    {
        isCurRoleJumpIn = false;
        curRoleAnim.SetTrigger("JumpOutTrigger");
    }
}
