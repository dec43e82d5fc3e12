/*
 * Shows or hides one background panel under the background canvas, depending on which panel is
 * being opened. Init must run first, because it creates the panel object that the other two
 * methods switch.
 */
using UnityEngine;

/// <summary>
/// 主界面背景控制：背景画布上的背景面板，在主界面一类的界面显示，进入游戏时隐藏
/// </summary>
public class MainBgController : MonoSingletonBase<MainBgController>
{
    /// <summary>
    /// 背景面板（排行榜界面打开时由排行榜隐藏）
    /// </summary>
    public Transform panelTran;

    /// <summary>
    /// 初始化：在背景画布下建立背景面板
    /// </summary>
    public new void Init()
    {
        // Init is declared with new, so it hides the base Init instead of overriding it. The
        // singleton getter's call therefore reaches only the empty base method, and panelTran
        // exists only after a caller runs this Init directly.
        transform.SetParent(UIManager.Instance.canvasList[(int)UIManager.CanvasType.BackGroundCanvas]);
        panelTran = new GameObject("MainBgPanel").transform;
        panelTran.SetParent(transform);
    }

    /// <summary>
    /// 按要显示的界面切换背景：主界面、角色、建筑界面显示背景，游戏界面隐藏，其他界面不变
    /// </summary>
    public void Show3DPanel(PanelType panelType)
    {
        switch (panelType)
        {
            case PanelType.MaininterfacePanel:
            case PanelType.CharacterDetailPanel:
            case PanelType.BuildingDetailPanel:
            case PanelType.UnlockBuildingPanel:
                panelTran.gameObject.SetActive(true);
                break;
            case PanelType.GameUIPanel:
                panelTran.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// 回到主界面状态：显示背景
    /// </summary>
    public void ShowInMainPanel()
    {
        panelTran.gameObject.SetActive(true);
    }
}
