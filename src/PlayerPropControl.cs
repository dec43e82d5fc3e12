/*
 * Holds the magnet flag and a model object under the player. Awake makes sure the model exists, so
 * ResetProp can always hide it.
 */
using UnityEngine;

/// <summary>
/// 玩家道具：磁铁是否开启，以及开启时显示在玩家身边的磁铁模型（金币飞向它）。
/// </summary>
public class PlayerPropControl : MonoBehaviour
{
    /// <summary>
    /// 磁铁模型是否显示
    /// </summary>
    public bool isMagnet;

    /// <summary>
    /// 磁铁模型
    /// </summary>
    public Transform magnetModel;

    void Awake()
    {
        if (magnetModel == null)
        {
            magnetModel = new GameObject("MagnetModel").transform;
            magnetModel.SetParent(transform);
            magnetModel.localPosition = new Vector3(0, 1.2f, 0);
            magnetModel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 一局开始时没有磁铁
    /// </summary>
    public void ResetProp()
    {
        isMagnet = false;
        magnetModel.gameObject.SetActive(false);
    }
}
