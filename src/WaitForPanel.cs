/// <summary>
/// 等待界面：网络请求进行时显示，请求回来后隐藏
/// </summary>
public class WaitForPanel : PanelBase
{
    /// <summary>
    /// Set in InitPanel; it stays null until the panel has been initialized.
    /// </summary>
    public static WaitForPanel Instance;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
    }
}
