using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 进度条：按进度横向缩放填充图
/// </summary>
public class ProgressBar : MonoBehaviour
{
    /// <summary>
    /// 填充图
    /// </summary>
    public Image fillImage;
    /// <summary>
    /// 当前进度（0~1）
    /// </summary>
    public float progress;

    RectTransform fillTran;

    /// <summary>
    /// 初始化：取得填充图并设为满
    /// </summary>
    public void Init()
    {
        fillTran = fillImage.rectTransform;
        SetProgress(1);
    }

    /// <summary>
    /// 设置进度，超出 0~1 的值取边界
    /// </summary>
    public void SetProgress(float value)
    {
        progress = Mathf.Clamp01(value);
        fillTran.localScale = new Vector3(progress, 1, 1);
    }
}
