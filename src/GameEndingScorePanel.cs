/// <summary>
/// 结算界面：新手引导没做完时，在它上面接着引导建筑升级，然后是宝箱
/// </summary>
public class GameEndingScorePanel : PanelBase
{
    public override void ShowPanel()
    {
        base.ShowPanel();
        // Each opening shows at most one guide step. The treasure step waits until the
        // building-upgrade guide state is set.
        if (!SingletonBase<PlayerData>.Instance.GetUIGuideBuildUpgradeState())
        {
            UIGuide.Instance.Show(GuideStep.EnterBuildUpgrade);
        }
        else if (!SingletonBase<PlayerData>.Instance.GetUIGuideEnterTreasureState())
        {
            UIGuide.Instance.Show(GuideStep.EnterTreasure);
        }
    }
}
