/*
 * Keeps the player's lane as an index into three x positions and slides the transform's x toward
 * that lane on each OnUpdate. ChangeLane only moves the index, so the visible move happens over
 * the following OnUpdate calls.
 */
using UnityEngine;

/// <summary>
/// 跑道：三条跑道的 x 位置，玩家向左右换道并平滑移到目标跑道。
/// </summary>
public class PlayerLaneController : MonoBehaviour
{
    /// <summary>
    /// 跑道宽度
    /// </summary>
    public float laneWidth = 2f;

    /// <summary>
    /// 左、中、右三条跑道的 x
    /// </summary>
    public float[] lanePosArray;

    /// <summary>
    /// 换道速度（每秒）
    /// </summary>
    public float changeLaneSpeed = 15f;

    /// <summary>
    /// 当前跑道下标：0 左，1 中，2 右
    /// </summary>
    private int curLaneIndex = 1;

    void Awake()
    {
        // Overwrites any inspector values, so the lanes sit laneWidth apart and centred on zero.
        lanePosArray = new float[] { -laneWidth, 0, laneWidth };
    }

    public void ResetLane()
    {
        curLaneIndex = 1;
        Vector3 pos = transform.position;
        transform.position = new Vector3(lanePosArray[curLaneIndex], pos.y, pos.z);
    }

    /// <summary>
    /// 向左（-1）或向右（1）换一条道；已在最边上则不动，返回是否换了道
    /// </summary>
    public bool ChangeLane(int direction)
    {
        // From lane 0 with direction -1 the clamp gives 0 again, so nothing changes and false is
        // returned.
        int index = Mathf.Clamp(curLaneIndex + direction, 0, lanePosArray.Length - 1);
        if (index == curLaneIndex)
        {
            return false;
        }
        curLaneIndex = index;
        return true;
    }

    public void OnUpdate(float deltaTime)
    {
        Vector3 pos = transform.position;
        // With speed 15 and deltaTime 0.02 the step is 0.3, so a 2-unit change takes about seven
        // updates.
        float x = Mathf.MoveTowards(pos.x, lanePosArray[curLaneIndex], changeLaneSpeed * deltaTime);
        transform.position = new Vector3(x, pos.y, pos.z);
    }
}
