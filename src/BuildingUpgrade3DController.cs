using UnityEngine;

/// <summary>
/// 主界面 3D 建筑群显示：跟随场景切换选中建筑群。未解锁的建筑群显示为灰色，
/// 主界面收起顶部和底部、显示解锁窗口；切回已解锁的建筑群时恢复。
/// </summary>
public class BuildingUpgrade3DController : MonoSingletonBase<BuildingUpgrade3DController>
{
    /// <summary>
    /// 选中的建筑群（从 1 开始）
    /// </summary>
    public int curSelectIndex = 1;

    public override void Init()
    {
        curSelectIndex = Mathf.Clamp(SingletonBase<PlayerData>.Instance.GetSelectScene(), 1, SingletonBase<BuildingData>.Instance.GetDataRow());
    }

    /// <summary>
    /// 切到上一个建筑群
    /// </summary>
    public void SelectPre()
    {
        int preIndex = curSelectIndex;
        curSelectIndex = Mathf.Max(curSelectIndex - 1, 1);
        ShowSelectGroup(preIndex);
    }

    /// <summary>
    /// 切到下一个建筑群
    /// </summary>
    public void SelectNext()
    {
        int preIndex = curSelectIndex;
        curSelectIndex = Mathf.Min(curSelectIndex + 1, SingletonBase<BuildingData>.Instance.GetDataRow());
        ShowSelectGroup(preIndex);
    }

    /// <summary>
    /// Runs after BuildingDetailPanel has moved to the same group, since the unlock window reads
    /// its curSelectBuildingIndex. The previous group's lock is read now, so a group unlocked
    /// while selected brings back the top and bottom parts only if they were put away.
    /// </summary>
    private void ShowSelectGroup(int preIndex)
    {
        if (preIndex == curSelectIndex)
        {
            return;
        }
        bool isLock = !BuildingDetailPanel.Instance.IsBuildingGroupUnlock(curSelectIndex);
        bool isPreLock = !BuildingDetailPanel.Instance.IsBuildingGroupUnlock(preIndex);
        if (isLock)
        {
            GrayScaleEffect.Instance.TurnOnGrayScale();
            // Also refreshes the unlock window when moving from one locked group to another.
            MaininterfacePanel.Instance.HideTopAndBottom();
        }
        else
        {
            GrayScaleEffect.Instance.TurnOffGrayScale();
            if (isPreLock)
            {
                MaininterfacePanel.Instance.ShowTopAndBottom();
            }
        }
    }
}
