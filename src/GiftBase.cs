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
    /// 初始化礼包数据
    /// </summary>
    /// <param name="payIndex">支付序号（PayData 的行 id）</param>
    public void InitData(int payIndex)
    {
        payCode = SingletonBase<PayData>.Instance.GetPayCode(payIndex);
        PayType payType = SingletonBase<PayData>.Instance.GetPayType(payIndex);
        ParseContent(SingletonBase<PayJsonData>.Instance.GetContent(payType.ToString()), out propTypeArray, out propCountArray);
        giftType = SingletonBase<AutoGiftCheck>.Instance.GetGiftType(payCode);
    }

    /// <summary>
    /// 解析内容 "类型*数量|类型*数量"，得到各道具的类型 id 和数量
    /// </summary>
    public static void ParseContent(string content, out int[] typeArray, out int[] countArray)
    {
        string[] array = ConvertTool.StringToAnyTypeArray<string>(content, '|');
        typeArray = new int[array.Length];
        countArray = new int[array.Length];
        for (int i = 0; i < array.Length; i++)
        {
            string[] subArray = ConvertTool.StringToAnyTypeArray<string>(array[i], '*');
            typeArray[i] = Int32.Parse(subArray[0]);
            countArray[i] = Int32.Parse(subArray[1]);
        }
    }
}
