/*
 * Loads UI sprites from Resources by name and caches each result, so a name is loaded at most once
 * until InitSpriteInfoList clears the cache.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 图片管理：按名字取得 UI 图片，取过的图片缓存起来
/// </summary>
public class SpriteManager : SingletonBase<SpriteManager>
{
    /// <summary>
    /// 名字到图片的缓存
    /// </summary>
    private Dictionary<string, Sprite> spriteInfoDic = new Dictionary<string, Sprite>();

    /// <summary>
    /// 初始化图片列表（清空缓存）
    /// </summary>
    public void InitSpriteInfoList()
    {
        spriteInfoDic.Clear();
    }

    /// <summary>
    /// 按名字取得图片
    /// </summary>
    public Sprite GetSpriteByName(string name)
    {
        Sprite sprite;
        if (!spriteInfoDic.TryGetValue(name, out sprite))
        {
            sprite = Resources.Load<Sprite>(name);
            // A failed load caches null too, so a missing name keeps returning null without
            // loading again.
            spriteInfoDic.Add(name, sprite);
        }
        return sprite;
    }
}
