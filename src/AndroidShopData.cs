/// <summary>
/// 商店表（AndroidShop.json），按商品序号 1 到 9 分行；第 8 行是升级礼包，第 9 行是新手礼包
/// </summary>
public class AndroidShopData : IJsonData<AndroidShopData>
{
    public AndroidShopData()
    {
        InitData("AndroidShop", false, false);
    }

    /// <summary>
    /// 商品数
    /// </summary>
    public int GetDataRow()
    {
        return GetRowCount();
    }

    /// <summary>
    /// 计费点 id（Pay.json 的 id）
    /// </summary>
    public int GetPayId(int id)
    {
        return GetInt(id.ToString(), "payId");
    }

    /// <summary>
    /// 道具数量
    /// </summary>
    public int GetNumber(int id)
    {
        return GetInt(id.ToString(), "number");
    }

    /// <summary>
    /// 道具类型 id（PropType.json 的 id）
    /// </summary>
    public int GetPropId(int id)
    {
        return GetInt(id.ToString(), "propId");
    }

    /// <summary>
    /// 商品图标名
    /// </summary>
    public string GetIconName(int id)
    {
        return GetString(id.ToString(), "iconName");
    }
}
