/*
 * Grants a reward for an earlier order without a new payment: InitData looks up the pay type for
 * the reissue index stored in PlayerData, loads its title, hint and content from PayJsonData, and
 * shows the props in the container matching their count (one to four). The confirm button records
 * that the reissue reward was taken and runs PayCallback with "Success", which adds the props,
 * saves, applies the extra state of the month card and ChangXiang gifts, sends that type's gift
 * event and closes. InitData runs from InitPanel, so the reward shown is the one stored at
 * initialisation.
 */
using PayBuild;
using System;
using UnityEngine;
using UnityEngine.UI;

public class OrderReissueRewardPanel : PanelBase {
    public static OrderReissueRewardPanel Instance = null;

    [Header("通用")]
    public Text hint1Text;
    public Text hint2Text;
    /// <summary>
    /// Filled by InitData and read by PayCallback; both arrays always get one entry per content
    /// segment.
    /// </summary>
    public int[] propCountArray;
    public int[] propTypeArray;

    [Header("单一奖品")]
    public GameObject goOneContainer;
    public Text propCountText;
    public Image propImage;

    [Header("两个奖品")]
    public GameObject goTwoContainer;
    public Text[] twoGiftPropCountText;
    public Image[] twoGiftPropImage;

    [Header("三个奖品")]
    public GameObject goThreeContainer;
    public Text[] threeGiftPropCountText;
    public Image[] threeGiftPropImage;

    [Header("四个奖品")]
    public GameObject goFourContainer;
    public Text[] fourGiftPropCountText;
    public Image[] fourGiftPropImage;

    /// <summary>
    /// Holds this default until InitData replaces it with the type for the stored reissue index.
    /// </summary>
    private PayType mPayType = PayType.NewPlayerGift;

    public override void InitPanel() {
        Instance = this;
        base.InitPanel();
        // All four containers are hidden first because InitData only ever turns one on and never
        // hides any.
        goOneContainer.SetActive(false);
        goTwoContainer.SetActive(false);
        goThreeContainer.SetActive(false);
        goFourContainer.SetActive(false);
        InitData();
    }

    public override void ShowPanel() {
        base.ShowPanel();
    }

    public override void HidePanel() {
        base.HidePanel();
    }

    public void SureOnClick() {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // The reissue flag is set before granting; no payment request is made, and the literal
        // "Success" means PayCallback's grant branch always runs.
        SingletonBase<PlayerData>.Instance.SetIsGetOrderReissueReward(true);
        PayCallback("Success");
    }

    public void CancleOnClick() {
        CloseOnClick();
    }

    public override void Back() {
        base.Back();
        CloseOnClick();
    }

