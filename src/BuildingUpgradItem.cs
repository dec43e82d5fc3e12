/*
 * One building's upgrade entry. Its level is read from PlayerData on every use, never cached.
 * OnClick pays through PropNotEnoughPanel.ReduceOrShow, and on success SuccessUpgrade raises the
 * level and the score multiple by one, saves, and flags the detail panel. The cost grows by
 * costAddition per level.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 建筑详情界面的一个建筑升级条目：建筑群 groupIndex 中的第 unitIndex 栋建筑。
/// 每升一级花费增加，分数倍数加一。花费和最高等级在预设体里配置。
/// </summary>
public class BuildingUpgradItem : MonoBehaviour
{
    /// <summary>
    /// 所属建筑群（场景序号，从 1 开始）
    /// </summary>
    public int groupIndex = 1;
    /// <summary>
    /// 建筑群里的第几栋，从 1 开始
    /// </summary>
    public int unitIndex = 1;
    /// <summary>
    /// 最高等级
    /// </summary>
    public int maxLevel = 5;
    /// <summary>
    /// 升级花费的道具类型 id（PropType.json 的 id）
    /// </summary>
    public int costTypeId = 1;
    /// <summary>
    /// 0 级升 1 级的花费
    /// </summary>
    public int costBase = 1000;
    /// <summary>
    /// 每高一级多花的数量
    /// </summary>
    public int costAddition = 500;

    public Text levelText;
    public Text costText;
    public Image costIconImage;

    /// <summary>
    /// 设置花费图标并刷新显示
    /// </summary>
    public void Init()
    {
        costIconImage.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<PropTypeData>.Instance.GetPropIconName(costTypeId));
        Refresh();
    }

    /// <summary>
    /// 刷新等级和花费
    /// </summary>
    public void Refresh()
    {
        int level = GetLevel();
        levelText.text = level + "/" + maxLevel;
        // At the top level the cost shows "MAX" instead of a number.
        costText.text = level < maxLevel ? GetNeedCount().ToString() : "MAX";
    }

    /// <summary>
    /// 升级按钮：没到最高级时，道具够则扣除并升级，不够则打开道具不足界面（差多少补多少）
    /// </summary>
    public void OnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // The && short-circuits, so at maxLevel ReduceOrShow is never called and nothing is
        // deducted.
        if (GetLevel() < maxLevel && PropNotEnoughPanel.ReduceOrShow(SingletonBase<PropTypeData>.Instance.GetPropType(costTypeId), GetNeedCount()))
        {
            SuccessUpgrade();
        }
    }

    /// <summary>
    /// 升级成功：等级加一，分数倍数加一，存档（花费由调用方负责，引导里的升级不花费）
    /// </summary>
    public void SuccessUpgrade()
    {
        SingletonBase<PlayerData>.Instance.SetBuildingUnitLevel(groupIndex, unitIndex, GetLevel() + 1);
        SingletonBase<PlayerData>.Instance.SetScoreMultiple(SingletonBase<PlayerData>.Instance.GetScoreMultiple() + 1);
        SingletonBase<PlayerData>.Instance.SaveData();
        // This needs BuildingDetailPanel.Instance to be set, which happens in that panel's
        // InitPanel.
        BuildingDetailPanel.Instance.isScoreMultipleChanged = true;
        Refresh();
    }

    private int GetLevel()
    {
        return SingletonBase<PlayerData>.Instance.GetBuildingUnitLevel(groupIndex, unitIndex);
    }

    private int GetNeedCount()
    {
        // With the defaults, level 0 costs 1000 and level 2 costs 1000 + 500 × 2 = 2000.
        return costBase + costAddition * GetLevel();
    }
}
