/// <summary>
/// 任务管理：当前任务由玩家存档记录，任务内容在任务表（Task.json）
/// </summary>
public class TaskManager : SingletonBase<TaskManager>
{
    /// <summary>
    /// 当前任务 id（Task.json 的 id）
    /// </summary>
    public int CurrentTaskId { get; private set; }

    /// <summary>
    /// 读取玩家当前的任务
    /// </summary>
    public void Init()
    {
        CurrentTaskId = SingletonBase<PlayerData>.Instance.GetCurrentTaskId();
    }
}
