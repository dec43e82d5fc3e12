/*
 * Explains the month card, writing its price from PayData into the title text when the panel is
 * initialised.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonthCardInfoPanel : PanelBase {
    public Text descTitileText;

    public override void InitPanel() {
        base.InitPanel();
        float cost = SingletonBase<PayData>.Instance.GetCost(PayType.MonthCardGift);
        // Every capital X in the title becomes the cost; once replaced, no X placeholder remains
        // for later calls.
        descTitileText.text = descTitileText.text.Replace("X", cost.ToString());
    }

    public void CloseOnClick() {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.MonthCardInfoPanel);
    }

    public override void Back() {
        base.Back();
        CloseOnClick();
    }
}
