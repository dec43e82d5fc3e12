/// <summary>
/// 角色表（Model.json），按角色 id 分行
/// </summary>
public class ModelData : IJsonData<ModelData>
{
    public ModelData()
    {
        InitData("Model", false, false);
    }

    /// <summary>
    /// 角色某个属性道具的最高等级
    /// </summary>
    /// <param name="model">角色 id</param>
    /// <param name="index">属性序号，从 0 开始（升级 id 减 1）</param>
    public int GetPropMaxLevel(int model, int index)
    {
        int[] maxLevels = ConvertTool.StringToAnyTypeArray<int>(GetString(model.ToString(), "propMaxLevel"), '|');
        return maxLevels[index];
    }
}
