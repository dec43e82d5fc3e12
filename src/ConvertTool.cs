using System;
using System.Globalization;

/// <summary>
/// 类型转换工具
/// </summary>
public class ConvertTool
{
    /// <summary>
    /// 把用分隔符连接的字符串拆成数组，每一项转换成 T，例如 "1*2000" 用 '*' 拆成 {"1", "2000"}，
    /// "200|5" 转成 int 数组 {200, 5}。空字符串得到空数组。
    /// </summary>
    /// <typeparam name="T">数组元素类型</typeparam>
    /// <param name="str">原字符串</param>
    /// <param name="separator">分隔符</param>
    public static T[] StringToAnyTypeArray<T>(string str, char separator)
    {
        if (string.IsNullOrEmpty(str))
        {
            return new T[0];
        }
        string[] items = str.Split(separator);
        T[] result = new T[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            result[i] = (T)Convert.ChangeType(items[i].Trim(), typeof(T), CultureInfo.InvariantCulture);
        }
        return result;
    }
}
