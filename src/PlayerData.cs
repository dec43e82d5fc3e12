/*
 * Holds the player's saved state as named rows of columns in one JSON table. Typed getters read
 * it, and setters change only memory. Values come from the saved copy merged with the defaults
 * file, so every row and column of the defaults can be read. Several setters raise an event after
 * storing, so listeners see the new value. Enum values are stored as their names and parsed back,
 * and lists are stored as '|'-joined strings.
 */
using System;

/// <summary>
/// 玩家存档。默认值在 Resources/Public/Data/JSON/Player.json，玩家的那份存在 PlayerPrefs 的 "Player" 下。
/// Get/Set/Add/Reduce 只改内存，调用方在需要时调用 SaveData 写回存档。
/// </summary>
public class PlayerData : IJsonData<PlayerData>
{
    //分组名
    private const string PropKey = "prop";
    /// <summary>
    /// Each constant names a row of the table; the getters below name the column inside it.
    /// </summary>
    private const string ScoreKey = "score";
    private const string SelectKey = "select";
    private const string SeasonKey = "season";
    private const string SettingKey = "setting";
    private const string GuideKey = "guide";
    private const string TreasureKey = "treasure";
    private const string MonthCardKey = "monthCard";
    private const string GiftKey = "gift";
    private const string OrderReissueKey = "orderReissue";
    private const string SignKey = "sign";
    private const string TaskKey = "task";
    private const string CharacterPropLevelKey = "characterPropLevel";
    private const string ExchangeCodeKey = "exchangeCode";
    /// <summary>
    /// The two building rows are the only ones checked with HasProperty first. Columns missing from
    /// both the save and the defaults therefore read as locked and level 0 rather than failing the
    /// lookup.
    /// </summary>
    private const string BuildingGroupUnlockKey = "buildingGroupUnlock";
    private const string BuildingUnitLevelKey = "buildingUnitLevel";

    /// <summary>
    /// 钥匙数量变化，参数是新的钥匙数量
    /// </summary>
    public event Action<int> KeyChangeEvent;
    /// <summary>
    /// 历史最高分变化，参数是新的分数
    /// </summary>
    public event Action<int> ScoreChangeEvent;
    /// <summary>
    /// 普通宝箱状态变化，每次设置都会通知
    /// </summary>
    public event Action<NormalTreasureState> NormalTreasureStateChangeEvent;
    /// <summary>
    /// 普通宝箱数量变化，参数是新的数量
    /// </summary>
    public event Action<int> NormalTreasureCountChangeEvent;
    /// <summary>
    /// 免费宝箱状态变化，每次设置都会通知
    /// </summary>
    public event Action<FreeTreasureState> FreeTreasureStateChangeEvent;

    public PlayerData()
    {
        // Loaded as a saved table named "Player"; SaveData writes the whole table back under that
        // PlayerPrefs key.
        InitData("Player", true, false);
    }

    #region 道具

    /// <summary>
    /// 道具数量
    /// </summary>
    public int GetPropNum(PropType type)
    {
        // A prop's column is its PropType value as text: a type whose value is 3 reads column "3"
        // of the prop row. A type missing from the table fails the dictionary lookup.
        return GetInt(PropKey, ((int)type).ToString());
    }

    /// <summary>
    /// 增加道具
    /// </summary>
    public void AddPropNum(PropType type, int count)
    {
        // Goes through SetPropNum, so adding keys also raises KeyChangeEvent with the new total.
        SetPropNum(type, GetPropNum(type) + count);
    }

    /// <summary>
    /// 减少道具，最少减到 0
    /// </summary>
    public void ReducePropNum(PropType type, int count)
    {
        // Example: 3 keys reduced by 5 gives Max(0, -2) = 0, so the count never goes negative.
        SetPropNum(type, Math.Max(0, GetPropNum(type) - count));
    }

    private void SetPropNum(PropType type, int count)
    {
        SetProperty(PropKey, ((int)type).ToString(), count);
        // The event fires only for keys, and only after the value is stored, so a listener that
        // reads GetPropNum sees the new count.
        if (type == PropType.Key && KeyChangeEvent != null)
        {
            KeyChangeEvent(count);
        }
    }

