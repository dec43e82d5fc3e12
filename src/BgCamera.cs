/*
 * Holds the background camera and its particle system. Init fills any missing reference from its
 * own object or creates it, adding a camera component or a child "BgPS" with a ParticleSystem.
 * Showing activates the object before Play, and hiding stops the particles before deactivating.
 */
using UnityEngine;

/// <summary>
/// 背景相机：显示或隐藏背景粒子（BgPsProp 触发）。
/// </summary>
public class BgCamera : MonoSingletonBase<BgCamera>
{
    public Camera bgCamera;

    public ParticleSystem bgPS;

    public override void Init()
    {
        if (bgCamera == null)
        {
            bgCamera = GetComponent<Camera>();
        }
        if (bgCamera == null)
        {
            bgCamera = gameObject.AddComponent<Camera>();
        }
        if (bgPS == null)
        {
            GameObject go = new GameObject("BgPS");
            go.transform.SetParent(transform);
            bgPS = go.AddComponent<ParticleSystem>();
        }
    }

    public void ShowBgPS()
    {
        bgPS.gameObject.SetActive(true);
        bgPS.Play();
    }

    public void HideBgPS()
    {
        bgPS.Stop();
        bgPS.gameObject.SetActive(false);
    }
}
