/*
 * Ties the player's four parts together. Init finds or adds each part on this object, and
 * StartRun, GameEnd and Reborn pass the call on to the parts. The game controller's per-frame
 * action drives the lane and move updates. Trigger contacts either collect a prop or start the
 * death wait, which opens the resurrection panel.
 */
using UnityEngine;

/// <summary>
/// 玩家：持有输入、跑道、移动和道具四个部件，并在局内每帧更新跑道和移动。
/// </summary>
public class PlayerController : MonoSingletonBase<PlayerController>
{
    public Transform selfTran;

    public PlayerInputController playerInputController;
    public PlayerLaneController playerLaneController;
    public PlayerMoveController playerMoveController;
    public PlayerPropControl playerPropController;

    public override void Init()
    {
        selfTran = transform;
        playerInputController = GetPart<PlayerInputController>();
        playerLaneController = GetPart<PlayerLaneController>();
        playerMoveController = GetPart<PlayerMoveController>();
        playerPropController = GetPart<PlayerPropControl>();
        // Moving runs on the game's frame, so it stops while the game is paused.
        GameController.Instance.updateAction += OnUpdate;
    }

    private T GetPart<T>() where T : Component
    {
        // A part already on the object is used, so parts set up in the scene keep their values;
        // otherwise a new one is added.
        T part = GetComponent<T>();
        if (part == null)
        {
            part = gameObject.AddComponent<T>();
        }
        return part;
    }

    /// <summary>
    /// 一局开始：回到起点中间跑道，速度等级、道具和输入复位。
    /// </summary>
    public void StartRun()
    {
        selfTran.position = Vector3.zero;
        playerLaneController.ResetLane();
        playerMoveController.StartRun();
        playerPropController.ResetProp();
        playerInputController.StartRun();
    }

    /// <summary>
    /// 一局结束：停止移动，不再接受操作。
    /// </summary>
    public void GameEnd()
    {
        playerMoveController.Stop();
        // Touch is switched off and input is reset, so no input is taken once the run is over.
        playerInputController.isCanTouch = false;
        playerInputController.ResetInput();
    }

    /// <summary>
    /// 复活：从死亡等待中恢复，继续向前跑；游戏若被暂停则继续。
    /// </summary>
    public void Reborn()
    {
        playerMoveController.Reborn();
        playerInputController.ResetInput();
        // Resume is called only when GameData reports a pause, so a running game is left as it is.
        if (SingletonBase<GameData>.Instance.IsPause)
        {
            GameController.Instance.Resume();
        }
    }

    /// <summary>
    /// 物理引擎报告的碰撞：碰到道具则吃掉它，撞到障碍物正面则死亡，停下等待复活。
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        // Every trigger the player enters must carry an ItemColliderType. Collider types other
        // than Prop and Front are ignored here.
        switch (other.GetComponent<ItemColliderType>().colType)
        {
            case ItemColliderType.ColType.Prop:
                other.GetComponentInParent<PropBase>().GetItem();
                break;
            case ItemColliderType.ColType.Front:
                // Death here only flags the move part and opens the resurrection panel; the run is
                // not ended in this method.
                playerMoveController.isDelayDead = true;
                UIManager.Instance.ShowPanel(PanelType.ResurreecPanel);
                break;
        }
    }

    void OnUpdate(float deltaTime)
    {
        // Each frame the lane update runs before the move update. deltaTime is whatever the game
        // controller's action passes in.
        playerLaneController.OnUpdate(deltaTime);
        playerMoveController.OnUpdate(deltaTime);
    }
}
