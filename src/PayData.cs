/// <summary>
/// 计费表（Pay.json），按计费点 id 分行；id 即 PayType 的值
/// </summary>
public class PayData : IJsonData<PayData>
{
    public PayData()
    {
        InitData("Pay", false, false);
    }

    /// <summary>
    /// 计费点类型
    /// </summary>
    public PayType GetPayType(int payIndex)
    {
        return (PayType)System.Enum.Parse(typeof(PayType), GetString(payIndex.ToString(), "payType"));
    }

    /// <summary>
    /// 价格（元）
    /// </summary>
    public float GetCost(int payIndex)
    {
        return GetFloat(payIndex.ToString(), "cost");
    }

    /// <summary>
    /// 价格（元）
    /// </summary>
    public float GetCost(PayType type)
    {
        return GetCost((int)type);
    }

    /// <summary>
    /// 计费点描述
    /// </summary>
    public string GetDesc(int payIndex)
    {
        return GetString(payIndex.ToString(), "desc");
    }

    /// <summary>
    /// 计费码（传给计费插件）
    /// </summary>
    public int GetPayCode(int payIndex)
    {
        return GetInt(payIndex.ToString(), "payCode");
    }
}
