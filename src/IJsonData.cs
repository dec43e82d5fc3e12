using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Json 数据表基类。表是 Resources/Public/Data/JSON/&lt;name&gt;.json 里的一个对象，按 key（行 id）
/// 分行，每行是 subKey（列名）到值的对象：{"1": {"col": value}, "2": {...}}。
/// 需要存档的表把玩家的那份存在 PlayerPrefs 里，键就是表名；新玩家从默认表开始。
/// </summary>
/// <typeparam name="T">数据表类型</typeparam>
public class IJsonData<T> : SingletonBase<T> where T : class
{
    /// <summary>
    /// 数据表所在的 Resources 目录
    /// </summary>
    private const string JsonPath = "Public/Data/JSON/";

    /// <summary>
    /// 当前使用的数据（玩家存档，或只读表的默认数据）
    /// </summary>
    protected Dictionary<string, object> jsonData = new Dictionary<string, object>();

    /// <summary>
    /// 表名，也是 PlayerPrefs 里存档的键
    /// </summary>
    protected string dataName;

    /// <summary>
    /// 是否把玩家的数据存到 PlayerPrefs
    /// </summary>
    protected bool isSaveData;

    /// <summary>
    /// 读取数据表
    /// </summary>
    /// <param name="name">表名（Resources/Public/Data/JSON 下的文件名，不带扩展名）</param>
    /// <param name="isSave">是否是玩家存档：是则先读 PlayerPrefs 里的那份，没有时用默认表</param>
    /// <param name="isEncrypt">存档是否加密；本项目的数据都是明文，调用方都传 false</param>
    public void InitData(string name, bool isSave, bool isEncrypt)
    {
        dataName = name;
        isSaveData = isSave;

        TextAsset textAsset = Resources.Load(JsonPath + name) as TextAsset;
        Dictionary<string, object> defaultData = MiniJSON.Json.Deserialize(textAsset.text) as Dictionary<string, object>;
        jsonData = defaultData;
        if (!isSave)
        {
            return;
        }

        string saved = PlayerPrefs.GetString(name, string.Empty);
        if (string.IsNullOrEmpty(saved))
        {
            return;
        }
        Dictionary<string, object> savedData = MiniJSON.Json.Deserialize(saved) as Dictionary<string, object>;
        if (savedData == null)
        {
            return;
        }
        // Keys that the saved copy lacks (an older save, or a save written by hand) keep their
        // default values, so every key of the defaults file can always be read.
        foreach (KeyValuePair<string, object> row in defaultData)
        {
            if (!savedData.ContainsKey(row.Key))
            {
                savedData[row.Key] = row.Value;
                continue;
            }
            Dictionary<string, object> savedRow = savedData[row.Key] as Dictionary<string, object>;
            Dictionary<string, object> defaultRow = row.Value as Dictionary<string, object>;
            if (savedRow == null || defaultRow == null)
            {
                continue;
            }
            foreach (KeyValuePair<string, object> column in defaultRow)
            {
                if (!savedRow.ContainsKey(column.Key))
                {
                    savedRow[column.Key] = column.Value;
                }
            }
        }
        jsonData = savedData;
    }

    /// <summary>
    /// 读取一个值
    /// </summary>
    /// <param name="key">行（或分组）名</param>
    /// <param name="subKey">列名</param>
    public object GetProperty(string key, string subKey)
    {
        Dictionary<string, object> row = jsonData[key] as Dictionary<string, object>;
        return row[subKey];
    }

    /// <summary>
    /// 修改一个值（只改内存里的数据，SaveData 时写回存档）
    /// </summary>
    /// <param name="key">行（或分组）名</param>
    /// <param name="subKey">列名</param>
    /// <param name="value">新值</param>
    public void SetProperty(string key, string subKey, object value)
    {
        Dictionary<string, object> row;
        if (jsonData.ContainsKey(key))
        {
            row = jsonData[key] as Dictionary<string, object>;
        }
        else
        {
            row = new Dictionary<string, object>();
            jsonData[key] = row;
        }
        row[subKey] = value;
    }

    /// <summary>
    /// 保存玩家数据到 PlayerPrefs；只读表不保存
    /// </summary>
    public void SaveData()
    {
        if (!isSaveData)
        {
            return;
        }
        PlayerPrefs.SetString(dataName, MiniJSON.Json.Serialize(jsonData));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 是否有这个值
    /// </summary>
    protected bool HasProperty(string key, string subKey)
    {
        if (!jsonData.ContainsKey(key))
        {
            return false;
        }
        Dictionary<string, object> row = jsonData[key] as Dictionary<string, object>;
        return row != null && row.ContainsKey(subKey);
    }

    /// <summary>
    /// 是否有这一行
    /// </summary>
    protected bool HasRow(string key)
    {
        return jsonData.ContainsKey(key);
    }

    /// <summary>
    /// 行数
    /// </summary>
    protected int GetRowCount()
    {
        return jsonData.Count;
    }

    protected int GetInt(string key, string subKey)
    {
        return Convert.ToInt32(GetProperty(key, subKey));
    }

    protected float GetFloat(string key, string subKey)
    {
        return Convert.ToSingle(GetProperty(key, subKey));
    }

    protected string GetString(string key, string subKey)
    {
        object value = GetProperty(key, subKey);
        return value == null ? string.Empty : value.ToString();
    }

    /// <summary>
    /// 布尔值可以写成 true/false，也可以写成 "True"/"False"
    /// </summary>
    protected bool GetBool(string key, string subKey)
    {
        object value = GetProperty(key, subKey);
        if (value is bool)
        {
            return (bool)value;
        }
        return bool.Parse(value.ToString());
    }
}
