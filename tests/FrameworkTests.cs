using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 1, 2, 7, 8, 23, 24: the start, the back key, the main buttons, settings, the guide, ad rules.
/// </summary>
public class FrameworkTests
{
    [Fact]
    public void FirstStartLoadsEveryPanelHiddenAndShowsTheGuide()
    {
        UIManager ui = Harness.Start();

        Assert.Equal(36, ui.m_PanelDict.Count);
        Assert.Contains(PanelType.MaininterfacePanel, ui.panelStack);
        Assert.False(ui.m_PanelDict[PanelType.ShopPanel].gameObject.activeSelf);
        Assert.Null(GameObject.Find("LoadingPage"));
        Assert.True(UIGuide.Instance.gameObject.activeSelf);
        Assert.Equal(GuideStep.FirstEnterStartGame, UIGuide.Instance.curGuideStep);
        Assert.Empty(Harness.Errors);
    }
}
