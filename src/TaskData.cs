/// <summary>
/// 任务表（Task.json），按任务 id 分行
/// </summary>
public class TaskData : IJsonData<TaskData>
{
    public TaskData()
    {
        InitData("Task", false, false);
    }

    /// <summary>
    /// 任务类型，决定本局用哪个计数（见 GameData.GetCurrentTaskCompleteCount）
    /// </summary>
    public string GetTaskType(int id)
    {
        return GetString(id.ToString(), "taskType");
    }

    /// <summary>
    /// 任务描述，X 会被替换成目标数量，"\n" 写作两个字符
    /// </summary>
    public string GetDesc(int id)
    {
        return GetString(id.ToString(), "desc");
    }

    /// <summary>
    /// 任务图标名
    /// </summary>
    public string GetTaskIcon(int id)
    {
        return GetString(id.ToString(), "icon");
    }

    /// <summary>
    /// 奖励的道具类型 id（PropType 的值），与 GetAwardCount 一一对应
    /// </summary>
    public int[] GetAwardType(int id)
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetString(id.ToString(), "awardType"), '|');
    }

    /// <summary>
    /// 奖励的数量
    /// </summary>
    public int[] GetAwardCount(int id)
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetString(id.ToString(), "awardCount"), '|');
    }
}
