/*
 * Advances the transform along z at the speed for its own speed level, and runs a simple vertical
 * jump under gravity that lands at y 0. Jump and Roll only set the vertical speed and the roll
 * timer, which OnUpdate then applies. Movement and the roll countdown are skipped while stopped or
 * waiting to be revived.
 */
using UnityEngine;

/// <summary>
/// 玩家移动：按速度等级沿 z 向前跑，上滑跳起，下滑翻滚（空中则快速落地）。
/// </summary>
public class PlayerMoveController : MonoBehaviour
{
    /// <summary>
    /// 死亡后等待复活期间为 true；此时停止移动，弯道材质也停止刷新。
    /// </summary>
    public bool isDelayDead;

    public bool isRunning;

    public bool isRolling;

    public float jumpSpeed = 10f;
    public float gravity = 30f;
    public float rollTime = 0.6f;

    private int speedLevel;
    private float verticalSpeed;
    private float rollTimer;

    /// <summary>
    /// 当前前进速度
    /// </summary>
    public float MoveSpeed
    {
        get
        {
            return PlayerMoveData.Instance.GetSpeed(speedLevel);
        }
    }

    public bool IsGrounded
    {
        get
        {
            // Both tests are needed: at the start of a jump y is still 0 but the speed is
            // positive, so the player already counts as airborne.
            return transform.position.y <= 0 && verticalSpeed <= 0;
        }
    }

    public void StartRun()
    {
        speedLevel = 0;
        verticalSpeed = 0;
        rollTimer = 0;
        isRolling = false;
        isDelayDead = false;
        isRunning = true;
    }

    public void Stop()
    {
        isRunning = false;
    }

    public void Reborn()
    {
        isDelayDead = false;
        isRunning = true;
    }

    /// <summary>
    /// 途经检查点提升一级速度，最高到 PlayerMoveData 的最高等级
    /// </summary>
    public void AddSpeedLevel()
    {
        if (speedLevel < PlayerMoveData.Instance.maxSpeedLevel)
        {
            speedLevel++;
        }
    }

    /// <summary>
    /// 在地面时跳起，翻滚随之结束
    /// </summary>
    public void Jump()
    {
        if (!IsGrounded)
        {
            return;
        }
        isRolling = false;
        verticalSpeed = jumpSpeed;
    }

    /// <summary>
    /// 翻滚；在空中时先快速落地
    /// </summary>
    public void Roll()
    {
        if (!IsGrounded)
        {
            // With jumpSpeed 10 this is -20, so the player falls at twice the speed a jump starts
            // with.
            verticalSpeed = -jumpSpeed * 2;
        }
        isRolling = true;
        rollTimer = rollTime;
    }

    public void OnUpdate(float deltaTime)
    {
        if (!isRunning || isDelayDead)
        {
            return;
        }
        Vector3 pos = transform.position;
        pos.z += MoveSpeed * deltaTime;

        // Vertical motion runs only in the air or right after Jump, so y is left alone on the
        // ground. With jumpSpeed 10 and gravity 30 the rise stops after about a third of a second,
        // near 1.7 units up.
        if (pos.y > 0 || verticalSpeed > 0)
        {
            pos.y += verticalSpeed * deltaTime;
            verticalSpeed -= gravity * deltaTime;
            if (pos.y <= 0)
            {
                pos.y = 0;
                // Zeroing the speed on landing makes IsGrounded true again, which lets the next
                // Jump start.
                verticalSpeed = 0;
            }
        }
        transform.position = pos;

        if (isRolling)
        {
            rollTimer -= deltaTime;
            if (rollTimer <= 0)
            {
                isRolling = false;
            }
        }
    }
}
