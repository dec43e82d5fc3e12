/*
 * Top bar panel that exposes itself through a static Instance, moves itself to the canvas of
 * whichever panel is shown, and opens the shop from its button.
 */
using UnityEngine;

/// <summary>
/// UI 顶部面板（道具显示栏），带商店按钮
/// </summary>
public class ProppertyDisplayPanel : PanelBase
{
    public static ProppertyDisplayPanel Instance;

    /// <summary>
    /// 商店按钮，商店界面打开时隐藏
    /// </summary>
    public GameObject shopBtnObj;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
    }

    /// <summary>
    /// 移到要显示的界面所在的画布：宝箱、商店界面显示在它下面，其他界面盖在它上面
    /// </summary>
    public void ChangeParent(PanelType panelType)
    {
        // The flag is true only for TreasurePanel and ShopPanel; every other type passes false.
        ChangeParent(panelType, panelType == PanelType.TreasurePanel || panelType == PanelType.ShopPanel);
    }

    /// <summary>
    /// 商店按钮点击事件
    /// </summary>
    public void ShopOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.ShowPanel(PanelType.ShopPanel);
    }
}
