using UnityEngine;

/// <summary>
/// 玩家移动数据：本局的速度等级和每一级的速度。
/// CheckPointProp raises this level and the PlayerMoveController's level itself, so neither
/// raises the other.
/// </summary>
public class PlayerMoveData : SingletonBase<PlayerMoveData>
{
    /// <summary>
    /// 0 级速度
    /// </summary>
    public float baseSpeed = 10f;

    /// <summary>
    /// 每升一级增加的速度
    /// </summary>
    public float speedAddPerLevel = 1f;

    /// <summary>
    /// 最高速度等级
    /// </summary>
    public int maxSpeedLevel = 10;

    private int speedLevel;

    /// <summary>
    /// 一局开始时速度等级归零
    /// </summary>
    public void Init()
    {
        speedLevel = 0;
    }

    /// <summary>
    /// 途经检查点提升速度等级，最高 maxSpeedLevel
    /// </summary>
    public void AddSpeedLevel()
    {
        if (speedLevel < maxSpeedLevel)
        {
            speedLevel++;
        }
    }

    /// <summary>
    /// 某一速度等级的速度
    /// </summary>
    public float GetSpeed(int level)
    {
        return baseSpeed + speedAddPerLevel * Mathf.Clamp(level, 0, maxSpeedLevel);
    }
}