    #endregion

    #region 分数

    /// <summary>
    /// 历史最高分
    /// </summary>
    public int GetScoreHistoryRecord()
    {
        return GetInt(ScoreKey, "historyRecord");
    }

    /// <summary>
    /// 分数倍数（也作为玩家等级上报）
    /// </summary>
    public int GetScoreMultiple()
    {
        // Integer columns go through Convert.ToInt32, so a value the JSON reader produced as a
        // long or a double is accepted.
        return GetInt(ScoreKey, "multiple");
    }

    public void SetScoreMultiple(int multiple)
    {
        SetProperty(ScoreKey, "multiple", multiple);
    }

    #endregion

    #region 场景和角色

    /// <summary>
    /// 选中的场景序号，从 1 开始
    /// </summary>
    public int GetSelectScene()
    {
        return GetInt(SelectKey, "scene");
    }

    public void SetSelectScene(int index)
    {
        // No range check is made: the scene number is stored exactly as given.
        SetProperty(SelectKey, "scene", index);
    }

    /// <summary>
    /// 选中的角色 id（见 Model.json）
    /// </summary>
    public int GetSelectedModel()
    {
        // The id read here is the row key used by ModelData and the column key of the character
        // prop level row.
        return GetInt(SelectKey, "model");
    }

    /// <summary>
    /// 角色某个属性道具的等级
    /// </summary>
    /// <param name="model">角色 id</param>
    /// <param name="index">属性序号，从 0 开始（升级 id 减 1）</param>
    public int GetCharacterPopLevel(int model, int index)
    {
        // The column is the model id as text and holds levels joined by '|'. For "2|0|1", index 1
        // gives 0. index must be below the number of entries.
        int[] levels = ConvertTool.StringToAnyTypeArray<int>(GetString(CharacterPropLevelKey, model.ToString()), '|');
        return levels[index];
    }

    /// <summary>
    /// 设置角色某个属性道具的等级
    /// </summary>
    /// <param name="model">角色 id</param>
    /// <param name="index">属性序号，从 0 开始（升级 id 减 1）</param>
    /// <param name="level">新等级</param>
    public void SetCharacterPopLevel(int model, int index, int level)
    {
        // The whole string is read, one entry is changed and the result is written back: "2|0|1"
        // with index 1 set to 3 becomes "2|3|1".
        int[] levels = ConvertTool.StringToAnyTypeArray<int>(GetString(CharacterPropLevelKey, model.ToString()), '|');
        levels[index] = level;
        SetProperty(CharacterPropLevelKey, model.ToString(), string.Join("|", levels));
    }

    #endregion

    #region 建筑

    /// <summary>
    /// 建筑群（场景序号，从 1 开始）是否已解锁；存档里没有的建筑群是未解锁
    /// </summary>
    public bool GetBuildingGroupUnlockState(int groupIndex)
    {
        // A group with no column counts as locked, so a new group needs no column in the defaults.
        if (!HasProperty(BuildingGroupUnlockKey, groupIndex.ToString()))
        {
            return false;
        }
        // GetBool accepts either a JSON boolean or its text, so both true and "True" mean
        // unlocked.
        return GetBool(BuildingGroupUnlockKey, groupIndex.ToString());
    }

    public void SetBuildingGroupUnlockState(int groupIndex, bool state)
    {
        SetProperty(BuildingGroupUnlockKey, groupIndex.ToString(), state);
    }

    /// <summary>
    /// 建筑群 groupIndex 里第 unitIndex 栋建筑的等级；没升级过的是 0
    /// </summary>
    public int GetBuildingUnitLevel(int groupIndex, int unitIndex)
    {
        // Example: group 2, unit 3 uses column "2_3"; a unit never set reads as level 0.
        string unitKey = groupIndex + "_" + unitIndex;
        if (!HasProperty(BuildingUnitLevelKey, unitKey))
        {
            return 0;
        }
        return GetInt(BuildingUnitLevelKey, unitKey);
    }

