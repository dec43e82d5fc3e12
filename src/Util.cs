/// <summary>
/// 通用工具
/// </summary>
public class Util
{
    /// <summary>
    /// 角色 id 转成角色序号（头像图名用它），角色 id 是 1000 加序号：1001 是 1，1003 是 3
    /// </summary>
    /// <param name="modelId">角色 id</param>
    public static int GetModelIndex(int modelId)
    {
        return modelId % 1000;
    }
}
