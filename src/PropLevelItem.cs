/*
 * Shows one upgrade row for the selected character. Levels come from PlayerData by model and by
 * attribute index upgradeId - 1, and the cap comes from ModelData. The cost type and amount come
 * from the upgrade and prop tables. OnClick spends through PropNotEnoughPanel.ReduceOrShow and
 * upgrades only when that returns true; the whole detail panel is then refreshed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 角色详情界面的一个属性道具等级条目：显示等级和升级花费，花对应的升级道具升一级，
/// 或看广告免费升一级
/// </summary>
public class PropLevelItem : MonoBehaviour
{
    /// <summary>
    /// 升级 id（PropUpgrade.json 的 id，从 1 开始）；属性序号是它减 1
    /// </summary>
    public int upgradeId = 1;

    public Image propIconImage;
    public Text levelText;
    public Text costText;
    public GameObject advertiseBtn;

    /// <summary>
    /// 设置升级 id 并刷新显示
    /// </summary>
    public void Init(int id)
    {
        upgradeId = id;
        // The icon takes two lookups: the upgrade row gives a prop type id, and that id's row
        // gives the icon name.
        propIconImage.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<PropTypeData>.Instance.GetPropIconName(SingletonBase<PropUpgradeData>.Instance.GetPropTypeId(upgradeId)));
        Refresh();
    }

    /// <summary>
    /// 刷新等级和花费
    /// </summary>
    public void Refresh()
    {
        int curLevel = GetCurLevel();
        int maxLevel = GetMaxLevel();
        levelText.text = curLevel + "/" + maxLevel;
        // Shows, for example, "3/5" with the next cost, or "MAX" once the current level reaches
        // the cap.
        costText.text = curLevel < maxLevel ? GetNeedCount().ToString() : "MAX";
    }

    /// <summary>
    /// 还没到最高级
    /// </summary>
    public bool IsCanUpgrade()
    {
        return GetCurLevel() < GetMaxLevel();
    }

    /// <summary>
    /// 升级道具够不够升下一级
    /// </summary>
    public bool IsEnough()
    {
        return SingletonBase<PlayerData>.Instance.GetPropNum(GetCostType()) >= GetNeedCount();
    }

    /// <summary>
    /// 升级按钮：道具够则扣除并升级，不够则打开道具不足界面（差多少补多少）
    /// </summary>
    public void OnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // The level check comes first, so at the cap ReduceOrShow is never called and nothing is
        // spent.
        if (IsCanUpgrade() && PropNotEnoughPanel.ReduceOrShow(GetCostType(), GetNeedCount()))
        {
            SuccessUpgrade();
        }
    }

    /// <summary>
    /// 升级成功：等级加一并存档（花费由调用方负责）
    /// </summary>
    public void SuccessUpgrade()
    {
        int model = SingletonBase<PlayerData>.Instance.GetSelectedModel();
        // Stores one above the current level under the selected model, and the save that follows
        // persists it straight away.
        SingletonBase<PlayerData>.Instance.SetCharacterPopLevel(model, upgradeId - 1, GetCurLevel() + 1);
        SingletonBase<PlayerData>.Instance.SaveData();
        CharacterDetailPanel.Instance.RefreshItems();
    }

    /// <summary>
    /// 显示或隐藏广告升级按钮
    /// </summary>
    public void SetAdvertise(bool isShow)
    {
        advertiseBtn.SetActive(isShow);
    }

    private int GetCurLevel()
    {
        return SingletonBase<PlayerData>.Instance.GetCharacterPopLevel(SingletonBase<PlayerData>.Instance.GetSelectedModel(), upgradeId - 1);
    }

    private int GetMaxLevel()
    {
        return SingletonBase<ModelData>.Instance.GetPropMaxLevel(SingletonBase<PlayerData>.Instance.GetSelectedModel(), upgradeId - 1);
    }

    private PropType GetCostType()
    {
        return SingletonBase<PropTypeData>.Instance.GetPropType(SingletonBase<PropUpgradeData>.Instance.GetPropTypeId(upgradeId));
    }

    /// <summary>
    /// Grows linearly with the level, as MaininterfacePanel.CheckPropUpgradeById counts it: base 10,
    /// addition 5 at level 3 needs 25.
    /// </summary>
    private int GetNeedCount()
    {
        return SingletonBase<PropUpgradeData>.Instance.GetUpgradeCostBaseValue(upgradeId) + SingletonBase<PropUpgradeData>.Instance.GetUpgradeCostAdditionValue(upgradeId) * GetCurLevel();
    }
}
