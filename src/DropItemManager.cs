/*
 * Places reward objects at checkpoint positions and keeps a stack of hidden objects per name for
 * reuse. DropReward takes the most recently pooled object of the wanted name, or else creates an
 * empty GameObject with that name. Recycle hides an object, moves it under a pool root made on
 * first use, and pushes it onto the stack keyed by its current name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 掉落物管理：检查点掉落的奖励物品，用完回收到池中再用。
/// The reward is a treasure chest, or a key when the player's four normal treasure slots are full.
/// </summary>
public class DropItemManager : SingletonBase<DropItemManager>
{
    public const string TreasureRewardName = "TreasureReward";
    public const string KeyRewardName = "KeyReward";

    private Transform poolRoot;
    private Dictionary<string, Stack<Transform>> poolDic = new Dictionary<string, Stack<Transform>>();

    /// <summary>
    /// 在 pos 放下一个奖励物品并返回它
    /// </summary>
    /// <param name="pos">位置</param>
    /// <param name="isFourFull">四个普通宝箱位是否已满</param>
    public Transform DropReward(Vector3 pos, bool isFourFull)
    {
        string rewardName = isFourFull ? KeyRewardName : TreasureRewardName;
        Transform item = null;
        Stack<Transform> pool;
        if (poolDic.TryGetValue(rewardName, out pool))
        {
            // Entries that compare equal to null are skipped, since Unity treats a destroyed
            // object as null.
            while (pool.Count > 0 && item == null)
            {
                item = pool.Pop();
            }
        }
        if (item == null)
        {
            item = new GameObject(rewardName).transform;
        }
        // Clearing the parent takes a reused object out of the pool root, so pos is its world
        // position.
        item.SetParent(null);
        item.position = pos;
        item.gameObject.SetActive(true);
        return item;
    }

    /// <summary>
    /// 回收掉落物：隐藏并放回池中
    /// </summary>
    public void Recycle(Transform item)
    {
        if (item == null)
        {
            return;
        }
        item.gameObject.SetActive(false);
        item.SetParent(GetPoolRoot());
        Stack<Transform> pool;
        // The key is the object's name at recycle time. DropReward reuses an object only if that
        // name is still one of the two reward names.
        if (!poolDic.TryGetValue(item.name, out pool))
        {
            pool = new Stack<Transform>();
            poolDic.Add(item.name, pool);
        }
        pool.Push(item);
    }

    private Transform GetPoolRoot()
    {
        if (poolRoot == null)
        {
            poolRoot = new GameObject("DropItemPool").transform;
        }
        return poolRoot;
    }
}
