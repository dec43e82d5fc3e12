/// <summary>
/// 赛道物品表（Item.json），按物品 id 分行
/// </summary>
public class ItemData : IJsonData<ItemData>
{
    public ItemData()
    {
        InitData("Item", false, false);
    }

    /// <summary>
    /// 物品的处理码；表里没有的物品 id 得到空字符串
    /// </summary>
    public string GetHandleCode(int id)
    {
        if (!HasRow(id.ToString()))
        {
            return string.Empty;
        }
        return GetString(id.ToString(), "handleCode");
    }
}
