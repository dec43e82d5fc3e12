/// <summary>
/// 建筑表（Building.json），按建筑群（场景）序号从 1 开始分行
/// </summary>
public class BuildingData : IJsonData<BuildingData>
{
    public BuildingData()
    {
        InitData("Building", false, false);
    }

    /// <summary>
    /// 建筑群（场景）数
    /// </summary>
    public int GetDataRow()
    {
        return GetRowCount();
    }

    /// <summary>
    /// 解锁建筑群花费的道具类型 id（PropType.json 的 id）
    /// </summary>
    public int GetUnlockBuildingGroupCostTypeId(int index)
    {
        return GetInt(index.ToString(), "unlockCostTypeId");
    }

    /// <summary>
    /// 解锁建筑群花费的道具数量
    /// </summary>
    public int GetUnlockBuildingGroupCostCount(int index)
    {
        return GetInt(index.ToString(), "unlockCostCount");
    }

    /// <summary>
    /// 建筑群名字，换行写作两个字符 "\n"
    /// </summary>
    public string GetUnlockBuildingGroupName(int index)
    {
        return GetString(index.ToString(), "groupName");
    }

    /// <summary>
    /// 建筑群标题
    /// </summary>
    public string GetUnlockBuildingGroupTitle(int index)
    {
        return GetString(index.ToString(), "groupTitle");
    }

    /// <summary>
    /// 解锁图标名
    /// </summary>
    public string GetUnlockIcon(int index)
    {
        return GetString(index.ToString(), "unlockIcon");
    }
}
