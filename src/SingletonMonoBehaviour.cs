using UnityEngine;

/// <summary>
/// 挂在场景或预设体上的单例组件：Awake 时记下 Instance
/// </summary>
/// <typeparam name="T">组件类型</typeparam>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    public static T Instance;

    protected virtual void Awake()
    {
        Instance = (T)this;
    }
}
