/// <summary>
/// 道具升级表（PropUpgrade.json），按升级 id 1 到 4 分行。
/// 升级花费 = 基础值 + 增加值 × 当前等级
/// </summary>
public class PropUpgradeData : IJsonData<PropUpgradeData>
{
    public PropUpgradeData()
    {
        InitData("PropUpgrade", false, false);
    }

    /// <summary>
    /// 升级花费的道具类型 id（PropType.json 的 id）
    /// </summary>
    public int GetPropTypeId(int upgradeId)
    {
        return GetInt(upgradeId.ToString(), "propTypeId");
    }

    /// <summary>
    /// 升级花费基础值
    /// </summary>
    public int GetUpgradeCostBaseValue(int upgradeId)
    {
        return GetInt(upgradeId.ToString(), "costBase");
    }

    /// <summary>
    /// 每升一级增加的花费
    /// </summary>
    public int GetUpgradeCostAdditionValue(int upgradeId)
    {
        return GetInt(upgradeId.ToString(), "costAddition");
    }
}