    public void SetBuildingUnitLevel(int groupIndex, int unitIndex, int level)
    {
        // Uses the same "group_unit" column as the getter, so the two key formats must stay in
        // step.
        SetProperty(BuildingUnitLevelKey, groupIndex + "_" + unitIndex, level);
    }

    #endregion

    #region 赛季

    public int GetSeasonNumber()
    {
        return GetInt(SeasonKey, "number");
    }

    public void SetSeasonNumber(int number)
    {
        // Season number and score are separate columns of the season row; setting one leaves the
        // other as it was.
        SetProperty(SeasonKey, "number", number);
    }

    public int GetSeasonScore()
    {
        return GetInt(SeasonKey, "score");
    }

    public void SetSeasonScore(int score)
    {
        SetProperty(SeasonKey, "score", score);
    }

    #endregion

    #region 设置

    /// <summary>
    /// 音效音量
    /// </summary>
    public float GetSoundVolume()
    {
        // Volumes go through Convert.ToSingle, so a whole number in the JSON such as 1 reads as
        // 1.0.
        return GetFloat(SettingKey, "soundVolume");
    }

    public void SetSoundVolume(float volume)
    {
        SetProperty(SettingKey, "soundVolume", volume);
    }

    /// <summary>
    /// 音乐音量
    /// </summary>
    public float GetMusicVolume()
    {
        return GetFloat(SettingKey, "musicVolume");
    }

    public void SetMusicVolume(float volume)
    {
        SetProperty(SettingKey, "musicVolume", volume);
    }

    /// <summary>
    /// 画面质量；Null 表示玩家还没选过，由设备决定
    /// </summary>
    public DeviceQualityLevel GetQualityLevel()
    {
        // The column holds an enum name. SetQualityLevel stores level.ToString(), so whatever it
        // writes parses back to the same value; a name that is not in DeviceQualityLevel throws.
        return (DeviceQualityLevel)Enum.Parse(typeof(DeviceQualityLevel), GetString(SettingKey, "qualityLevel"));
    }

    public void SetQualityLevel(DeviceQualityLevel level)
    {
        SetProperty(SettingKey, "qualityLevel", level.ToString());
    }

    public void SetLanguageType(LanguageType type)
    {
        // Stored as the LanguageType name, the same way as the quality level.
        SetProperty(SettingKey, "languageType", type.ToString());
    }

    /// <summary>
    /// 设置界面每个条目是否显示，1 显示 0 隐藏，顺序同 SettingPanel.itemArray
    /// </summary>
    public int[] GetSettingItemState()
    {
        // Example: "1|0|1" yields {1, 0, 1}, which shows the first and third settings items and
        // hides the second.
        return ConvertTool.StringToAnyTypeArray<int>(GetString(SettingKey, "itemState"), '|');
    }

    /// <summary>
    /// 玩家是否开启广告
    /// </summary>
    public bool GetAdState()
    {
        // The ad switch has no setter in this class, so its value comes from the saved copy or the
        // defaults.
        return GetBool(SettingKey, "adState");
    }

    #endregion

    #region 新手引导

    public bool GetIsFirstEnterGame()
    {
        // LoadingPage reads this after the main panel is shown, to decide whether to start the
        // first-entry guide.
        return GetBool(GuideKey, "isFirstEnterGame");
    }

    public void SetIsFirstEnterGame(bool state)
    {
        SetProperty(GuideKey, "isFirstEnterGame", state);
    }

    /// <summary>
    /// 第一次开始游戏的引导是否完成
    /// </summary>
    public bool GetUIGuideFirstStarGameState()
    {
        // Each guide flag is its own column of the guide row, read with GetBool and set with a
        // plain bool.
        return GetBool(GuideKey, "firstStarGame");
    }

    public void SetUIGuideFirstStarGameState(bool state)
    {
        SetProperty(GuideKey, "firstStarGame", state);
    }

