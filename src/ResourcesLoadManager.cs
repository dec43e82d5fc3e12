using UnityEngine;

/// <summary>
/// 资源加载管理：从 Resources 下的界面、普通、条目预设体目录实例化 UI 预设体
/// </summary>
public class ResourcesLoadManager : SingletonBase<ResourcesLoadManager>
{
    /// <summary>
    /// 界面预设体目录，预设体名即 PanelType 的名字
    /// </summary>
    private const string UIPanelPath = "UI/Panel/";
    /// <summary>
    /// 普通 UI 预设体目录（加载页、新手引导）
    /// </summary>
    private const string UINormalPath = "UI/Normal/";
    /// <summary>
    /// 列表条目预设体目录（商店条目、排行条目）
    /// </summary>
    private const string UIItemPath = "UI/Item/";

    /// <summary>
    /// 加载界面预设体
    /// </summary>
    public GameObject LoadUIPanelPrefab(PanelType panelType)
    {
        return LoadPrefab(UIPanelPath + panelType.ToString());
    }

    /// <summary>
    /// 加载普通 UI 预设体
    /// </summary>
    public GameObject LoadUINormalPrefab(string name)
    {
        return LoadPrefab(UINormalPath + name);
    }

    /// <summary>
    /// 加载列表条目预设体
    /// </summary>
    public GameObject LoadUIItemPrefab(string name)
    {
        return LoadPrefab(UIItemPath + name);
    }

    /// <summary>
    /// 实例化预设体，实例沿用预设体的名字
    /// </summary>
    private GameObject LoadPrefab(string path)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        GameObject obj = Object.Instantiate(prefab) as GameObject;
        obj.name = prefab.name;
        return obj;
    }
}
