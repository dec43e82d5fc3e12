/// <summary>
/// 当前这一局的数据，每局开始时 Reset
/// </summary>
public class GameData : SingletonBase<GameData>
{
    /// <summary>
    /// 游戏是否暂停
    /// </summary>
    public bool IsPause { get; set; }
    /// <summary>
    /// 是否双倍能量
    /// </summary>
    public bool IsDoubleCoin { get; set; }
    /// <summary>
    /// 是否有磁铁
    /// </summary>
    public bool IsMagnet { get; set; }
    /// <summary>
    /// 是否在飞行
    /// </summary>
    public bool IsAircraft { get; set; }
    /// <summary>
    /// 本局是否吃过道具
    /// </summary>
    public bool IsGetedProp { get; set; }

    /// <summary>
    /// 本局收集的能量
    /// </summary>
    public int EnergyCount { get; set; }

    //任务计数
    /// <summary>
    /// 收集能量数
    /// </summary>
    public int TaskCollectCoin { get; set; }
    /// <summary>
    /// 磁铁吸到的能量数
    /// </summary>
    public int TaskCollectCoinByMagnet { get; set; }
    /// <summary>
    /// 飞行时收集的能量数
    /// </summary>
    public int TaskColletCoinByFly { get; set; }
    /// <summary>
    /// 没吃道具时收集的能量数
    /// </summary>
    public int TaskSingleNoGetPropCollectEnergy { get; set; }
    /// <summary>
    /// 途经检查点数
    /// </summary>
    public int TaskGoThroughCheckPoint { get; set; }

    /// <summary>
    /// 上一次收集能量的时间（GameTime.RunTime）
    /// </summary>
    public float PreTimeColletCoin { get; set; }

    /// <summary>
    /// 本局复活次数
    /// </summary>
    public int rebornTimes;
    /// <summary>
    /// 本局途经检查点数
    /// </summary>
    public int checkPointCount;

    /// <summary>
    /// 开始新的一局时清空
    /// </summary>
    public void Reset()
    {
        IsPause = false;
        IsDoubleCoin = false;
        IsMagnet = false;
        IsAircraft = false;
        IsGetedProp = false;
        EnergyCount = 0;
        TaskCollectCoin = 0;
        TaskCollectCoinByMagnet = 0;
        TaskColletCoinByFly = 0;
        TaskSingleNoGetPropCollectEnergy = 0;
        TaskGoThroughCheckPoint = 0;
        PreTimeColletCoin = 0;
        rebornTimes = 0;
        checkPointCount = 0;
    }

    /// <summary>
    /// 当前任务在本局的完成数量：按任务表里当前任务的类型取对应的计数
    /// </summary>
    public int GetCurrentTaskCompleteCount()
    {
        string taskType = SingletonBase<TaskData>.Instance.GetTaskType(SingletonBase<TaskManager>.Instance.CurrentTaskId);
        switch (taskType)
        {
            case "CollectCoin":
                return TaskCollectCoin;
            case "CollectCoinByMagnet":
                return TaskCollectCoinByMagnet;
            case "CollectCoinByFly":
                return TaskColletCoinByFly;
            case "SingleNoGetPropCollectEnergy":
                return TaskSingleNoGetPropCollectEnergy;
            case "GoThroughCheckPoint":
                return TaskGoThroughCheckPoint;
            default:
                return 0;
        }
    }
}
