/// <summary>
/// 道具不足时的礼包推荐：按计费点打开对应的礼包界面（钥匙、水晶由商城二次确认界面出售）
/// </summary>
public class PropNotEnoughGift : SingletonBase<PropNotEnoughGift>
{
    /// <summary>
    /// 推荐礼包
    /// </summary>
    /// <param name="type">计费点</param>
    /// <param name="callback">购买成功后的回调；只有二次确认界面出售的计费点会回调</param>
    public void ShowGift(PayType type, System.Action callback = null)
    {
        PanelType panelType = SingletonBase<AutoGiftCheck>.Instance.GetGiftPanelType(type);
        if (panelType == PanelType.ShopSecondSurePanel)
        {
            // PayType values are the pay table's row ids.
            ShopSecondSurePanel.Instance.InitData(SingletonBase<PayData>.Instance.GetPayCode((int)type), callback);
        }
        UIManager.Instance.ShowPanel(panelType);
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.GetGiftEventType(type), GiftEventType.Activate, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
    }
}
