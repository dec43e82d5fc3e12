/*
 * One shop tile. Init(id) looks up the pay id, title, price, icon and pay code from the shop and
 * pay tables; for ids below 8 it also reads the prop type and count. OnClick branches on the
 * second-confirm flag. With it on, ids below 8 open the confirm panel with the pay code, ids 8 and
 * 9 open gift panels, and an Activate event is logged. With it off, ids 8 and 9 open the gift
 * panels, any other id pays directly, and a Click event is logged. A "Success" pay result adds the
 * stored props and logs a Pay event.
 */
using UnityEngine;
using UnityEngine.UI;
using PayBuild;

public class ShopItem : MonoBehaviour{

    public Text titleText;
    public Text costText;
    public Image propIconImage;

    /// <summary>
    /// Set only for ids below 8; other tiles keep 0 and the default PropType.
    /// </summary>
    int propCount;
    PropType propType;
    /// <summary>
    /// Pay code passed to the confirm panel or to PayBuildPayManage.Pay.
    /// </summary>
    int paycode;

    /// <summary>
    /// Shop row id given to Init; OnClick and the event helpers branch on it.
    /// </summary>
    int idIndex;

    public void Init(int id)
    {
        // The shop row maps to a pay id, which keys the title, price and pay code in PayData.
        int curPayId = SingletonBase<AndroidShopData>.Instance.GetPayId(id);
        idIndex = id;
        titleText.text = SingletonBase< PayData >.Instance.GetDesc(curPayId);
        // Rows 8 and up skip the prop lookup; OnClick routes ids 8 and 9 to gift panels instead of
        // paying for props.
        if (id < 8)
        {
            propCount = SingletonBase<AndroidShopData>.Instance.GetNumber(id);
            propType = SingletonBase<PropTypeData>.Instance.GetPropType(SingletonBase<AndroidShopData>.Instance.GetPropId(id));
        }
        // Price is shown as the cost followed by the currency suffix.
        costText.text = SingletonBase< PayData >.Instance.GetCost(curPayId).ToString() + "元";
        propIconImage.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<AndroidShopData>.Instance.GetIconName(id));
        // SetNativeSize resizes the image to the sprite's pixel size, so icons of different sizes
        // keep their own dimensions.
        propIconImage.SetNativeSize();
        paycode = SingletonBase< PayData >.Instance.GetPayCode(SingletonBase<AndroidShopData>.Instance.GetPayId(id));
    }
	
	public void OnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);

        // When the pay config flag is set, packs go through ShopSecondSurePanel instead of paying
        // at once.
        if (SingletonBase<PayJsonData>.Instance.GetShopSecondSureState())
        {
            if(idIndex < 8)
            {
                ShopSecondSurePanel.Instance.InitData(paycode);
                UIManager.Instance.ShowPanel(PanelType.ShopSecondSurePanel);
            }
            else
            {
                if (idIndex == 8)
                    UIManager.Instance.ShowPanel(PanelType.UpgradeGiftPanel);
                else if (idIndex == 9)
                    UIManager.Instance.ShowPanel(PanelType.NewPlayerGiftPanel);
            }
            // Logged for every tile on this path; ids outside 1 to 9 send nothing.
            CollectInfoActivateEventFun(idIndex);
        }else
        {
            if (idIndex == 8)
                UIManager.Instance.ShowPanel(PanelType.UpgradeGiftPanel);
            else if (idIndex == 9)
                UIManager.Instance.ShowPanel(PanelType.NewPlayerGiftPanel);
            else
                PayBuildPayManage.Instance.Pay(paycode, PayCallback);
            // Click events cover only ids 1 to 7, so gift tiles log nothing here.
            CollectInfoClickEventFun(idIndex);
        }
    }

    /// <summary>
    /// 支付回调
    /// </summary>
    /// <param name="result"></param>
    void PayCallback(string result)
    {
        // Any result other than exactly Success grants nothing; propType and propCount come from
        // Init for this row.
        if (result.CompareTo("Success") == 0)
        {
            SingletonBase<PlayerData>.Instance.AddPropNum(propType,propCount);
            CollectInfoPayEventFun(idIndex);
        }
    }

    /// <summary>
    /// Maps ids 1 to 9 to their gift event types, each tagged with the player's score multiple as
    /// Level; other ids send nothing.
    /// </summary>
    void CollectInfoActivateEventFun(int index)
    {
        switch (index)
        {
            case 1:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_18Key, GiftEventType.Activate, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
            case 2:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_125Key, GiftEventType.Activate, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
            case 3:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_325Key, GiftEventType.Activate, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
            case 4:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_700Key, GiftEventType.Activate, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
            case 5:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_80Crystal, GiftEventType.Activate, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
            case 6:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_160Crystal, GiftEventType.Activate, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
            case 7:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_240Crystal, GiftEventType.Activate, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
            case 8:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_UpgradeGift, GiftEventType.Activate, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
            case 9:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_NewPlayerGet, GiftEventType.Activate, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
        }
    }

    /// <summary>
    /// Same mapping for click events, limited to ids 1 to 7.
    /// </summary>
    void CollectInfoClickEventFun(int index)
    {
        switch (index)
        {
            case 1:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_18Key, GiftEventType.Click, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
            case 2:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_125Key, GiftEventType.Click, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
            case 3:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_325Key, GiftEventType.Click, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
            case 4:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_700Key, GiftEventType.Click, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
            case 5:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_80Crystal, GiftEventType.Click, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
            case 6:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_160Crystal, GiftEventType.Click, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
            case 7:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_240Crystal, GiftEventType.Click, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
        }
    }


    /// <summary>
    /// Pay events for ids 1 to 7, sent only after a successful payment.
    /// </summary>
    void CollectInfoPayEventFun(int index)
    {
        switch (index)
        {
            case 1:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_18Key, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
            case 2:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_125Key, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
            case 3:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_325Key, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
            case 4:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_700Key, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
            case 5:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_80Crystal, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
            case 6:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_160Crystal, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
            case 7:
                CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_240Crystal, GiftEventType.Pay, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
                break;
        }
    }

}