    /// <summary>
    /// 建筑升级引导是否完成
    /// </summary>
    public bool GetUIGuideBuildUpgradeState()
    {
        return GetBool(GuideKey, "buildUpgrade");
    }

    public void SetUIGuideBuildUpgradeState(bool state)
    {
        SetProperty(GuideKey, "buildUpgrade", state);
    }

    /// <summary>
    /// 角色升级引导是否完成
    /// </summary>
    public bool GetUIGuideCharacterUpgradeState()
    {
        return GetBool(GuideKey, "characterUpgrade");
    }

    public void SetUIGuideCharacterUpgradeState(bool state)
    {
        SetProperty(GuideKey, "characterUpgrade", state);
    }

    /// <summary>
    /// 进入宝箱引导是否完成
    /// </summary>
    public bool GetUIGuideEnterTreasureState()
    {
        return GetBool(GuideKey, "enterTreasure");
    }

    public void SetUIGuideEnterTreasureState(bool state)
    {
        SetProperty(GuideKey, "enterTreasure", state);
    }

    /// <summary>
    /// 开宝箱引导是否完成
    /// </summary>
    public bool GetUIGuideOpenTreasureState()
    {
        return GetBool(GuideKey, "openTreasure");
    }

    public void SetUIGuideOpenTreasureState(bool state)
    {
        SetProperty(GuideKey, "openTreasure", state);
    }

    /// <summary>
    /// 立即打开宝箱引导是否完成
    /// </summary>
    public bool GetUIGuideNowOpenTreasureState()
    {
        return GetBool(GuideKey, "nowOpenTreasure");
    }

    public void SetUIGuideNowOpenTreasureState(bool state)
    {
        SetProperty(GuideKey, "nowOpenTreasure", state);
    }

    /// <summary>
    /// 排行榜引导是否完成
    /// </summary>
    public bool GetUIGuideRankingState()
    {
        return GetBool(GuideKey, "ranking");
    }

    public void SetUIGuideRankingState(bool state)
    {
        SetProperty(GuideKey, "ranking", state);
    }

    #endregion

    #region 宝箱

    /// <summary>
    /// 普通宝箱数量
    /// </summary>
    public int GetNormalTreasureCount()
    {
        return GetInt(TreasureKey, "normalCount");
    }

    /// <summary>
    /// 增减普通宝箱数量（count 可以是负数），并通知 NormalTreasureCountChangeEvent
    /// </summary>
    public void AddNormalTreasureCount(int count)
    {
        // count is added as given, with no floor: 2 plus -1 stores 1, and the event carries that
        // stored total.
        int num = GetNormalTreasureCount() + count;
        SetProperty(TreasureKey, "normalCount", num);
        if (NormalTreasureCountChangeEvent != null)
        {
            NormalTreasureCountChangeEvent(num);
        }
    }

    public NormalTreasureState GetNormalTreasureState()
    {
        // Treasure states, like the quality level, are stored as enum names and parsed back.
        return (NormalTreasureState)Enum.Parse(typeof(NormalTreasureState), GetString(TreasureKey, "normalState"));
    }

    /// <summary>
    /// 设置普通宝箱状态，并通知 NormalTreasureStateChangeEvent
    /// </summary>
    public void SetNormalTreasureState(NormalTreasureState state)
    {
        // The name is stored before the event fires, so a listener that calls
        // GetNormalTreasureState sees the new state.
        SetProperty(TreasureKey, "normalState", state.ToString());
        if (NormalTreasureStateChangeEvent != null)
        {
            NormalTreasureStateChangeEvent(state);
        }
    }

    public FreeTreasureState GetFreeTreasureState()
    {
        return (FreeTreasureState)Enum.Parse(typeof(FreeTreasureState), GetString(TreasureKey, "freeState"));
    }

    /// <summary>
    /// 设置免费宝箱状态，并通知 FreeTreasureStateChangeEvent
    /// </summary>
    public void SetFreeTreasureState(FreeTreasureState state)
    {
        // Stored first and then announced, in the same order as the normal treasure state.
        SetProperty(TreasureKey, "freeState", state.ToString());
        if (FreeTreasureStateChangeEvent != null)
        {
            FreeTreasureStateChangeEvent(state);
        }
    }

