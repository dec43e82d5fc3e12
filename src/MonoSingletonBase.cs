using UnityEngine;

/// <summary>
/// 场景单例基类：第一次访问 Instance 时按类型名找到（或新建）同名物体，取得（或添加）组件，再调用一次 Init
/// </summary>
/// <typeparam name="T">组件类型</typeparam>
public class MonoSingletonBase<T> : MonoBehaviour where T : MonoSingletonBase<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // A destroyed component compares equal to null, so a new one is found or made then.
            if (instance == null)
            {
                string objName = typeof(T).Name;
                GameObject obj = GameObject.Find(objName);
                if (obj == null)
                {
                    obj = new GameObject(objName);
                }
                T component = obj.GetComponent<T>();
                if (component == null)
                {
                    component = obj.AddComponent<T>();
                }
                instance = component;
                instance.Init();
            }
            return instance;
        }
    }

    /// <summary>
    /// 初始化，单例创建时调用一次
    /// </summary>
    public virtual void Init()
    {
    }
}
