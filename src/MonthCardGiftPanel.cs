/*
 * Sells the month card gift: showing the panel loads the gift through the base class and logs a
 * show event, the confirm button starts a payment with the inherited payCode, and a "Success"
 * callback grants the props, records the month card state in PlayerData, saves, switches the main
 * screen's month card button to its after-purchase look and closes. Any other payment result
 * changes nothing and leaves the panel open.
 */
using System;
using PayBuild;
using UnityEngine;

public class MonthCardGiftPanel : GiftBase {
    public GameObject Hint3Obj;

    public override void ShowPanel() {
        base.ShowPanel();
        InitData(11);
        // Hint3Obj is shown only for the ShenHe pay version type and hidden for every other type,
        // and this is set again on each show.
        if(PlatformSetting.Instance.PayVersionType == PayVersionItemType.ShenHe) {
            Hint3Obj.SetActive(true);
        } else {
            Hint3Obj.SetActive(false);
        }
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_MonthCardGift, GiftEventType.Show, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
    }

    public void SureOnClick() {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        PayBuildPayManage.Instance.Pay(payCode, PayCallback);
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_MonthCardGift, GiftEventType.Click, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
    }

    public override void Back() {
        base.Back();
        CloseOnClick();
    }

    public void CloseOnClick() {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.MonthCardGiftPanel);
    }

    public void InfoOnClick() {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.ShowPanel(PanelType.MonthCardInfoPanel);
    }

    private void PayCallback(string result) {
        // Only the exact string "Success" grants anything; a null result would throw here.
        if(result.CompareTo("Success") == 0) {
            SingletonBase<PlayerData>.Instance.SetMonthCardGiftState(true);
            SingletonBase<PlayerData>.Instance.SetMonthCardGiftAutoRenewState(true);
            // Only the month number (1–12) is stored, with no year; the rewards date below
            // likewise stores only the day of the month.
            SingletonBase<PlayerData>.Instance.SetBuyMonthCardDate(DateTime.Now.Month);
            // Children are found by the names BeforeGetBtn and AfterGetBtn, so if either is
            // renamed in the scene, Find returns null and this line throws.
            MaininterfacePanel.Instance.goMonthCardGiftBtn.transform.Find("BeforeGetBtn").gameObject.SetActive(false);
            MaininterfacePanel.Instance.goMonthCardGiftBtn.transform.Find("AfterGetBtn").gameObject.SetActive(true);
            // i counts down from the length while iMax - i walks the indices upward, e.g. length 3
            // reads indices 0, 1, 2; propCountArray needs at least as many entries as
            // propTypeArray.
            for(int i = propTypeArray.Length, iMax = i; i > 0; --i) {
                SingletonBase<PlayerData>.Instance.AddPropNum(SingletonBase<PropTypeData>.Instance.GetPropType(propTypeArray[iMax - i]), propCountArray[iMax - i]);
            }
            // The reward state and date are set together with the purchase, before the one
            // SaveData call, so the props just added count as today's reward.
            SingletonBase<PlayerData>.Instance.SetMonthCardGiftRewardsState(true);
            SingletonBase<PlayerData>.Instance.SetMonthCardGiftRewardsDate(DateTime.Now.Day);
            SingletonBase<PlayerData>.Instance.SaveData();
            CloseOnClick();
            CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_MonthCardGift, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
        }
    }
}
