using System.Collections;
using UnityEngine;

/// <summary>
/// 加载页：开始加载各个界面，加载完毕后显示主界面并销毁自己
/// </summary>
public class LoadingPage : MonoBehaviour
{
    /// <summary>
    /// 初始化：开始加载界面并等待加载完毕
    /// </summary>
    public void Init()
    {
        UIManager.Instance.LoadPanel();
        StartCoroutine("IEWaitLoadComplete");
    }

    IEnumerator IEWaitLoadComplete()
    {
        while (!UIManager.Instance.isLoadComplete)
        {
            yield return null;
        }
        // The main interface goes on the stack even on a first entry, since the guide's start
        // button hides it through UIManager; its ShowPanel keeps the body hidden until the guide is done.
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
        if (SingletonBase<PlayerData>.Instance.GetIsFirstEnterGame())
        {
            UIGuide.Instance.Show(GuideStep.FirstEnterStartGame);
        }
        Destroy(gameObject);
    }
}
