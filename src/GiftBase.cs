using System;

/// <summary>
/// 礼包界面基类：按支付序号读出计费码和礼包内容
/// </summary>
public class GiftBase : PanelBase
{
    /// <summary>
    /// 计费码
    /// </summary>
    public int payCode;
    /// <summary>
    /// 礼包内各道具的类型 id
    /// </summary>
    public int[] propTypeArray;
    /// <summary>
    /// 礼包内各道具的数量
    /// </summary>
    public int[] propCountArray;
    /// <summary>
    /// 礼包类型（A 包、C 包或都不是）
    /// </summary>
    public GiftType giftType;

    /// <summary>
    /// 初始化礼包数据：内容格式为 "类型*数量|类型*数量"
    /// </summary>
    /// <param name="payIndex">支付序号（PayData 的行 id）</param>
    public void InitData(int payIndex)
    {
        payCode = SingletonBase<PayData>.Instance.GetPayCode(payIndex);
        PayType payType = SingletonBase<PayData>.Instance.GetPayType(payIndex);
        string original = SingletonBase<PayJsonData>.Instance.GetContent(payType.ToString());
        string[] array = ConvertTool.StringToAnyTypeArray<string>(original, '|');
        propCountArray = new int[array.Length];
        propTypeArray = new int[array.Length];
        for (int i = 0; i < array.Length; i++)
        {
            string[] subArray = ConvertTool.StringToAnyTypeArray<string>(array[i], '*');
            propTypeArray[i] = Int32.Parse(subArray[0]);
            propCountArray[i] = Int32.Parse(subArray[1]);
        }
        // The A and C bags are the gifts whose pay code the player data keeps for them.
        if (payCode == SingletonBase<PlayerData>.Instance.GetATypeBagPayCode())
        {
            giftType = GiftType.ABag;
        }
        else if (payCode == SingletonBase<PlayerData>.Instance.GetCTypeBagPayCode())
        {
            giftType = GiftType.CBag;
        }
        else
        {
            giftType = GiftType.None;
        }
    }
}
