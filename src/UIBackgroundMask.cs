/*
 * Keeps a single semi-transparent black mask and places it directly behind whichever popup panel
 * is being shown; for full-screen panels it hides the mask. Init must run before Show, because
 * Show moves the object that Init creates. Show finds the panel in UIManager's panel dictionary by
 * its type.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 弹窗背景遮罩：弹出窗口显示时，在它背后放一层半透明黑色遮罩
/// </summary>
public class UIBackgroundMask : MonoSingletonBase<UIBackgroundMask>
{
    /// <summary>
    /// 遮罩物体
    /// </summary>
    public GameObject maskObj;

    readonly Color maskColor = new Color(0, 0, 0, 0.6f);

    /// <summary>
    /// 初始化：在背景画布下建立遮罩并隐藏
    /// </summary>
    public new void Init()
    {
        // The component itself moves under the background canvas. The mask starts there as its
        // child, but Show later reparents it next to the panel.
        transform.SetParent(UIManager.Instance.canvasList[(int)UIManager.CanvasType.BackGroundCanvas]);
        maskObj = new GameObject("BackgroundMask");
        Image maskImage = maskObj.AddComponent<Image>();
        maskImage.color = maskColor;
        maskObj.transform.SetParent(transform);
        maskObj.SetActive(false);
    }

    /// <summary>
    /// 按要显示的界面放置遮罩：弹窗背后显示遮罩，全屏界面不要遮罩
    /// </summary>
    public void Show(PanelType panelType)
    {
        if (!IsPopupPanel(panelType))
        {
            maskObj.SetActive(false);
            return;
        }
        Transform panelTran = UIManager.Instance.m_PanelDict[panelType].transform;
        Transform maskTran = maskObj.transform;
        maskTran.SetParent(panelTran.parent);
        // Moving the mask to last first means the panel's index is read with the mask out of its
        // way. Setting the mask to that index pushes the panel one place later, so the panel draws
        // over the mask. For example, with the panel at 3 of 5 children, the mask goes to 5, then
        // to 3, and the panel moves to 4.
        maskTran.SetAsLastSibling();
        maskTran.SetSiblingIndex(panelTran.GetSiblingIndex());
        maskObj.SetActive(true);
    }

    /// <summary>
    /// 是否为弹出窗口（显示在其他界面之上、需要遮罩的界面）
    /// </summary>
    private bool IsPopupPanel(PanelType panelType)
    {
        switch (panelType)
        {
            case PanelType.TaskPanel:
            case PanelType.PausePanel:
            case PanelType.ResurreecPanel:
            case PanelType.ExchangeCodeRewardPanel:
            case PanelType.NickNameSettingPanel:
            case PanelType.RankingRulePanel:
            case PanelType.RankingRewardPanel:
            case PanelType.PropNotEnoughPanel:
            case PanelType.ShopSecondSurePanel:
            case PanelType.NewPlayerGiftPanel:
            case PanelType.UpgradeGiftPanel:
            case PanelType.LimitTimeGiftPanel:
            case PanelType.FreeCheckPointGift:
            case PanelType.MonthCardGiftPanel:
            case PanelType.MonthCardGiftRewardPanel:
            case PanelType.SignPanel:
            case PanelType.QuitGamePanel:
            case PanelType.ChangXiangGiftPanel:
            case PanelType.TreasureWinningPanel:
            case PanelType.VersionInfoPanel:
            case PanelType.MonthCardInfoPanel:
            case PanelType.AdvertisementRewardPanel:
            case PanelType.OrderReissueRewardPanel:
                return true;
            default:
                return false;
        }
    }
}
