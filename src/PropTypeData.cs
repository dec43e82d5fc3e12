/// <summary>
/// 道具表（PropType.json），按道具类型 id 分行；id 即 PropType 的值
/// </summary>
public class PropTypeData : IJsonData<PropTypeData>
{
    public PropTypeData()
    {
        InitData("PropType", false, false);
    }

    /// <summary>
    /// 道具类型 id 对应的道具类型
    /// </summary>
    public PropType GetPropType(int id)
    {
        return (PropType)System.Enum.Parse(typeof(PropType), GetString(id.ToString(), "type"));
    }

    /// <summary>
    /// 道具名字
    /// </summary>
    public string GetName(int id)
    {
        return GetString(id.ToString(), "name");
    }

    /// <summary>
    /// 道具图标名
    /// </summary>
    public string GetPropIconName(int id)
    {
        return GetString(id.ToString(), "iconName");
    }
}
