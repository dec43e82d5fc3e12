using System;

/// <summary>
/// 普通单例基类：第一次访问 Instance 时创建
/// </summary>
/// <typeparam name="T">单例类型</typeparam>
public class SingletonBase<T> where T : class
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                // Non-public constructors are allowed, so a subclass may keep its constructor private.
                instance = (T)Activator.CreateInstance(typeof(T), true);
            }
            return instance;
        }
    }
}
