/*
 * Moves a guide finger in a straight line between two local points, over and over, after an
 * optional delay. InitInfo stores the path and places the finger at the start. Show stops any
 * running loop before starting a new one, so repeated calls do not stack loops, and Hide stops it.
 * The coroutine is started by name, which lets the stop by the same name end it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 引导手指动画：在两点之间反复移动，提示玩家点击或滑动
/// </summary>
public class FingerAnimation : MonoBehaviour
{
    Vector3 fromPos;
    Vector3 toPos;
    float moveTime;
    Vector3 eulerAngles;
    float delayTime;

    /// <summary>
    /// 设置动画参数
    /// </summary>
    /// <param name="from">起点（本地坐标）</param>
    /// <param name="to">终点（本地坐标）</param>
    /// <param name="time">从起点到终点的时间</param>
    /// <param name="euler">手指的旋转</param>
    /// <param name="delay">开始前的延迟</param>
    public void InitInfo(Vector3 from, Vector3 to, float time, Vector3 euler, float delay)
    {
        fromPos = from;
        toPos = to;
        moveTime = time;
        eulerAngles = euler;
        delayTime = delay;
        transform.localPosition = fromPos;
        transform.localEulerAngles = eulerAngles;
    }

    /// <summary>
    /// 显示手指并开始循环移动
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        transform.localPosition = fromPos;
        transform.localEulerAngles = eulerAngles;
        StopCoroutine("IEMove");
        StartCoroutine("IEMove");
    }

    /// <summary>
    /// 停止并隐藏手指
    /// </summary>
    public void Hide()
    {
        StopCoroutine("IEMove");
        gameObject.SetActive(false);
    }

    IEnumerator IEMove()
    {
        // The delay runs once per Show, not between passes.
        if (delayTime > 0)
        {
            yield return new WaitForSeconds(delayTime);
        }
        while (true)
        {
            float time = 0;
            do
            {
                // Time.deltaTime follows Time.timeScale, so a time scale of 0 freezes the finger.
                time += Time.deltaTime;
                // The fraction is capped at 1 so the last frame lands on toPos. Example: moveTime
                // 0.5 with accumulated time 0.52 gives 1, not 1.04.
                transform.localPosition = fromPos + (toPos - fromPos) * Mathf.Min(time / moveTime, 1);
                yield return null;
            }
            while (time < moveTime);
            // Each pass starts again from the start point.
            transform.localPosition = fromPos;
        }
    }
}
