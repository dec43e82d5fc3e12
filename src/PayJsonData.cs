/// <summary>
/// 礼包内容表（PayJson.json），按 PayType 的名字分行；另有 "Config" 行放商店配置
/// </summary>
public class PayJsonData : IJsonData<PayJsonData>
{
    public PayJsonData()
    {
        InitData("PayJson", false, false);
    }

    /// <summary>
    /// 礼包内容，"道具类型id*数量|道具类型id*数量"
    /// </summary>
    public string GetContent(string payTypeName)
    {
        return GetString(payTypeName, "content");
    }

    /// <summary>
    /// 礼包标题
    /// </summary>
    public string GetTitle(string payTypeName)
    {
        return GetString(payTypeName, "title");
    }

    /// <summary>
    /// 礼包第二行提示
    /// </summary>
    public string GetHint2(string payTypeName)
    {
        return GetString(payTypeName, "hint2");
    }

    /// <summary>
    /// 商店购买是否需要二次确认
    /// </summary>
    public bool GetShopSecondSureState()
    {
        return GetBool("Config", "shopSecondSure");
    }
}
