/*
 * Places the camera in one of three modes. In the two run modes it follows the player at a fixed
 * offset every frame, and in scene-show mode it stays at a fixed point. SetCameraType applies the
 * new mode's position at once.
 */
using UnityEngine;

/// <summary>
/// 玩家相机：局内跟在玩家身后（普通跑道或单跑道两种距离），主界面时停在场景展示的位置。
/// </summary>
public class PlayerCamera : MonoSingletonBase<PlayerCamera>
{
    public enum CameraType
    {
        Run,
        SingleRun,
        SceneShow
    }

    public CameraType curCameraType = CameraType.SceneShow;

    public Camera selfCamera;

    /// <summary>
    /// 切换场景时播放的粒子
    /// </summary>
    public ParticleSystem changeScenePS;

    [Header("普通跑道时相对玩家的位置")]
    public Vector3 runOffset = new Vector3(0, 3.5f, -6f);

    [Header("单跑道时相对玩家的位置")]
    public Vector3 singleRunOffset = new Vector3(0, 2.5f, -4f);

    [Header("场景展示时的位置")]
    public Vector3 sceneShowPos = new Vector3(0, 2f, -8f);

    public override void Init()
    {
        // A camera assigned in the inspector is kept. Otherwise the one on this object is used,
        // and one is added if there is none.
        if (selfCamera == null)
        {
            selfCamera = GetComponent<Camera>();
        }
        if (selfCamera == null)
        {
            selfCamera = gameObject.AddComponent<Camera>();
        }
        if (changeScenePS == null)
        {
            // The particle object made here starts inactive; ShowChangeScenePS activates it before
            // playing.
            GameObject go = new GameObject("ChangeScenePS");
            go.transform.SetParent(transform);
            changeScenePS = go.AddComponent<ParticleSystem>();
            go.SetActive(false);
        }
        transform.position = sceneShowPos;
    }

    public void SetCameraType(CameraType type)
    {
        curCameraType = type;
        UpdatePosition();
    }

    /// <summary>
    /// 播放切换场景粒子
    /// </summary>
    public void ShowChangeScenePS()
    {
        changeScenePS.gameObject.SetActive(true);
        changeScenePS.Play();
    }

    void LateUpdate()
    {
        // Once SetCameraType has placed the camera, scene-show needs no per-frame move.
        if (curCameraType != CameraType.SceneShow)
        {
            UpdatePosition();
        }
    }

    private void UpdatePosition()
    {
        switch (curCameraType)
        {
            case CameraType.Run:
                // Example: a player at (0,0,10) with runOffset (0,3.5,-6) puts the camera at
                // (0,3.5,4).
                transform.position = PlayerController.Instance.selfTran.position + runOffset;
                break;
            case CameraType.SingleRun:
                transform.position = PlayerController.Instance.selfTran.position + singleRunOffset;
                break;
            case CameraType.SceneShow:
                transform.position = sceneShowPos;
                break;
        }
    }
}