    /// <summary>
    /// 普通宝箱开始解锁的时间（DateTime.ToString()），空字符串表示没有开始
    /// </summary>
    public string GetPreOpneNormalTreasureTime()
    {
        // Kept as text and returned unchanged; this class does not parse it.
        return GetString(TreasureKey, "preOpenNormalTime");
    }

    public void SetPreOpneNormalTreasureTime(string time)
    {
        SetProperty(TreasureKey, "preOpenNormalTime", time);
    }

    /// <summary>
    /// 免费宝箱开始倒计时的时间（DateTime.ToString()），空字符串表示没有开始
    /// </summary>
    public string GetPreOpneFreeTreasureTime()
    {
        return GetString(TreasureKey, "preOpenFreeTime");
    }

    public void SetPreOpneFreeTreasureTime(string time)
    {
        SetProperty(TreasureKey, "preOpenFreeTime", time);
    }

    #endregion

    #region 月卡

    /// <summary>
    /// 是否开放月卡礼包（主界面显示月卡按钮）
    /// </summary>
    public bool GetIsMonthCardGift()
    {
        // Whether the month card is offered has no setter here; only the card's state, renewal and
        // reward columns can be changed.
        return GetBool(MonthCardKey, "isMonthCardGift");
    }

    /// <summary>
    /// 月卡是否生效
    /// </summary>
    public bool GetMonthCardGiftState()
    {
        return GetBool(MonthCardKey, "state");
    }

    public void SetMonthCardGiftState(bool state)
    {
        SetProperty(MonthCardKey, "state", state);
    }

    /// <summary>
    /// 月卡是否自动续费
    /// </summary>
    public bool GetMonthCardGiftAutoRenewState()
    {
        return GetBool(MonthCardKey, "autoRenew");
    }

    public void SetMonthCardGiftAutoRenewState(bool state)
    {
        SetProperty(MonthCardKey, "autoRenew", state);
    }

    /// <summary>
    /// 购买月卡的月份（1 到 12）
    /// </summary>
    public int GetBuyMonthCardDate()
    {
        // The month is stored as a plain integer; nothing here checks the 1 to 12 range.
        return GetInt(MonthCardKey, "buyMonth");
    }

    public void SetBuyMonthCardDate(int month)
    {
        SetProperty(MonthCardKey, "buyMonth", month);
    }

    /// <summary>
    /// 今天的月卡奖励是否已领取
    /// </summary>
    public bool GetMonthCardGiftRewardsState()
    {
        return GetBool(MonthCardKey, "rewardsState");
    }

    public void SetMonthCardGiftRewardsState(bool state)
    {
        SetProperty(MonthCardKey, "rewardsState", state);
    }

    /// <summary>
    /// 上次领取月卡奖励是几号（1 到 31）
    /// </summary>
    public int GetMonthCardGiftRewardsDate()
    {
        // Stored as a plain day number, with no month or year.
        return GetInt(MonthCardKey, "rewardsDay");
    }

    public void SetMonthCardGiftRewardsDate(int day)
    {
        SetProperty(MonthCardKey, "rewardsDay", day);
    }

    #endregion

    #region 礼包

    /// <summary>
    /// 新手礼包是否已购买
    /// </summary>
    public bool GetNewPlayerGiftState()
    {
        // Gift flags are stored as booleans and read back through GetBool, so a defaults file may
        // write them as true or "True".
        return GetBool(GiftKey, "newPlayerGift");
    }

    public void SetNewPlayerGiftState(bool state)
    {
        SetProperty(GiftKey, "newPlayerGift", state);
    }

    /// <summary>
    /// 畅享礼包是否弹出过（弹出过后主界面显示畅享礼包按钮）
    /// </summary>
    public bool GetIsShowedChangXiangGift()
    {
        return GetBool(GiftKey, "isShowedChangXiang");
    }

