/*
 * Shows one row per upgradeable property item of the current character and refreshes every row
 * each time the panel opens. After each refresh, at most one row gets the watch-an-ad upgrade
 * button. While the character-upgrade guide state is not set, each opening starts the PropUpgrade
 * guide step. Closing by button or by back returns to the main interface.
 */
using UnityEngine;

/// <summary>
/// 角色详情界面：当前角色的属性道具等级和升级
/// </summary>
public class CharacterDetailPanel : PanelBase
{
    public static CharacterDetailPanel Instance;

    /// <summary>
    /// 属性道具条目，第 i 个是升级 id i + 1
    /// </summary>
    public PropLevelItem[] propLevelItemArray;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
        for (int i = 0; i < propLevelItemArray.Length; i++)
        {
            // Ids start at 1, so element 0 gets upgrade id 1 and element 3 gets id 4.
            propLevelItemArray[i].Init(i + 1);
        }
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        // Runs after the base show, so the rows match the levels and item counts at the moment of
        // opening.
        RefreshItems();
        if (!SingletonBase<PlayerData>.Instance.GetUIGuideCharacterUpgradeState())
        {
            UIGuide.Instance.Show(GuideStep.PropUpgrade);
        }
    }

    /// <summary>
    /// 刷新所有条目和广告升级按钮（选中的角色或等级变了之后）
    /// </summary>
    public void RefreshItems()
    {
        for (int i = 0; i < propLevelItemArray.Length; i++)
        {
            propLevelItemArray[i].Refresh();
        }
        SetAdvertiseItem();
    }

    /// <summary>
    /// 设置广告升级：广告开着时，第一个没到最高级、道具又不够升级的条目显示广告升级按钮
    /// </summary>
    /// <returns>是否有条目可以看广告升级</returns>
    public bool SetAdvertiseItem()
    {
        bool isSwitchOn = AdvertisementControl.Instance.GetSwitch(AdvertisementData.SwitchType.role);
        bool isSet = false;
        // Example: with the switch on, row 0 at max level, and rows 1 and 2 both short of items,
        // row 1 gets the button and row 2 has it turned off.
        for (int i = 0; i < propLevelItemArray.Length; i++)
        {
            PropLevelItem item = propLevelItemArray[i];
            // Only one item at a time offers the ad, and never one the player can already afford.
            bool isShow = isSwitchOn && !isSet && item.IsCanUpgrade() && !item.IsEnough();
            item.SetAdvertise(isShow);
            if (isShow)
            {
                isSet = true;
            }
        }
        // False when the switch is off, or when every row is either at max level or affordable.
        return isSet;
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.CharacterDetailPanel);
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
    }

    public override void Back()
    {
        base.Back();
        // Back runs the base handling first, then the close-button path, so both routes play the
        // close sound and return to the main interface.
        CloseOnClick();
    }
}
