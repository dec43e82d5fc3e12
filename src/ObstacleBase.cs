using UnityEngine;

/// <summary>
/// 障碍物基类
/// </summary>
public class ObstacleBase : ItemBase
{
    /// <summary>
    /// 障碍物的影子
    /// </summary>
    public GameObject shadowGO;
}
