/*
 * Decides when the A and C bags, whose pay codes are kept in the player save, pop up. At the third
 * checkpoint of a run, CheckPointGift picks a random available bag into pendingBag, and
 * CheckPopGift hands it to the main screen once the character upgrade guide is done. TreasureGift
 * pops the C bag directly when keys are short. A reported purchase marks the bag bought for this
 * launch and, if it is the bag currently popped, sends a pay statistic. All this state is in
 * memory only, so it starts empty on each launch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 自动弹出礼包检查。A 包、C 包是玩家存档里记着计费码的两个礼包：
/// 局内途经一定数目的检查点时随机选一个，回到主界面时弹出；在宝箱界面钥匙不够时弹出 C 包（每次启动一次）。
/// 买过的包本次启动内不再弹出；一次性礼包（新手、月卡、畅享）玩家已有时也不弹。
/// </summary>
public class AutoGiftCheck : SingletonBase<AutoGiftCheck>
{
    /// <summary>
    /// 一局中途经第几个检查点时触发礼包
    /// </summary>
    private const int giftCheckPointCount = 3;
    /// <summary>
    /// 钥匙少于它（立即打开一个普通宝箱的花费）时，宝箱界面弹出礼包
    /// </summary>
    private const int treasureGiftKeyCount = 36;

    /// <summary>
    /// 检查点选中、等回到主界面再弹出的包
    /// </summary>
    private GiftType pendingBag = GiftType.None;
    /// <summary>
    /// 当前弹出的包（弹出时设置）；买下它时另发一条带包名的支付统计
    /// </summary>
    private GiftType curBagFlag = GiftType.None;
    /// <summary>
    /// 本次启动内已购买的包
    /// </summary>
    private List<GiftType> boughtBagList = new List<GiftType>();
    /// <summary>
    /// 本次启动内宝箱界面是否已弹过礼包
    /// </summary>
    private bool isTreasureGiftShowed;

    /// <summary>
    /// 途经检查点：一局中第 giftCheckPointCount 个检查点随机选一个可买的包，回到主界面时弹出
    /// </summary>
    public void CheckPointGift()
    {
        // CheckPointProp raises checkPointCount after this call, so the checkpoint just passed is
        // checkPointCount + 1.
        if (SingletonBase<GameData>.Instance.checkPointCount + 1 != giftCheckPointCount)
        {
            // With giftCheckPointCount 3, this fires when checkPointCount is 2 at call time, which
            // is the third checkpoint; later checkpoints do not pass it.
            return;
        }
        if (pendingBag != GiftType.None)
        {
            // A bag already waiting is kept, not replaced by a new pick.
            return;
        }
        List<GiftType> bagList = new List<GiftType>();
        if (IsBagAvailable(GiftType.ABag))
        {
            bagList.Add(GiftType.ABag);
        }
        if (IsBagAvailable(GiftType.CBag))
        {
            bagList.Add(GiftType.CBag);
        }
        if (bagList.Count == 0)
        {
            return;
        }
        // The integer Random.Range excludes its maximum, so with two bags each index 0 or 1 is
        // equally likely.
        pendingBag = bagList[UnityEngine.Random.Range(0, bagList.Count)];
    }

    /// <summary>
    /// 宝箱界面获得焦点：宝箱引导完成后，钥匙不够立即开箱时弹出 C 包（每次启动一次）
    /// </summary>
    public void TreasureGift()
    {
        // Once per start: the gift panel's closing gives the treasure panel focus again, which
        // must not pop the gift a second time.
        if (isTreasureGiftShowed)
        {
            return;
        }
        // Returning before the flag is set means a later focus can still pop the gift once the
        // treasure guide is done.
        if (!SingletonBase<PlayerData>.Instance.GetUIGuideNowOpenTreasureState())
        {
            return;
        }
        // With 35 keys and an available C bag the gift pops; with 36 or more nothing happens and
        // the flag stays unset.
        if (SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key) >= treasureGiftKeyCount || !IsBagAvailable(GiftType.CBag))
        {
            return;
        }
        isTreasureGiftShowed = true;
        int payCode = GetBagPayCode(GiftType.CBag);
        PanelType panelType = GetGiftPanelType(GetPayType(payCode));
        // Only the shop confirm panel needs the pay code before it opens; gift panels are shown
        // without it.
        if (panelType == PanelType.ShopSecondSurePanel)
        {
            ShopSecondSurePanel.Instance.InitData(payCode);
        }
        // The flag is set before the panel shows, so a purchase made from this popup counts as a
        // popup sale.
        SetABCBagFlag(GiftType.CBag);
        UIManager.Instance.ShowPanel(panelType);
        CollectInfoEventFun(payCode);
    }

    /// <summary>
    /// 主界面自动弹出的礼包：计费码到礼包界面。角色升级引导完成前不弹。
    /// </summary>
    public List<Dictionary<int, PanelType>> CheckPopGift()
    {
        List<Dictionary<int, PanelType>> list = new List<Dictionary<int, PanelType>>();
        // The result is an empty list, never null. pendingBag is kept while the upgrade guide is
        // unfinished, so the bag pops on a later return.
        if (pendingBag == GiftType.None || !SingletonBase<PlayerData>.Instance.GetUIGuideCharacterUpgradeState())
        {
            return list;
        }
        // The pending bag is handed out once; a bag bought or gone since the checkpoint is dropped.
        GiftType bag = pendingBag;
        pendingBag = GiftType.None;
        if (IsBagAvailable(bag))
        {
            int payCode = GetBagPayCode(bag);
            Dictionary<int, PanelType> dic = new Dictionary<int, PanelType>();
            // The single entry is keyed by the pay code, the same key CollectInfoEventFun expects.
            dic.Add(payCode, GetGiftPanelType(GetPayType(payCode)));
            list.Add(dic);
        }
        return list;
    }

    /// <summary>
    /// 记下当前弹出的是哪个包
    /// </summary>
    public void SetABCBagFlag(GiftType type)
    {
        curBagFlag = type;
    }

    /// <summary>
    /// 礼包购买成功：是 A 包或 C 包时记为已购买，本次启动内不再弹出
    /// </summary>
    /// <param name="type">买下的礼包的类型</param>
    public void CheckSaveABCBagBuyStae(GiftType type)
    {
        if (type == GiftType.None)
        {
            return;
        }
        if (!boughtBagList.Contains(type))
        {
            boughtBagList.Add(type);
        }
        // A pending bag bought before the main screen pops it is dropped.
        if (pendingBag == type)
        {
            pendingBag = GiftType.None;
        }
        // Bought while popped: the pop itself sold it, which the statistics count apart.
        if (curBagFlag == type)
        {
            curBagFlag = GiftType.None;
            PayType payType = GetPayType(GetBagPayCode(type));
            CollectInfoEvent.SendGiftEvent(CollectInfoEvent.GetGiftEventType(payType), GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString(), "Bag", type.ToString());
        }
    }

    /// <summary>
    /// 自动弹出的礼包的统计：A 包、C 包发送礼包激活事件，其他键（月卡奖励、签到等）不发
    /// </summary>
    /// <param name="key">弹出项的键：计费码，或其他界面的负数键</param>
    public void CollectInfoEventFun(int key)
    {
        GiftType bag = GetGiftType(key);
        if (bag == GiftType.None)
        {
            return;
        }
        PayType payType = GetPayType(key);
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.GetGiftEventType(payType), GiftEventType.Activate, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString(), "Bag", bag.ToString());
    }

    /// <summary>
    /// 计费码对应的计费点类型；不是任何计费点时为 Null
    /// </summary>
    public PayType GetPayType(int payCode)
    {
        // PayType values are checked in declaration order, and the first whose table pay code
        // matches wins.
        foreach (PayType type in Enum.GetValues(typeof(PayType)))
        {
            if (type == PayType.Null)
            {
                continue;
            }
            // PayType values are the pay table's row ids.
            if (SingletonBase<PayData>.Instance.GetPayCode((int)type) == payCode)
            {
                return type;
            }
        }
        return PayType.Null;
    }

    /// <summary>
    /// 计费码是 A 包、C 包还是都不是
    /// </summary>
    public GiftType GetGiftType(int payCode)
    {
        // A is checked first, so if both saved codes are equal the result is ABag.
        if (payCode == SingletonBase<PlayerData>.Instance.GetATypeBagPayCode())
        {
            return GiftType.ABag;
        }
        if (payCode == SingletonBase<PlayerData>.Instance.GetCTypeBagPayCode())
        {
            return GiftType.CBag;
        }
        return GiftType.None;
    }

    /// <summary>
    /// 计费点用哪个界面出售：礼包有自己的界面，钥匙和水晶由商城二次确认界面出售
    /// </summary>
    public PanelType GetGiftPanelType(PayType type)
    {
        switch (type)
        {
            case PayType.NewPlayerGift:
                return PanelType.NewPlayerGiftPanel;
            case PayType.LimitedTimeGift:
                return PanelType.LimitTimeGiftPanel;
            case PayType.UpgradeGift:
                return PanelType.UpgradeGiftPanel;
            case PayType.MonthCardGift:
                return PanelType.MonthCardGiftPanel;
            case PayType.ChangXiangGift:
                return PanelType.ChangXiangGiftPanel;
            default:
                return PanelType.ShopSecondSurePanel;
        }
    }

    private int GetBagPayCode(GiftType type)
    {
        if (type == GiftType.ABag)
        {
            return SingletonBase<PlayerData>.Instance.GetATypeBagPayCode();
        }
        if (type == GiftType.CBag)
        {
            return SingletonBase<PlayerData>.Instance.GetCTypeBagPayCode();
        }
        return 0;
    }

    /// <summary>
    /// 包可以弹出：计费码是计费点，本次启动没买过，一次性礼包玩家还没有
    /// </summary>
    private bool IsBagAvailable(GiftType type)
    {
        PayType payType = GetPayType(GetBagPayCode(type));
        // A bag whose code matches no pay row, or that was bought this launch, never pops.
        if (payType == PayType.Null || boughtBagList.Contains(type))
        {
            return false;
        }
        switch (payType)
        {
            // For one-time gifts a true state means the player already owns it, so the bag is
            // withheld.
            case PayType.NewPlayerGift:
                return !SingletonBase<PlayerData>.Instance.GetNewPlayerGiftState();
            case PayType.MonthCardGift:
                return !SingletonBase<PlayerData>.Instance.GetMonthCardGiftState();
            case PayType.ChangXiangGift:
                return !SingletonBase<PlayerData>.Instance.GetChangXiangGiftState();
            default:
                // Every other type, such as keys, crystals, limited-time or upgrade gifts, may pop
                // again on each launch until bought.
                return true;
        }
    }
}
