using System;
using UnityEngine;

/// <summary>
/// 游戏控制器：一局的开始、暂停、继续和结束，并驱动局内的帧。
/// Each frame advances GameTime, then, while the game is not paused, hands GameTime's DeltaTime
/// to every updateAction listener (items check their colliders, the player moves).
/// </summary>
public class GameController : MonoSingletonBase<GameController>
{
    /// <summary>
    /// 局内每帧更新，参数是 GameTime 的 DeltaTime；暂停时不调用。
    /// </summary>
    public event Action<float> updateAction;

    /// <summary>
    /// 游戏状态变化 (isPause, isGameEnd)，由 Pause、Resume、GameEnd 发出。
    /// </summary>
    public event Action<bool, bool> gameStateChangeEvent;

    /// <summary>
    /// 是否在一局之中（StartRun 到 GameEnd）
    /// </summary>
    public bool isRunning;

    /// <summary>
    /// 本局是否已结束；结束后 Pause/Resume 不再改变状态
    /// </summary>
    public bool isGameEnd;

    /// <summary>
    /// Called once when the controller is made and again by UIManager while loading, so it only
    /// sets the clock back and leaves the controller out of a run.
    /// </summary>
    public override void Init()
    {
        isRunning = false;
        isGameEnd = false;
        SingletonBase<GameTime>.Instance.Init();
    }

    void Update()
    {
        SingletonBase<GameTime>.Instance.OnUpdate(Time.deltaTime);
        if (SingletonBase<GameData>.Instance.IsPause)
        {
            return;
        }
        if (updateAction != null)
        {
            updateAction(SingletonBase<GameTime>.Instance.DeltaTime);
        }
    }

    /// <summary>
    /// 开始一局：本局数据清零，时钟从 0 开始，玩家回到起点，相机切到跑酷视角。
    /// </summary>
    public void StartRun()
    {
        SingletonBase<GameData>.Instance.Reset();

        SingletonBase<GameTime>.Instance.Init();
        SingletonBase<GameTime>.Instance.TimeScale = 1f;
        PlayerMoveData.Instance.Init();

        isGameEnd = false;
        isRunning = true;

        PlayerController.Instance.StartRun();
        PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.Run);
    }

    /// <summary>
    /// 暂停：GameTime 的 DeltaTime 归零，updateAction 停止。
    /// </summary>
    public void Pause()
    {
        if (isGameEnd)
        {
            return;
        }
        SingletonBase<GameData>.Instance.IsPause = true;
        SendGameStateChange(true, false);
    }

    /// <summary>
    /// 继续。PausePanel hides itself (and so calls Resume) right after its sure button ended the
    /// run, so an ended run stays stopped.
    /// </summary>
    public void Resume()
    {
        if (isGameEnd)
        {
            return;
        }
        SingletonBase<GameData>.Instance.IsPause = false;
        SendGameStateChange(false, false);
    }

    /// <summary>
    /// 结束本局：时钟停下，玩家不再接受操作，本局收集的能量加给玩家并存档。The callers (PausePanel, ResurreecPanel) hide the
    /// game panels and show GameEndingScorePanel themselves.
    /// </summary>
    public void GameEnd()
    {
        if (isGameEnd)
        {
            return;
        }
        isGameEnd = true;
        isRunning = false;
        SingletonBase<GameData>.Instance.IsPause = true;
        PlayerController.Instance.GameEnd();
        SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Energy, SingletonBase<GameData>.Instance.EnergyCount);
        SingletonBase<PlayerData>.Instance.SaveData();
        SendGameStateChange(true, true);
    }

    private void SendGameStateChange(bool isPause, bool isEnd)
    {
        if (gameStateChangeEvent != null)
        {
            gameStateChangeEvent(isPause, isEnd);
        }
    }
}
