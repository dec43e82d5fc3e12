/*
 * Sends game events to the platform. The event name is the enum member's text, and gift events add
 * an underscore and an action. Flat key/value string arguments become a dictionary serialized to
 * JSON. Every event goes through Send, which calls the platform's "CollectInfo" activity with the
 * name and the JSON text. GetGiftEventType maps a pay point to the gift event to pass to
 * SendGiftEvent.
 */
using System.Collections.Generic;

/// <summary>
/// 数据统计：把游戏事件和它的参数发给平台
/// </summary>
public class CollectInfoEvent
{
    /// <summary>
    /// 统计事件；名字即发给平台的事件名
    /// </summary>
    public enum EventType
    {
        //广告
        AD_Reward,
        AD_Reward_Again,
        AD_Reborn,
        AD_Double_Up,
        AD_BuildingUpgrade,
        AD_Player_Upgrade,
        AD_Chest_Buy,
        AD_ChestFree_Get,
        AD_Chest_Open,
        //礼包
        Gift_NewPlayerGet,
        Gift_18Key,
        Gift_125Key,
        Gift_325Key,
        Gift_700Key,
        Gift_80Crystal,
        Gift_160Crystal,
        Gift_240Crystal,
        Gift_LimitedTimeGift,
        Gift_UpgradeGift,
        Gift_MonthCardGift,
        Gift_ChangXiangGift,
        //宝箱
        Chest_Buy,
        Chest_Open,
        Chest_OpenNow,
        ChestFree_Get,
        ChestPower_Open,
        //道具不足
        Coin_Less,
        Coin_LessBuy,
        Power_Less,
        //界面
        Ui_Rank,
        Ui_Chest,
        //关卡、引导
        Level_Quit,
        Guide,
    }

    /// <summary>
    /// 发送事件
    /// </summary>
    /// <param name="type">事件</param>
    /// <param name="args">参数，键值依次排列，如 "Level", "3"</param>
    public static void SendEvent(EventType type, params string[] args)
    {
        // The member name is sent as-is, so renaming an enum member changes the event name the
        // platform receives.
        Send(type.ToString(), args);
    }

    /// <summary>
    /// 发送礼包事件；事件名是礼包加上动作，如 Gift_18Key_Show
    /// </summary>
    /// <param name="type">礼包事件</param>
    /// <param name="giftEventType">展示、点击、支付或激活</param>
    /// <param name="args">参数，键值依次排列</param>
    public static void SendGiftEvent(EventType type, GiftEventType giftEventType, params string[] args)
    {
        // Example: Gift_125Key with Click is sent as "Gift_125Key_Click".
        Send(type.ToString() + "_" + giftEventType.ToString(), args);
    }

    /// <summary>
    /// 计费点对应的礼包事件
    /// </summary>
    public static EventType GetGiftEventType(PayType payType)
    {
        // NewPlayerGift, Null and any unlisted value all fall to the default.
        switch (payType)
        {
            case PayType.EighteenKey:
                return EventType.Gift_18Key;
            case PayType.OneHundredTwentyFiveKey:
                return EventType.Gift_125Key;
            case PayType.ThreeHundredTwentyFiveKey:
                return EventType.Gift_325Key;
            case PayType.SevenHundredKey:
                return EventType.Gift_700Key;
            case PayType.EightyCrystal:
                return EventType.Gift_80Crystal;
            case PayType.OneHundredSixtyCrystal:
                return EventType.Gift_160Crystal;
            case PayType.TwoHundredFortyCrystal:
                return EventType.Gift_240Crystal;
            case PayType.LimitedTimeGift:
                return EventType.Gift_LimitedTimeGift;
            case PayType.UpgradeGift:
                return EventType.Gift_UpgradeGift;
            case PayType.MonthCardGift:
                return EventType.Gift_MonthCardGift;
            case PayType.ChangXiangGift:
                return EventType.Gift_ChangXiangGift;
            default:
                return EventType.Gift_NewPlayerGet;
        }
    }

    /// <summary>
    /// The parameters go as one JSON object (key to value); a trailing key without a value is
    /// dropped.
    /// </summary>
    private static void Send(string eventName, string[] args)
    {
        Dictionary<string, object> paramDic = new Dictionary<string, object>();
        // An explicitly null array still sends the event, with an empty JSON object.
        if (args != null)
        {
            // Example: for {"Level", "3", "Score"}, i = 0 pairs Level with "3". At i = 2 the test
            // 3 < 3 fails, so "Score" is not sent.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                // A repeated key keeps its last value, because the indexer overwrites where Add
                // would throw. A null key throws.
                paramDic[args[i]] = args[i + 1];
            }
        }
        PlatformSetting.CallActivity("CollectInfo", eventName, MiniJSON.Json.Serialize(paramDic));
    }
}
