/*
 * A lazily created singleton. The first GetInstance reads the table from Resources and keeps every
 * non-empty "word" value. IsIllegal runs an ordinal, case-insensitive substring search and returns
 * true on the first hit.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// 敏感词表：Public/Data/JSON/BleakWord 中每行一个词（"word"），昵称里含有任何一个词（不分大小写）即为非法
/// </summary>
public class BleakWordData
{
    private static BleakWordData instance;

    private List<string> wordList = new List<string>();

    public static BleakWordData GetInstance()
    {
        if (instance == null)
        {
            instance = new BleakWordData();
        }
        return instance;
    }

    private BleakWordData()
    {
        TextAsset textAsset = Resources.Load("Public/Data/JSON/BleakWord") as TextAsset;
        Dictionary<string, object> table = Json.Deserialize(textAsset.text) as Dictionary<string, object>;
        foreach (object row in table.Values)
        {
            string word = (row as Dictionary<string, object>)["word"].ToString();
            // Empty words are skipped because IndexOf with an empty string returns 0, which would
            // match every name.
            if (word.Length > 0)
            {
                wordList.Add(word);
            }
        }
    }

    /// <summary>
    /// 是否包含敏感词
    /// </summary>
    public bool IsIllegal(string str)
    {
        for (int i = 0; i < wordList.Count; i++)
        {
            if (str.IndexOf(wordList[i], StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }
        }
        return false;
    }
}
