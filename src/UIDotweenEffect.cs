using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 界面元素的出现/收回动画：缩放弹出，或沿本地 y 轴移入
/// </summary>
public class UIDotweenEffect : MonoBehaviour
{
    /// <summary>
    /// 动画类型
    /// </summary>
    public enum EffectType
    {
        /// <summary>
        /// 缩放：fromValue 为收起时的缩放，toValue 为显示时的缩放
        /// </summary>
        Scale,
        /// <summary>
        /// 本地 y 轴移动：fromValue 为收起时的 y，toValue 为显示时的 y
        /// </summary>
        LocalMoveY,
    }

    public EffectType effectType = EffectType.Scale;
    /// <summary>
    /// 播放前的延迟（界面里的多个元素依次出现）
    /// </summary>
    public float delayTime = 0;
    /// <summary>
    /// 动画时长
    /// </summary>
    public float duration = 0.3f;
    /// <summary>
    /// 收起状态的值
    /// </summary>
    public float fromValue = 0;
    /// <summary>
    /// 显示状态的值
    /// </summary>
    public float toValue = 1;

    /// <summary>
    /// 从收起状态播放到显示状态
    /// </summary>
    public void DotweenEffectPlay()
    {
        Reset();
        if (effectType == EffectType.Scale)
        {
            transform.DOScale(toValue, duration).SetEase(Ease.OutBack).SetDelay(delayTime);
        }
        else
        {
            transform.DOLocalMoveY(toValue, duration).SetEase(Ease.OutBack).SetDelay(delayTime);
        }
    }

    /// <summary>
    /// 从当前状态收回到收起状态，结束后调用 callback
    /// </summary>
    public void DotweenEffectRewind(Action callback = null)
    {
        transform.DOKill();
        Tween tween;
        if (effectType == EffectType.Scale)
        {
            tween = transform.DOScale(fromValue, duration).SetEase(Ease.OutCubic);
        }
        else
        {
            tween = transform.DOLocalMoveY(fromValue, duration).SetEase(Ease.OutCubic);
        }
        tween.OnComplete(() =>
        {
            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// 停止动画并回到收起状态
    /// </summary>
    public void Reset()
    {
        transform.DOKill();
        if (effectType == EffectType.Scale)
        {
            transform.localScale = Vector3.one * fromValue;
        }
        else
        {
            Vector3 pos = transform.localPosition;
            transform.localPosition = new Vector3(pos.x, fromValue, pos.z);
        }
    }
}
