/// <summary>
/// 主界面底部按钮栏
/// </summary>
public class BottomParts : PanelBase
{
    /// <summary>
    /// Instance is set only in InitPanel, so callers see null before the panel has been
    /// initialised.
    /// </summary>
    public static BottomParts Instance;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
    }

    /// <summary>
    /// 移到要显示的界面所在的画布：主界面显示在它下面，其他界面盖在它上面
    /// </summary>
    public void ChangeParent(PanelType panelType)
    {
        // The second argument is true only for the main panel, which the summary says is shown
        // beneath the bar.
        ChangeParent(panelType, panelType == PanelType.MaininterfacePanel);
    }

    /// <summary>
    /// 开始游戏按钮点击事件：与引导的开始按钮一样开始一局
    /// </summary>
    public void StartGameOnClick()
    {
        UIGuide.Instance.StartGameOnClick();
    }

    /// <summary>
    /// 建筑按钮点击事件：离开主界面进入建筑详情界面（关闭时回到主界面）
    /// </summary>
    public void BuildingOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // The main panel is hidden first. The detail panel's close path shows it again.
        UIManager.Instance.HidePanel(PanelType.MaininterfacePanel);
        MainBgController.Instance.ShowInMainPanel();
        PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.SceneShow);
        UIManager.Instance.ShowPanel(PanelType.BuildingDetailPanel);
        CharacterShowManager.Instance.ShowCurRoleJumpIn();
    }

    /// <summary>
    /// 宝箱按钮点击事件：离开主界面进入宝箱界面（宝箱界面关闭时栈空则回到主界面）
    /// </summary>
    public void TreasureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // Only the main panel is hidden here; the treasure panel takes its place.
        UIManager.Instance.HidePanel(PanelType.MaininterfacePanel);
        UIManager.Instance.ShowPanel(PanelType.TreasurePanel);
    }
}