    public void CloseOnClick() {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.OrderReissueRewardPanel);
    }

    private void PayCallback(string result) {
        if(result.CompareTo("Success") == 0) {
            // Indices run from 0 to length − 1 through iMax - i; with three entries, i = 3, 2, 1
            // reads indices 0, 1, 2.
            for(int i = propTypeArray.Length, iMax = i; i > 0; --i) {
                SingletonBase<PlayerData>.Instance.AddPropNum(SingletonBase<PropTypeData>.Instance.GetPropType(propTypeArray[iMax - i]), propCountArray[iMax - i]);
            }
            // Props are saved here for every type; the month card and ChangXiang cases save again
            // after their own state changes.
            SingletonBase<PlayerData>.Instance.SaveData();
            // Each listed case sends the gift event for its own pay type; a type not listed gets
            // only the props.
            switch(mPayType) {
                case PayType.NewPlayerGift:
                    CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_NewPlayerGet, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                    break;
                case PayType.EighteenKey:
                    CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_18Key, GiftEventType.Show, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                    break;
                case PayType.OneHundredTwentyFiveKey:
                    CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_125Key, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                    break;
                case PayType.ThreeHundredTwentyFiveKey:
                    CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_325Key, GiftEventType.Show, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                    break;
                case PayType.SevenHundredKey:
                    CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_700Key, GiftEventType.Show, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                    break;
                case PayType.EightyCrystal:
                    CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_80Crystal, GiftEventType.Show, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                    break;
                case PayType.OneHundredSixtyCrystal:
                    CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_160Crystal, GiftEventType.Show, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                    break;
                case PayType.TwoHundredFortyCrystal:
                    CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_240Crystal, GiftEventType.Show, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                    break;
                case PayType.LimitedTimeGift:
                    CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_LimitedTimeGift, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                    break;
                case PayType.UpgradeGift:
                    CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_UpgradeGift, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                    break;
                case PayType.MonthCardGift:
                    // Records the same state as a month card purchase: bought state, auto-renew,
                    // the purchase month (1–12, no year) and today's day of the month as the
                    // reward date.
                    SingletonBase<PlayerData>.Instance.SetMonthCardGiftState(true);
                    SingletonBase<PlayerData>.Instance.SetMonthCardGiftAutoRenewState(true);
                    SingletonBase<PlayerData>.Instance.SetBuyMonthCardDate(DateTime.Now.Month);
                    SingletonBase<PlayerData>.Instance.SetMonthCardGiftRewardsState(true);
                    SingletonBase<PlayerData>.Instance.SetMonthCardGiftRewardsDate(DateTime.Now.Day);
                    SingletonBase<PlayerData>.Instance.SaveData();
                    // Children named BeforeGetBtn and AfterGetBtn must exist under the main
                    // screen's month card button, or Find returns null and this throws.
                    MaininterfacePanel.Instance.goMonthCardGiftBtn.transform.Find("BeforeGetBtn").gameObject.SetActive(false);
                    MaininterfacePanel.Instance.goMonthCardGiftBtn.transform.Find("AfterGetBtn").gameObject.SetActive(true);
                    CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_MonthCardGift, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                    break;
                case PayType.ChangXiangGift:
                    SingletonBase<PlayerData>.Instance.SetChangXiangGiftState(true);
                    SingletonBase<PlayerData>.Instance.SaveData();
                    // MaininterfacePanel.Instance must exist here, since the ChangXiang button is
                    // hidden directly.
                    MaininterfacePanel.Instance.goChangXiangGiftBtn.SetActive(false);
                    CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_ChangXiangGift, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                    break;
                default:
                    break;
            }
            CloseOnClick();
        }
    }

    public void InitData() {
        // The stored reissue index goes through PayData to get the pay type, whose name is then
        // the key for every PayJsonData lookup.
        mPayType = SingletonBase<PayData>.Instance.GetPayType(SingletonBase<PlayerData>.Instance.GetOrderReissuePayIndex());
        hint1Text.text = SingletonBase<PayJsonData>.Instance.GetTitle(mPayType.ToString());
        hint2Text.text = SingletonBase<PayJsonData>.Instance.GetHint2(mPayType.ToString());
        // Content has the form type*count|type*count; e.g. "2*100|5*3" gives two entries, so
        // goTwoContainer is shown with texts "X100" and "X3".
        string original = SingletonBase<PayJsonData>.Instance.GetContent(mPayType.ToString());
        string[] array = ConvertTool.StringToAnyTypeArray<string>(original, '|');
        propCountArray = new int[array.Length];
        propTypeArray = new int[array.Length];
        for(int i = 0; i < propTypeArray.Length; i++) {
            string[] subArray = ConvertTool.StringToAnyTypeArray<string>(array[i], '*');
            propTypeArray[i] = Int32.Parse(subArray[0]);
            propCountArray[i] = Int32.Parse(subArray[1]);
            // The container is chosen by the total entry count, not by i, and slot i of that
            // container gets entry i; the container's SetActive call repeats on every pass with no
            // further effect.
            switch(array.Length) {
                case 1:
                    goOneContainer.SetActive(true);
                    propCountText.text = "X" + subArray[1];
                    propImage.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<PropTypeData>.Instance.GetPropIconName(propTypeArray[i]));
                    break;
                case 2:
                    goTwoContainer.SetActive(true);
                    // Each slot array must have at least as many entries as its container's count,
                    // e.g. two for the two-gift arrays.
                    twoGiftPropCountText[i].text = "X" + subArray[1];
                    twoGiftPropImage[i].sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<PropTypeData>.Instance.GetPropIconName(propTypeArray[i]));
                    break;
                case 3:
                    goThreeContainer.SetActive(true);
                    threeGiftPropCountText[i].text = "X" + subArray[1];
                    threeGiftPropImage[i].sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<PropTypeData>.Instance.GetPropIconName(propTypeArray[i]));
                    break;
                case 4:
                    goFourContainer.SetActive(true);
                    fourGiftPropCountText[i].text = "X" + subArray[1];
                    fourGiftPropImage[i].sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<PropTypeData>.Instance.GetPropIconName(propTypeArray[i]));
                    break;
                // With more than four entries no container is shown, yet every entry is still
                // stored and granted by PayCallback.
                default:
                    break;
            }
        }
    }
}
