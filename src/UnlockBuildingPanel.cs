/*
 * Shows the building group that the building detail panel has selected, with its name, title and
 * icon. On confirm it returns to the main interface. InitData reads BuildingDetailPanel's current
 * index, so that panel must be initialized and its selection set before this one is filled.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 解锁建筑群成功界面：显示刚解锁的建筑群
/// </summary>
public class UnlockBuildingPanel : PanelBase
{
    public static UnlockBuildingPanel Instance;

    public Text buildingNameText;
    public Text buildingTitleText;
    public Image buildingIconImage;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
    }

    /// <summary>
    /// 显示当前选中（刚解锁）的建筑群，在 ShowPanel 之前调用
    /// </summary>
    public void InitData()
    {
        int index = BuildingDetailPanel.Instance.curSelectBuildingIndex;
        // Table text stores line breaks as the two characters backslash and n.
        buildingNameText.text = SingletonBase<BuildingData>.Instance.GetUnlockBuildingGroupName(index).Replace("\\n", "\n");
        buildingTitleText.text = SingletonBase<BuildingData>.Instance.GetUnlockBuildingGroupTitle(index);
        buildingIconImage.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<BuildingData>.Instance.GetUnlockIcon(index));
        // SetNativeSize resizes the image to the new sprite's pixel size.
        buildingIconImage.SetNativeSize();
    }

    /// <summary>
    /// 确定：回到主界面（与 UIManager 对本界面的返回键处理相同）
    /// </summary>
    public void SureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.HidePanel(PanelType.UnlockBuildingPanel);
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
    }
}
