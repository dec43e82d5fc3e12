using UnityEngine;

/// <summary>
/// 道具基类（金币、检查点、引导、相机、背景粒子）。GetItem, InitData and Recycle are ItemBase's
/// virtuals; each prop overrides the ones it needs and CoinProp calls base.GetItem().
/// </summary>
public class PropBase : ItemBase
{
}
