/// <summary>
/// 模型摄像机控制
/// </summary>
using DG.Tweening;
using UnityEngine;


public class UIModelCameraController : SingletonMonoBehaviour<UIModelCameraController> {
    public Camera uiModelCamera;
    /// <summary>
    /// 设置摄像机开关
    /// </summary>
    /// <param name="state"></param>
    public void SetCameraState(bool state)
    {
        // Disabling the camera stops rendering without deactivating its GameObject.
        uiModelCamera.enabled = state;
    }
}
