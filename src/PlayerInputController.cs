using UnityEngine;

/// <summary>
/// 玩家输入：按下到抬起的一次滑动变成一个 PlayerInputType，交给跑道（左右）和移动（上下）。
/// A press is taken on mouse down and read on mouse up: a move shorter than minSwipeDistance
/// pixels is a Click, otherwise the axis it moved most along gives Left/Right or Up/Down.
/// </summary>
public class PlayerInputController : MonoBehaviour
{
    /// <summary>
    /// 是否可以操作（新手引导的开场提示结束前为 false）
    /// </summary>
    public bool isCanTouch = true;

    /// <summary>
    /// 是否由引导代为输入：为 true 时不读屏幕，UIGuide 读到正确的滑动后通过 GuidePlayerInput 交给玩家。
    /// </summary>
    public bool isGuidePlayerInput = false;

    /// <summary>
    /// 滑动的最小距离（像素）
    /// </summary>
    public float minSwipeDistance = 30f;

    private bool isPressed;
    private Vector3 pressPos;

    /// <summary>
    /// 引导读到的输入，直接交给玩家
    /// </summary>
    public PlayerInputType GuidePlayerInput
    {
        set
        {
            DoInput(value);
        }
    }

    /// <summary>
    /// While the tutorial's first-start guide is not done, the guide steps feed the player's input
    /// and free touch waits for the opening hint (UIGuide.IEHide turns both back).
    /// </summary>
    public void StartRun()
    {
        ResetInput();
        bool isGuideDone = SingletonBase<PlayerData>.Instance.GetUIGuideFirstStarGameState();
        isCanTouch = isGuideDone;
        isGuidePlayerInput = !isGuideDone;
    }

    /// <summary>
    /// 丢弃正在进行的按下，使暂停前后的一次按下不会变成滑动
    /// </summary>
    public void ResetInput()
    {
        isPressed = false;
        pressPos = Vector3.zero;
    }

    void Update()
    {
        if (!isCanTouch || isGuidePlayerInput || !GameController.Instance.isRunning
            || SingletonBase<GameData>.Instance.IsPause)
        {
            isPressed = false;
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            isPressed = true;
            pressPos = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0) && isPressed)
        {
            isPressed = false;
            DoInput(GetSwipeType(Input.mousePosition - pressPos));
        }
    }

    /// <summary>
    /// 按移动最多的轴判断方向；距离不足为点击
    /// </summary>
    private PlayerInputType GetSwipeType(Vector3 delta)
    {
        if (delta.sqrMagnitude < minSwipeDistance * minSwipeDistance)
        {
            return PlayerInputType.Click;
        }
        if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
        {
            return delta.x > 0 ? PlayerInputType.Right : PlayerInputType.Left;
        }
        return delta.y > 0 ? PlayerInputType.Up : PlayerInputType.Down;
    }

    private void DoInput(PlayerInputType inputType)
    {
        PlayerController player = PlayerController.Instance;
        switch (inputType)
        {
            case PlayerInputType.Left:
                player.playerLaneController.ChangeLane(-1);
                break;
            case PlayerInputType.Right:
                player.playerLaneController.ChangeLane(1);
                break;
            case PlayerInputType.Up:
                player.playerMoveController.Jump();
                break;
            case PlayerInputType.Down:
                player.playerMoveController.Roll();
                break;
        }
    }
}
