/*
 * Sells the new player gift: ShowPanel loads the gift through the base class and logs a show
 * event, the confirm button starts a payment with the inherited payCode, and a "Success" callback
 * grants the props, records the purchase, saves and hides the gift's shop entry before closing.
 * Cancel, close and back all just hide the panel.
 */
using PayBuild;
using UnityEngine;
using UnityEngine.UI;

public class NewPlayerGiftPanel : GiftBase {
    public static NewPlayerGiftPanel Instance;

    public Text cancleText;

    public override void InitPanel() {
        Instance = this;
        base.InitPanel();
        cancleText.text = "取消";
    }

    public override void ShowPanel() {
        base.ShowPanel();
        InitData(1);
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_NewPlayerGet, GiftEventType.Show, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
    }

    public void SureOnClick() {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        PayBuildPayManage.Instance.Pay(payCode, PayCallback);
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_NewPlayerGet, GiftEventType.Click, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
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
        UIManager.Instance.HidePanel(PanelType.NewPlayerGiftPanel);
    }

    private void PayCallback(string result) {
        // Any result other than the exact string "Success" leaves state unchanged and the panel
        // open.
        if(result.CompareTo("Success") == 0) {
            for(int i = propTypeArray.Length, j = i; i > 0; --i) {
                SingletonBase<PlayerData>.Instance.AddPropNum(SingletonBase<PropTypeData>.Instance.GetPropType(propTypeArray[j - i]), propCountArray[j - i]);
            }
            // Props are added before the purchase flags are set, and the single SaveData below
            // stores both together.
            SingletonBase<AutoGiftCheck>.Instance.CheckSaveABCBagBuyStae(giftType);
            SingletonBase<PlayerData>.Instance.SetNewPlayerGiftState(true);
            SingletonBase<PlayerData>.Instance.SaveData();
            // ShopPanel.Instance must already exist here, since the shop entry is hidden directly.
            ShopPanel.Instance.newPlayerGiftItem.SetActive(false);
            CloseOnClick();
            CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_NewPlayerGet, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
        }
    }
}
