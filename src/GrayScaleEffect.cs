using UnityEngine;

/// <summary>
/// 场景灰度效果：未解锁的建筑群以灰色显示，解锁后恢复彩色。效果开着即组件 enabled。
/// </summary>
public class GrayScaleEffect : MonoSingletonBase<GrayScaleEffect>
{
    /// <summary>
    /// Starts off: the first scene is always unlocked, and BuildingUpgrade3DController turns the
    /// effect on when a locked group is selected.
    /// </summary>
    public override void Init()
    {
        enabled = false;
    }

    /// <summary>
    /// 打开灰度（显示未解锁的建筑群）
    /// </summary>
    public void TurnOnGrayScale()
    {
        enabled = true;
    }

    /// <summary>
    /// 关闭灰度（建筑群解锁）
    /// </summary>
    public void TurnOffGrayScale()
    {
        enabled = false;
    }
}
