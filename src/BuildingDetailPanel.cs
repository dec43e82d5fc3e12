/*
 * Groups the prefab's upgrade items by building group and unit index at init, then shows only the
 * items of the selected group. The selection starts at the saved scene and moves with SelectPre
 * and SelectNext, always clamped to 1 through the table's row count. Upgrades set
 * isScoreMultipleChanged; the flag is reset on each show and consumed on close to play the main
 * panel's multiple animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 建筑详情界面：当前选中建筑群的各栋建筑升级；记着选中的建筑群，并负责建筑群解锁
/// </summary>
public class BuildingDetailPanel : PanelBase
{
    public static BuildingDetailPanel Instance;

    /// <summary>
    /// 选中的建筑群（与主界面的场景序号一致，从 1 开始）
    /// </summary>
    public int curSelectBuildingIndex = 1;

    /// <summary>
    /// 预设体里的全部建筑升级条目
    /// </summary>
    public BuildingUpgradItem[] buildingUpgradItemArray;

    /// <summary>
    /// 建筑群 -> 第几栋 -> 条目
    /// </summary>
    public Dictionary<int, Dictionary<int, BuildingUpgradItem>> buildingUpgradItemDic = new Dictionary<int, Dictionary<int, BuildingUpgradItem>>();

    public Text groupNameText;

    /// <summary>
    /// 本界面打开期间升级过建筑（分数倍数变了），关闭回到主界面时播放倍数变化动画
    /// </summary>
    [HideInInspector]
    public bool isScoreMultipleChanged;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
        // A saved 0 becomes 1, and a saved 7 with 5 rows becomes 5.
        curSelectBuildingIndex = Mathf.Clamp(SingletonBase<PlayerData>.Instance.GetSelectScene(), 1, SingletonBase<BuildingData>.Instance.GetDataRow());
        buildingUpgradItemDic.Clear();
        for (int i = 0; i < buildingUpgradItemArray.Length; i++)
        {
            BuildingUpgradItem item = buildingUpgradItemArray[i];
            if (!buildingUpgradItemDic.ContainsKey(item.groupIndex))
            {
                buildingUpgradItemDic.Add(item.groupIndex, new Dictionary<int, BuildingUpgradItem>());
            }
            // A repeated group and unit pair overwrites the dictionary entry, but both items stay
            // in the array, which ShowSelectGroup walks.
            buildingUpgradItemDic[item.groupIndex][item.unitIndex] = item;
            item.Init();
        }
        ShowSelectGroup();
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        // Resetting on show limits the animation to upgrades made during this opening.
        isScoreMultipleChanged = false;
        ShowSelectGroup();
        if (!SingletonBase<PlayerData>.Instance.GetUIGuideBuildUpgradeState())
        {
            UIGuide.Instance.Show(GuideStep.BuildItemUpgrade);
        }
    }

    /// <summary>
    /// 选上一个建筑群（最小为 1）
    /// </summary>
    public void SelectPre()
    {
        // At the first group the index stays 1 and the display is refreshed anyway.
        curSelectBuildingIndex = Mathf.Max(curSelectBuildingIndex - 1, 1);
        ShowSelectGroup();
    }

    /// <summary>
    /// 选下一个建筑群（最大为建筑群数）
    /// </summary>
    public void SelectNext()
    {
        curSelectBuildingIndex = Mathf.Min(curSelectBuildingIndex + 1, SingletonBase<BuildingData>.Instance.GetDataRow());
        ShowSelectGroup();
    }

    /// <summary>
    /// 解锁当前选中的建筑群并存档（花费由调用方扣除）
    /// </summary>
    public void UnlockCurrentBuildUnit()
    {
        // No cost is checked or deducted here; the summary leaves that to the caller.
        SingletonBase<PlayerData>.Instance.SetBuildingGroupUnlockState(curSelectBuildingIndex, true);
        SingletonBase<PlayerData>.Instance.SaveData();
    }

    /// <summary>
    /// 建筑群是否已解锁
    /// </summary>
    public bool IsBuildingGroupUnlock(int groupIndex)
    {
        return SingletonBase<PlayerData>.Instance.GetBuildingGroupUnlockState(groupIndex);
    }

    /// <summary>
    /// 只显示选中建筑群的条目
    /// </summary>
    private void ShowSelectGroup()
    {
        // The table stores a line break as a backslash and n; Replace turns it into a real
        // newline.
        groupNameText.text = SingletonBase<BuildingData>.Instance.GetUnlockBuildingGroupName(curSelectBuildingIndex).Replace("\\n", "\n");
        for (int i = 0; i < buildingUpgradItemArray.Length; i++)
        {
            BuildingUpgradItem item = buildingUpgradItemArray[i];
            // Items of other groups are deactivated and not refreshed; they refresh when their
            // group is selected.
            item.gameObject.SetActive(item.groupIndex == curSelectBuildingIndex);
            if (item.groupIndex == curSelectBuildingIndex)
            {
                item.Refresh();
            }
        }
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.BuildingDetailPanel);
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
        // The main panel is active again here, so its coroutine can run.
        if (isScoreMultipleChanged)
        {
            // The flag is cleared before the call, so a second close does not replay the
            // animation.
            isScoreMultipleChanged = false;
            MaininterfacePanel.Instance.ScoreMultipleChangeAnim();
        }
    }

    public override void Back()
    {
        base.Back();
        CloseOnClick();
    }
}
