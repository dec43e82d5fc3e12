/*
 * Decides whether each kind of ad may be offered, and tracks how often the player has watched it.
 * Limits come from a JSON config: first the bundled Resources copy, then a downloaded copy that
 * replaces it whole if SetConfigJsonData receives one. Per-type watch counts and last-watch times
 * are kept in persisted "<type>Config" entries through the base class's GetProperty, SetProperty
 * and SaveData. GetSwitch layers the player's ad state, the global and per-type switches and guide
 * progress over IsAdEnable, which applies a daily reset, a daily cap and a minimum interval;
 * SetAdEnable records a watch. The adBtn reward getters map the current count to a reward entry.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class AdvertisementData : IJsonData<AdvertisementData>
{
    //广告按钮完整开关类型
    public enum SwitchType
    {
        /// <summary>
        /// Member names double as config keys: "switch" entries use the bare name and limits live
        /// under name plus "Config". Renaming a member breaks those lookups and changes the Android
        /// event name.
        /// </summary>
        total,                  //广告总开关
        treasureNormal,         //宝箱普通观看
        treasureBuy,            //宝箱词条购买
        treasureFree,           //宝箱正面界面免费
        reborn,                 //字母复活按钮广告
        building,               //建筑是否可升级
        role,                   //角色是否可升级
        gameEnd,                //局内结束界面，主角血量为0
        adBtn,                  //局内广告界面
        turnplate,               //转盘广告
        adBtnAgain,             //再次看一次广告的类型
    }

    /// <summary>
    /// 本地保存数值
    /// </summary>
    private string[] rewardTypeList;
    /// <summary>
    /// Parallel to rewardTypeList; ReadAdBtnRewardData fills both lazily, once.
    /// </summary>
    private int[] rewardCount;

    /// <summary>
    /// 读取配置表数值
    /// </summary>
    protected Dictionary<string, object> configJsonData = new Dictionary<string, object>();
    /// <summary>
    /// 构造函数，init database
    /// </summary>
    public AdvertisementData()
    {
        // Persisted counters are set up before the bundled config is read; a network config can
        // later replace only the config.
        InitData("Advertisement", true, false);
        ReadConfigJson();
    }

    /// <summary>
    /// 广告类型开关，是否有广告按钮
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool GetSwitch(SwitchType type)
    {
        // Checks run cheapest first: player ad state, then the global switch, then the per-type
        // switch; any false ends the check.
        if (!SingletonBase<PlayerData>.Instance.GetAdState())
        {
            return false;
        }
        string totalSwitch = ReadConfigProperty("switch", "total").ToString();
        // bool.Parse accepts "True" or "False" in any case, which is what a JSON boolean's
        // ToString gives; other text throws.
        if (bool.Parse(totalSwitch)==false)
        {
            return false;
        }
        string info = ReadConfigProperty("switch", type.ToString()).ToString();
        bool isEnable= bool.Parse(info);
        if (isEnable)
        {
            switch (type)
            {
                case SwitchType.treasureNormal:
                case SwitchType.treasureBuy:
                case SwitchType.treasureFree:
                case SwitchType.reborn:
				case SwitchType.gameEnd:
				case SwitchType.adBtn:
                case SwitchType.adBtnAgain:
                    return IsAdEnable(type);
                // building and role are also held back until the matching UI guide step reports
                // done.
                case SwitchType.building:
                    if (SingletonBase<PlayerData>.Instance.GetUIGuideBuildUpgradeState()==true)
                    {
                        return IsAdEnable(type);
                    }
                    return false;
                case SwitchType.role:
                    if (SingletonBase<PlayerData>.Instance.GetUIGuideCharacterUpgradeState() == true)
                    {
                        return IsAdEnable(type);
                    }
                    return false;
                // turnplate and total skip the caps and intervals and return the switch value
                // alone.
                default:
                    break;
            }
        }
        return isEnable;
    }

    /// <summary>
    /// 广告是否可播放
    /// </summary>
    /// <returns></returns>
    public bool IsAdEnable(SwitchType adType)
    {
        // Must run first: it zeroes the count when the day has changed, so the cap below is
        // checked against today's count. Example: with maxTime 3 and interval 60, two watches
        // today and the last one 90 seconds ago gives true; a third watch makes it false until the
        // next day.
        IsSameDayAndRefreshCurTime(adType);
        if (IsOutOfMaxTime(adType))
        {
            return false;
        }
        if (IsOutOfTimeInterval(adType))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 设置广告已可播放
    /// </summary>
    /// <param name="adType">type:广告类型</param>
    public void SetAdEnable(SwitchType adType)
    {
        // Called from FinishAdvertisement after an ad finishes; increments the count and stamps
        // lastDate, which both the cap and the interval checks read.
        AddCurTime(adType);
    }
    /// <summary>
    /// 是否是同一天，如果是则刷新CurTime
    /// </summary>
    /// <param name="type">哪个类型的广告</param>
    /// <returns></returns>
    private bool IsSameDayAndRefreshCurTime(SwitchType type)
    {
        // IsAdEnable ignores the return value; only the reset side effect matters there.
        string keyName = type.ToString() + "Config";
        DateTime localDateTime = DateTime.Now;
        string lastdateStr = GetProperty(keyName, "lastDate").ToString();
        //初始日期
        System.DateTime dt1 = System.DateTime.MinValue;
        int dateDiff = 0;
        if (!string.IsNullOrEmpty(lastdateStr))
        {
            // AddCurTime wrote lastDate with DateTime.Now.ToString(), so parsing relies on the
            // same current-culture format.
            dt1 = DateTime.Parse(lastdateStr);
            if (localDateTime.Year == dt1.Year)
            {
                // Compares calendar days, not 24-hour spans: 23:59 followed by 00:01 the next day
                // gives 1. A lastDate later in the same year gives a negative value and keeps the
                // count.
                dateDiff = localDateTime.DayOfYear - dt1.DayOfYear;
            }
            else
            {
                // Any change of year counts as a new day.
                dateDiff = 1;
            }
        }
        else
        {
            dateDiff = 1;
        }
        if (dateDiff >= 1)
        {
            // Only the count is reset; lastDate is kept, so the interval check still measures from
            // the last actual watch.
            SetProperty(keyName, "curTime", 0);
            return false;
        }
        this.SaveData();
        return true;
    }
    /// <summary>
    /// 是否过期,时间间隔
    /// </summary>
    /// <param name="type">哪个类型的广告</param>
    /// <returns></returns>
    private bool IsOutOfTimeInterval(SwitchType type)
    {
        string keyName = type.ToString() + "Config";
        System.DateTime localTime = System.DateTime.Now;
        string lastdateStr = GetProperty(keyName, "lastDate").ToString();
        System.DateTime lastTime = System.DateTime.MinValue;
        int dateDiff = 0;
        if (!string.IsNullOrEmpty(lastdateStr))
        {
            lastTime = DateTime.Parse(lastdateStr);
            TimeSpan spanTime = localTime - lastTime;
            // Whole seconds since the last watch, truncated toward zero.
            dateDiff = (int)spanTime.TotalSeconds;
        }
        else
        {
            // Never watched: the largest int passes any interval.
            dateDiff = (int)int.MaxValue;
        }

        // The interval is in seconds and comes from the current config; e.g. interval 300 with a
        // watch 120 seconds ago gives false.
        int timeInterval = int.Parse(ReadConfigProperty(keyName, "interval").ToString());

        if (dateDiff >= timeInterval)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// curTime +1
    /// </summary>
    private void AddCurTime(SwitchType type)
    {
        string keyName = type.ToString() + "Config";
        int curTime = int.Parse(GetProperty(keyName, "curTime").ToString());
        // The pre-increment stores the new value, e.g. 2 becomes 3.
        SetProperty(keyName, "curTime", ++curTime);
        SetProperty(keyName, "lastDate", DateTime.Now.ToString());
        this.SaveData();
    }
    /// <summary>
    /// 是否过最大看广告次数
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private bool IsOutOfMaxTime(SwitchType type)
    {
        string keyName = type.ToString() + "Config";
        int curTime = int.Parse(GetProperty(keyName, "curTime").ToString());
        int maxTime = int.Parse(ReadConfigProperty(keyName, "maxTime").ToString());
        // Reaching the cap already blocks: with maxTime 3, a count of 3 is over.
        if (curTime >= maxTime)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 已经看了广告的次数
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int GetAdvertiseTimes(SwitchType type)
    {
        string keyName = type.ToString() + "Config";
        int curTime = int.Parse(GetProperty(keyName, "curTime").ToString());
        return curTime;
    }
    /// <summary>
    /// 观看广告的奖励
    /// </summary>
    private void ReadAdBtnRewardData()
    {
        // The lists are built once; a config downloaded after the first call does not change them.
        if (rewardTypeList != null)
        {
            return;
        }
        string rewardTypeStr=ReadConfigProperty("adBtnConfig", "rewardType").ToString();
        // Pipe-separated text, e.g. "3|5|10", becomes three entries.
        rewardTypeList = rewardTypeStr.Split('|');
        string rewardCountStr = ReadConfigProperty("adBtnConfig", "rewardCount").ToString();

        string[] tempstrs = rewardCountStr.Split('|');
        rewardCount = new int[tempstrs.Length];
        for (int i = 0; i < tempstrs.Length; i++)
        {
            // int.Parse throws on an empty or non-numeric piece.
            rewardCount[i] = int.Parse(tempstrs[i]);
        }
    }
    /// <summary>
    /// 广告提示的奖励类型
    /// </summary>
    /// <returns></returns>
    public PropType GetAdBtnRewardType(bool isPre)
    {
        ReadAdBtnRewardData();
        // The persisted adBtn count is the index; isPre steps back one to the reward of an ad
        // SetAdEnable has just counted.
        int curIndex = int.Parse(GetProperty("adBtnConfig", "curTime").ToString());
        if (isPre)
        {
            curIndex--;
        }
        // Only indices below Length-1 read the list; e.g. with four entries, counts 0 to 2 use
        // entries 0 to 2, and count 3 or more takes the random branch.
        if (curIndex < rewardTypeList.Length - 1)
        {
            return (PropType)Enum.Parse(typeof(PropType), rewardTypeList[curIndex]);
        }
        else
        {
            // Random.Range with ints excludes the upper bound, so the PropType value is 6, 7, 8 or
            // 9.
            int index = UnityEngine.Random.Range(6, 10);
            return (PropType)(index);
        }
    }
    /// <summary>
    /// 广告提示的奖励数量
    /// </summary>
    /// <returns></returns>
    public int GetAdBtnRewardCount(bool isPre)
    {
        ReadAdBtnRewardData();
        int curIndex = int.Parse(GetProperty("adBtnConfig", "curTime").ToString());
        if (isPre)
        {
            curIndex--;
        }
        // Counts past the list reuse its last entry: with [3,5,10], count 1 gives 5 and count 5
        // gives 10.
        if (curIndex < rewardCount.Length - 1)
        {
            return rewardCount[curIndex];
        }
        else
        {
            return rewardCount[rewardCount.Length - 1];
        }
    }

    /// <summary>
    /// 广告的配制表
    /// </summary>
    private void ReadConfigJson()
    {
        string path = "Public/Data/JSON/AdvertisementConfig";
        // Resources.Load takes a path under a Resources folder without extension; .text needs the
        // asset to exist as a TextAsset.
        TextAsset textAsset = Resources.Load(path) as TextAsset;
        configJsonData = MiniJSON.Json.Deserialize(textAsset.text) as Dictionary<string, object>;
    }

    /// <summary>
    /// 获取广告配制表的数据
    /// </summary>
    /// <param name="keyName"></param>
    /// <returns></returns>
    private object ReadConfigProperty(string keyName)
    {
        // The dictionary indexer throws KeyNotFoundException on a missing key; the two-level
        // overload below behaves the same at both levels.
        object reslut = configJsonData[keyName];
        return reslut;
    }
    /// <summary>
    /// 获取广告配制表的数据
    /// </summary>
    /// <param name="keyName"></param>
    /// <param name="secondKeyName"></param>
    /// <returns></returns>
    private object ReadConfigProperty(string keyName, string secondKeyName)
    {
        object reslut;
        // The top-level value must itself be a JSON object, e.g. "switch" or "rebornConfig".
        Dictionary<string, object> configData = configJsonData[keyName] as Dictionary<string, object>;
        reslut = configData[secondKeyName];
        return reslut;
    }

    /// <summary>
    /// 设置服务器配制表的数据
    /// </summary>
    /// <param name="str"></param>
    public void SetConfigJsonData(string str)
    {
        Dictionary<string, object> temp = null;
        try
        {
            // A top-level array or unparsable text yields no dictionary, and the current config is
            // kept.
            temp = MiniJSON.Json.Deserialize(str) as Dictionary<string, object>;
        }
        catch
        {
            Debug.LogError("Json format error");
            return;
        }
        if (temp != null)
        {
            // Replaces the whole config, so the downloaded JSON must contain every switch and
            // limit entry the getters read.
            this.configJsonData = temp;
            Debug.Log("Set Advertise ConfigData By net work");
        }
    }

}
