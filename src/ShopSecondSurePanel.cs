/*
 * Shows a purchase confirmation for one pay code and, when payment succeeds, grants its props,
 * saves and closes. InitData looks up the pay type, fills the title, hint, price and first prop
 * from the pay tables, and keeps the parsed prop arrays and the optional callback; ShowPanel then
 * sends a Show event. SureOnClick hands the pay code to the payment manager with PayCallback. On
 * "Success", PayCallback grants every prop, records the gift purchase, saves, sends a Pay event,
 * closes the panel and runs the stored callback once.
 */
using System;
using PayBuild;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商城二次确认界面：显示计费点的名称、价格和内容，确认后支付，支付成功发放内容
/// </summary>
public class ShopSecondSurePanel : PanelBase
{
    /// <summary>
    /// Set in InitPanel, so InitData can be called on this panel through Instance once it is
    /// initialized.
    /// </summary>
    public static ShopSecondSurePanel Instance;

    public Text titleText;
    public Text hintText;
    public Text costText;
    public Text propCountText;
    public Image propIconImage;

    private int payCode;
    private PayType payType;
    /// <summary>
    /// These are parallel arrays from GiftBase.ParseContent, where entry i of the count array is
    /// the amount for prop type i. They stay empty until InitData runs, so a payment result before
    /// that grants nothing.
    /// </summary>
    private int[] propTypeArray = new int[0];
    private int[] propCountArray = new int[0];
    private Action payCallback;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
    }

    /// <summary>
    /// 设置要确认的计费点，在 ShowPanel 之前调用
    /// </summary>
    /// <param name="payCode">计费码</param>
    /// <param name="callback">支付成功后的回调（道具不足推荐礼包时传入）</param>
    public void InitData(int payCode, Action callback = null)
    {
        this.payCode = payCode;
        // Each call replaces the callback, so one left by an earlier offer never fires for this one.
        payCallback = callback;
        payType = SingletonBase<AutoGiftCheck>.Instance.GetPayType(payCode);
        titleText.text = SingletonBase<PayData>.Instance.GetDesc((int)payType);
        hintText.text = SingletonBase<PayJsonData>.Instance.GetHint2(payType.ToString());
        // The price shows as the cost followed by 元, so a cost of 6 reads "6元".
        costText.text = SingletonBase<PayData>.Instance.GetCost((int)payType).ToString() + "元";

        GiftBase.ParseContent(SingletonBase<PayJsonData>.Instance.GetContent(payType.ToString()), out propTypeArray, out propCountArray);
        // Key and crystal packs hold one prop; the first one is what the panel shows.
        if (propTypeArray.Length > 0)
        {
            propCountText.text = "X" + propCountArray[0];
            propIconImage.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<PropTypeData>.Instance.GetPropIconName(propTypeArray[0]));
            propIconImage.SetNativeSize();
        }
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.GetGiftEventType(payType), GiftEventType.Show, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
    }

    /// <summary>
    /// 确认购买
    /// </summary>
    public void SureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        PayBuildPayManage.Instance.Pay(payCode, PayCallback);
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.GetGiftEventType(payType), GiftEventType.Click, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
    }

    public void CancleOnClick()
    {
        CloseOnClick();
    }

    public override void Back()
    {
        base.Back();
        CloseOnClick();
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.ShopSecondSurePanel);
    }

    /// <summary>
    /// 支付回调：只有 "Success" 发放内容
    /// </summary>
    private void PayCallback(string result)
    {
        // Any result string other than exactly "Success" returns here, granting nothing and
        // leaving the stored callback in place.
        if (result.CompareTo("Success") != 0)
        {
            return;
        }
        for (int i = 0; i < propTypeArray.Length; i++)
        {
            SingletonBase<PlayerData>.Instance.AddPropNum(SingletonBase<PropTypeData>.Instance.GetPropType(propTypeArray[i]), propCountArray[i]);
        }
        SingletonBase<AutoGiftCheck>.Instance.CheckSaveABCBagBuyStae(SingletonBase<AutoGiftCheck>.Instance.GetGiftType(payCode));
        SingletonBase<PlayerData>.Instance.SaveData();
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.GetGiftEventType(payType), GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
        // Closing first gives the panel below its focus back (a paused revive resumes) before the
        // caller's callback runs.
        CloseOnClick();
        if (payCallback != null)
        {
            // The callback is cleared before it runs. A callback that calls InitData again keeps
            // its new callback, and a repeated success result cannot run the old one twice.
            Action callback = payCallback;
            payCallback = null;
            callback();
        }
    }
}
