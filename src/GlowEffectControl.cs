using UnityEngine;

/// <summary>
/// 建筑解锁时的发光效果：打开后持续 glowTime 秒自动关闭。效果开着即组件 enabled。
/// </summary>
public class GlowEffectControl : MonoSingletonBase<GlowEffectControl>
{
    /// <summary>
    /// 发光持续时间（秒）
    /// </summary>
    public float glowTime = 2f;

    private float remainingTime;

    public override void Init()
    {
        enabled = false;
    }

    /// <summary>
    /// 打开发光效果；再次打开时重新计时
    /// </summary>
    public void TurnOnGlowEffect()
    {
        remainingTime = glowTime;
        enabled = true;
    }

    /// <summary>
    /// Runs only while the effect is on, since a disabled component gets no Update.
    /// </summary>
    private void Update()
    {
        remainingTime -= Time.deltaTime;
        if (remainingTime <= 0)
        {
            enabled = false;
        }
    }
}
