using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面基类：UIManager 通过它初始化、显示、隐藏界面，并在界面获得焦点或按返回键时通知它
/// </summary>
public class PanelBase : MonoBehaviour
{
    /// <summary>
    /// 显示动画的总时长（最长的一个 UIDotweenEffect 的延迟加时长）
    /// </summary>
    private float showEffectTime;

    /// <summary>
    /// 初始化界面，加载后调用一次（此时界面还是激活的）
    /// </summary>
    public virtual void InitPanel()
    {
    }

    /// <summary>
    /// 显示界面：激活，播放界面下所有激活的 UIDotweenEffect，播放完后调用 ShowPanelCallBack
    /// </summary>
    public virtual void ShowPanel()
    {
        gameObject.SetActive(true);
        // Collected at show time, so effects added after InitPanel (shop items) and effects that
        // are hidden now (inactive buttons) are handled as they are at this moment.
        UIDotweenEffect[] effects = GetComponentsInChildren<UIDotweenEffect>();
        showEffectTime = 0;
        for (int i = 0; i < effects.Length; i++)
        {
            effects[i].DotweenEffectPlay();
            if (effects[i].delayTime + effects[i].duration > showEffectTime)
            {
                showEffectTime = effects[i].delayTime + effects[i].duration;
            }
        }
        StopCoroutine("IEShowPanelCallBack");
        if (showEffectTime > 0)
        {
            // The coroutine stops if the panel is hidden first, so a hidden panel gets no callback.
            StartCoroutine("IEShowPanelCallBack");
        }
        else
        {
            ShowPanelCallBack();
        }
    }

    IEnumerator IEShowPanelCallBack()
    {
        yield return new WaitForSeconds(showEffectTime);
        ShowPanelCallBack();
    }

    /// <summary>
    /// 显示动画播放完毕的回调
    /// </summary>
    public virtual void ShowPanelCallBack()
    {
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    public virtual void HidePanel()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 返回键：UIManager 在本界面位于栈顶时调用，由各界面重写为自己的关闭方式；
    /// 没有自己类的界面（如版本信息）没有关闭按钮，返回键直接关闭它
    /// </summary>
    public virtual void Back()
    {
        if (GetType() == typeof(PanelBase))
        {
            foreach (KeyValuePair<PanelType, PanelBase> panel in UIManager.Instance.m_PanelDict)
            {
                if (panel.Value == this)
                {
                    UIManager.Instance.HidePanel(panel.Key);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 移到要显示的界面所在的画布，isAbove 时盖在它上面，否则被它盖住（顶部道具栏、底部按钮栏）
    /// </summary>
    protected void ChangeParent(PanelType panelType, bool isAbove)
    {
        Transform panelTran = UIManager.Instance.m_PanelDict[panelType].transform;
        transform.SetParent(panelTran.parent);
        transform.SetAsLastSibling();
        transform.SetSiblingIndex(isAbove ? panelTran.GetSiblingIndex() + 1 : panelTran.GetSiblingIndex());
    }

    /// <summary>
    /// 界面成为当前界面（显示后或上层界面关闭后）时调用
    /// </summary>
    public virtual void CurrentFocusPanel()
    {
    }
}
