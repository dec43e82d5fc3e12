/// <summary>
/// 界面类型；名字即 Resources/UI/Panel 下预设体的名字
/// </summary>
public enum PanelType
{
    MaininterfacePanel,
    GameUIPanel,
    BottomPartsPanel,
    CharacterDetailPanel,
    BuildingDetailPanel,
    TreasurePanel,
    TaskPanel,
    SettingPanel,
    PausePanel,
    ResurreecPanel,
    GameEndingScorePanel,
    RankingPanel,
    ShopPanel,
    UnlockBuildingPanel,
    ExchangeCodeRewardPanel,
    NickNameSettingPanel,
    RankingRulePanel,
    RankingRewardPanel,
    PropNotEnoughPanel,
    ShopSecondSurePanel,
    NewPlayerGiftPanel,
    UpgradeGiftPanel,
    LimitTimeGiftPanel,
    PropertyDisplayPanel,
    FreeCheckPointGift,
    MonthCardGiftPanel,
    MonthCardGiftRewardPanel,
    SignPanel,
    QuitGamePanel,
    ChangXiangGiftPanel,
    TreasureWinningPanel,
    VersionInfoPanel,
    MonthCardInfoPanel,
    AdvertisementRewardPanel,
    OrderReissueRewardPanel,
    WaitForPanel,
}

/// <summary>
/// 音效名字
/// </summary>
public enum SoundName
{
    ButtonClick,
    CloseBtClick,
    GameOver,
    GetEnergy,
    ScoreMultiAdd,
    SwitchScene,
}

/// <summary>
/// 发给平台的界面打点类型
/// </summary>
public enum ADPointType
{
    MainStart,
    MainEnd,
    SettingStart,
    SettingEnd,
    ShopStart,
    ShopEnd,
    PauseStart,
    PauseEnd,
    ResurrectStart,
    ResurrectEnd,
    TreasureStart,
    TreasureEnd,
    RankingStart,
    RankingEnd,
    UnlockBuildStart,
    UnlockBuildEnd,
    GiftStart,
    GiftEnd,
    Exit,
}

/// <summary>
/// 道具类型；数值即道具表（PropType.json）的 id。
/// 四种升级道具必须是 6 到 9：AdvertisementData 用 Random.Range(6, 10) 抽取
/// </summary>
public enum PropType
{
    Null = 0,
    Energy = 1,         //能量石
    Key = 2,            //钥匙
    Crystal = 3,        //能量水晶
    Magnet = 6,         //磁铁
    Shield = 7,         //护盾
    Aircraft = 8,       //飞行器
    DoubleEnergy = 9,   //双倍能量
}

/// <summary>
/// 计费点类型；数值即计费表（Pay.json）的 id（NewPlayerGiftPanel 用 1，MonthCardGiftPanel 用 11）
/// </summary>
public enum PayType
{
    Null = 0,
    NewPlayerGift = 1,
    EighteenKey = 2,
    OneHundredTwentyFiveKey = 3,
    ThreeHundredTwentyFiveKey = 4,
    SevenHundredKey = 5,
    EightyCrystal = 6,
    OneHundredSixtyCrystal = 7,
    TwoHundredFortyCrystal = 8,
    LimitedTimeGift = 9,
    UpgradeGift = 10,
    MonthCardGift = 11,
    ChangXiangGift = 12,
}

/// <summary>
/// 新手引导步骤，按引导出现的先后排列；0 是引导的第一步（UIGuide 在 step == 0 时重置步数计数）
/// </summary>
public enum GuideStep
{
    FirstEnterStartGame = 0,    //第一次进入，开始游戏
    GameStartOperation,         //局内开始提示
    GameLeftOperation,          //左
    GameRightOperation,         //右
    GameUpOperation,            //上
    GameDownOperation,          //下
    EnterBuildUpgrade,          //进入建筑升级
    BuildItemUpgrade,           //升级建筑
    EnterTreasure,              //进入宝箱
    OpenTreasure,               //开宝箱
    NowOpenTreasure,            //立即打开宝箱
    SecondStartGame,            //第二次开始游戏
    EnterCharacterUpgrade,      //进入角色升级
    PropUpgrade,                //道具升级
    Ranking,                    //排行榜
}

/// <summary>
/// 玩家输入类型
/// </summary>
public enum PlayerInputType
{
    Null,
    Click,
    Left,
    Right,
    Up,
    Down,
}

/// <summary>
/// 跑道
/// </summary>
public enum LaneType
{
    Left,
    Center,
    Right,
}

/// <summary>
/// 场景类型（赛道弯曲配置按它区分）；数值即场景序号（建筑表 Building.json 的 id）
/// </summary>
public enum SceneType
{
    Null = 0,
}

/// <summary>
/// 赛季段位；数值是排行服务器 season_dan 的值
/// </summary>
public enum SeasonDan
{
    Null = -1,
    King = 1,
    Diamond = 2,
    Gold = 3,
    Silver = 4,
    Bronze = 5,
}

/// <summary>
/// 排行榜显示类型
/// </summary>
public enum RankType
{
    Null,
    Hight,
    Season,
}

/// <summary>
/// 排行榜请求类型
/// </summary>
public enum RequestType
{
    Top,
    Season,
}

/// <summary>
/// 普通宝箱状态
/// </summary>
public enum NormalTreasureState
{
    Buy,                //购买
    Open,               //开始解锁
    RemianingTimeBuy,   //解锁中，可花钥匙立即打开
    Get,                //可领取
}

/// <summary>
/// 免费宝箱状态
/// </summary>
public enum FreeTreasureState
{
    RemianingTime,      //倒计时中
    Get,                //可领取
}

/// <summary>
/// 画面质量
/// </summary>
public enum DeviceQualityLevel
{
    Null,
    Low,
    Middle,
    High,
}

/// <summary>
/// 语言
/// </summary>
public enum LanguageType
{
    Chinese,
    English,
}

/// <summary>
/// SDK 渠道；None 为无渠道（返回键直接存档退出）
/// </summary>
public enum SDKChannelName
{
    None,
    Android,
}

/// <summary>
/// 计费版本；ShenHe 为审核版
/// </summary>
public enum PayVersionItemType
{
    Normal,
    ShenHe,
}

/// <summary>
/// 礼包打点事件类型
/// </summary>
public enum GiftEventType
{
    Show,
    Click,
    Pay,
    Activate,
}

/// <summary>
/// 礼包类型（A、C 包）
/// </summary>
public enum GiftType
{
    None,
    ABag,
    CBag,
}
