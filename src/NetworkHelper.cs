using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using BestHTTP;
using MiniJSON;
using UnityEngine;

/// <summary>
/// 排行榜网络请求：玩家账号（本机生成的 id 与由它得出的密码）、网络状态和各个接口地址
/// </summary>
public class NetworkHelper : SingletonBase<NetworkHelper>
{
    /// <summary>
    /// PlayerPrefs key of the user id made on first use.
    /// </summary>
    private const string UserIdKey = "NetworkUserId";

    /// <summary>
    /// 服务器地址，以 "/" 结尾。Read from Public/Data/JSON/Network ("server"); loopback when the
    /// file has none. Every URL below is built from it when read, so setting it moves them all.
    /// </summary>
    public string serverUrl = "http://127.0.0.1:8090/";

    public NetworkHelper()
    {
        TextAsset textAsset = Resources.Load("Public/Data/JSON/Network") as TextAsset;
        if (textAsset != null)
        {
            Dictionary<string, object> setting = Json.Deserialize(textAsset.text) as Dictionary<string, object>;
            if (setting != null && setting.ContainsKey("server"))
            {
                serverUrl = setting["server"].ToString();
            }
        }
    }

    /// <summary>
    /// 创建玩家（昵称）
    /// </summary>
    public string CreateUrl
    {
        get { return serverUrl + "create"; }
    }

    /// <summary>
    /// 上传分数和赛季分数，返回玩家信息；未创建的玩家返回 401
    /// </summary>
    public string UpdateSeasonUrl
    {
        get { return serverUrl + "update"; }
    }

    /// <summary>
    /// 高分榜
    /// </summary>
    public string TopUrl
    {
        get { return serverUrl + "top"; }
    }

    /// <summary>
    /// 赛季榜
    /// </summary>
    public string SeasonUrl
    {
        get { return serverUrl + "season"; }
    }

    /// <summary>
    /// 领取排名奖励
    /// </summary>
    public string RewardUrl
    {
        get { return serverUrl + "reward"; }
    }

    /// <summary>
    /// 领取赛季奖励
    /// </summary>
    public string SeasonReawardUrl
    {
        get { return serverUrl + "season_reward"; }
    }

    /// <summary>
    /// 赛季奖励规则
    /// </summary>
    public string SeasonReawardRuleUrl
    {
        get { return serverUrl + "season_reward_rule"; }
    }

    /// <summary>
    /// 玩家 id：第一次调用时生成并存入 PlayerPrefs，以后一直用它
    /// </summary>
    public string GetUserId()
    {
        if (!PlayerPrefs.HasKey(UserIdKey))
        {
            PlayerPrefs.SetString(UserIdKey, Guid.NewGuid().ToString("N"));
            PlayerPrefs.Save();
        }
        return PlayerPrefs.GetString(UserIdKey);
    }

    /// <summary>
    /// 玩家密码：由 id 算出的 32 位十六进制串（昵称界面显示其中第 10 位起的 12 位）
    /// </summary>
    public string GetUserPassword()
    {
        byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(GetUserId()));
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            builder.Append(hash[i].ToString("x2"));
        }
        return builder.ToString();
    }

    public string GetPlatform()
    {
        return Application.platform.ToString();
    }

    public bool IsNetworkReachabe()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    /// <summary>
    /// 发送请求：表单字段随请求发出，回调在主线程（帧循环）里执行，请求失败时 response 为 null
    /// </summary>
    public void SendRequest(string url, HTTPMethods method, OnRequestFinishedDelegate callback, Dictionary<string, string> form)
    {
        HTTPRequest request = new HTTPRequest(new Uri(url), method, callback);
        if (form != null)
        {
            foreach (KeyValuePair<string, string> field in form)
            {
                request.AddField(field.Key, field.Value);
            }
        }
        request.Send();
    }
}