    /// <summary>
    /// 畅享礼包是否已购买
    /// </summary>
    public bool GetChangXiangGiftState()
    {
        return GetBool(GiftKey, "changXiang");
    }

    public void SetChangXiangGiftState(bool state)
    {
        SetProperty(GiftKey, "changXiang", state);
    }

    /// <summary>
    /// A 包的计费码
    /// </summary>
    public int GetATypeBagPayCode()
    {
        // This class has no setter for either bag's pay code, so both come from the save or the
        // defaults.
        return GetInt(GiftKey, "aBagPayCode");
    }

    /// <summary>
    /// C 包的计费码
    /// </summary>
    public int GetCTypeBagPayCode()
    {
        return GetInt(GiftKey, "cBagPayCode");
    }

    #endregion

    #region 补单

    /// <summary>
    /// 是否有未发放的订单（补单）
    /// </summary>
    public bool GetIsHasOrderReissue()
    {
        // The reissue row is read here, but only its reward flag has a setter in this class.
        return GetBool(OrderReissueKey, "isHas");
    }

    /// <summary>
    /// 补单的计费点 id（Pay.json 的 id）
    /// </summary>
    public int GetOrderReissuePayIndex()
    {
        return GetInt(OrderReissueKey, "payIndex");
    }

    /// <summary>
    /// 补单奖励是否已领取
    /// </summary>
    public bool GetIsGetOrderReissueReward()
    {
        return GetBool(OrderReissueKey, "isGetReward");
    }

    public void SetIsGetOrderReissueReward(bool state)
    {
        SetProperty(OrderReissueKey, "isGetReward", state);
    }

    #endregion

    #region 签到

    /// <summary>
    /// 今天是否已签到：上次签到的日期（yyyy-MM-dd）是今天
    /// </summary>
    public bool GetCurrentDaySignState()
    {
        // The check compares text, so the stored date must use the same yyyy-MM-dd form and the
        // local date. An empty lastDate never matches, which means not signed today.
        return GetString(SignKey, "lastDate") == DateTime.Now.ToString("yyyy-MM-dd");
    }

    #endregion

    #region 任务

    /// <summary>
    /// 当前任务 id（Task.json 的 id）
    /// </summary>
    public int GetCurrentTaskId()
    {
        // Task state is read-only in this class; no task column has a setter here.
        return GetInt(TaskKey, "currentId");
    }

    /// <summary>
    /// 当前任务的目标数量
    /// </summary>
    public int GetCurrentTaskTargetCount()
    {
        return GetInt(TaskKey, "targetCount");
    }

    /// <summary>
    /// 当前任务是否完成
    /// </summary>
    public bool GetCurrentTaskFinishState()
    {
        return GetBool(TaskKey, "currentFinish");
    }

    /// <summary>
    /// 所有任务是否完成
    /// </summary>
    public bool GetAllTaskFinishState()
    {
        return GetBool(TaskKey, "allFinish");
    }

    /// <summary>
    /// 任务大奖是否已领取
    /// </summary>
    public bool GetIsGetedSupperReward()
    {
        return GetBool(TaskKey, "getedSupperReward");
    }

    #endregion

    #region 兑换码

    /// <summary>
    /// 玩家已兑换过的兑换码
    /// </summary>
    public string[] GetExchangeCode()
    {
        // Splits the same '|'-joined list that AddExchangeCode extends into its codes.
        return ConvertTool.StringToAnyTypeArray<string>(GetString(ExchangeCodeKey, "list"), '|');
    }

    /// <summary>
    /// 记下一个已兑换的兑换码
    /// </summary>
    public void AddExchangeCode(string code)
    {
        string list = GetString(ExchangeCodeKey, "list");
        // Example: an empty list becomes "A", and adding "B" then gives "A|B", so no leading
        // separator appears.
        SetProperty(ExchangeCodeKey, "list", string.IsNullOrEmpty(list) ? code : list + "|" + code);
    }

    #endregion
}
