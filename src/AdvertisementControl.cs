/*
 * Bridges ad playback between the game and the Android activity, and routes each ad's outcome.
 * Start downloads a remote config from url and hands it to AdvertisementData; until then, or if
 * the download fails, AdvertisementData uses its bundled config. ShowAdvertisement records the ad
 * type and one callback, then asks the current Android activity to play the ad.
 * FinishAdvertisement or FailAdvertisement later read that stored type and callback, so only one
 * ad request is tracked at a time. On finish, the per-type watch count goes up before the callback
 * runs with true; on failure the callback gets false and nothing is counted; both then send an
 * analytics event for the type.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 广告的统一管理
/// </summary>
public class AdvertisementControl : MonoSingletonBase<AdvertisementControl>
{
    public ADPointType ADPointType;
    /// <summary>
    /// Type of the most recent ShowAdvertisement request; FinishAdvertisement and FailAdvertisement
    /// decide counting and analytics from it.
    /// </summary>
    public AdvertisementData.SwitchType curAdvertiseType;
    /// <summary>
    /// Holds at most the callback of the latest request; either outcome method invokes it once and
    /// then clears it, so a second outcome call for the same ad does not run it again.
    /// </summary>
    public System.Action<bool> adFinishCallBack;

    //参数存储txt的URL，在 PlatformSetting 预设体的 AdvertisementControl 物体上设置
    public string url;
    public override void Init()
    {
    }

    void Start()
    {
        // Runs once when the component starts; until the download succeeds, AdvertisementData
        // keeps the config it loaded from Resources.
        StartCoroutine(IELoadConfig());
    }

    /// <summary>
    /// 广告按钮开关
    /// </summary>
    /// <param name="type">具体广告类型</param>
    /// <returns></returns>
    public bool GetSwitch(AdvertisementData.SwitchType type)
    {
        // Only forwards the call; all gating by player state, config switches, daily caps and
        // intervals happens in AdvertisementData.GetSwitch.
        return SingletonBase<AdvertisementData>.Instance.GetSwitch(type);
    }
    /// <summary>
    /// 播放广告
    /// </summary>
    /// <param name="type">广告类型</param>
    /// <param name="action">广告完成后回调</param>
    public void ShowAdvertisement(AdvertisementData.SwitchType type, System.Action<bool> action = null)
    {
        // Drops any callback left by an earlier ad that never reported back, so an old request
        // cannot be rewarded by this one's outcome.
        adFinishCallBack = null;
        curAdvertiseType = type;
        if (action != null)
            adFinishCallBack += action;
        try
        {
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = unity.GetStatic<AndroidJavaObject>("currentActivity");
            // The enum is concatenated by name, e.g. reborn gives "ShowVideoAdreborn", so renaming
            // a SwitchType member changes the message sent to the activity.
            jo.Call("SendEvent", "Advertisement", "ShowVideoAd"+ (curAdvertiseType));
        }
        catch (System.Exception e)
        {
            // A failure in the Java bridge is only logged; the stored type and callback stay in
            // place and no outcome method is invoked here.
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// 广告播放失败时回调
    /// </summary>
    public void FailAdvertisement()
    {
        Debug.Log("FailAdvertisement");
        // The callback runs before the analytics event and is cleared so it fires at most once.
        if (adFinishCallBack != null)
        {
            //广告没完成不能获得奖励.
            adFinishCallBack(false);
            adFinishCallBack = null;
        }
        // total and turnplate have no case here, so they send no analytics event.
        switch (curAdvertiseType)
        {
            case AdvertisementData.SwitchType.adBtnAgain:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Reward_Again, new string[] { "state", "Fail" });
                break;
            case AdvertisementData.SwitchType.adBtn:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Reward, new string[] { "state", "Fail" });
                break;
            case AdvertisementData.SwitchType.reborn:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Reborn, new string[] { "state", "Fail" });
                break;
            case AdvertisementData.SwitchType.gameEnd:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Double_Up, new string[] { "state", "Fail" });
                break;
            case AdvertisementData.SwitchType.building:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_BuildingUpgrade, new string[] { "state", "Fail" });
                break;
            case AdvertisementData.SwitchType.role:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Player_Upgrade, new string[] { "state", "Fail" });
                break;
            case AdvertisementData.SwitchType.treasureBuy:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Chest_Buy, new string[] { "state", "Fail" });
                break;
            case AdvertisementData.SwitchType.treasureFree:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_ChestFree_Get, new string[] { "state", "Fail" });
                break;
            case AdvertisementData.SwitchType.treasureNormal:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Chest_Open, new string[] { "state", "Fail" });
                break;
        }
    }

    /// <summary>
    /// 广告播放完成时回调
    /// </summary>
    public void FinishAdvertisement()
    {
        Debug.Log("FinishAdvertisement");
        //设置现在可观看广告
		switch (curAdvertiseType)
        {
            // Each listed type has its watch count incremented and lastDate stamped; total and
            // turnplate fall through without counting, so their caps and intervals are not
            // advanced here.
            case AdvertisementData.SwitchType.treasureNormal:
            case AdvertisementData.SwitchType.treasureBuy:
            case AdvertisementData.SwitchType.treasureFree:
            case AdvertisementData.SwitchType.reborn:
            case AdvertisementData.SwitchType.building:
            case AdvertisementData.SwitchType.role:
            case AdvertisementData.SwitchType.gameEnd:
            case AdvertisementData.SwitchType.adBtn:
            case AdvertisementData.SwitchType.adBtnAgain:
                SingletonBase<AdvertisementData>.Instance.SetAdEnable(curAdvertiseType);
                break;
        }
        // The callback runs after the count update, so code inside it that reads
        // AdvertisementData, such as GetAdBtnRewardType with isPre true, sees the incremented
        // count.
        if (adFinishCallBack != null)
        {
            adFinishCallBack(true);
            adFinishCallBack = null;
        }
        // Same type-to-event mapping as FailAdvertisement, reporting Finish instead of Fail.
        switch (curAdvertiseType)
        {
            case AdvertisementData.SwitchType.adBtnAgain:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Reward_Again, new string[] { "state", "Finish" });
                break;
            case AdvertisementData.SwitchType.adBtn:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Reward, new string[] { "state", "Finish" });
                break;
            case AdvertisementData.SwitchType.reborn:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Reborn, new string[] { "state", "Finish" });
                break;
            case AdvertisementData.SwitchType.gameEnd:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Double_Up, new string[] { "state", "Finish" });
                break;
            case AdvertisementData.SwitchType.building:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_BuildingUpgrade, new string[] { "state", "Finish" });
                break;
            case AdvertisementData.SwitchType.role:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Player_Upgrade, new string[] { "state", "Finish" });
                break;
            case AdvertisementData.SwitchType.treasureBuy:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Chest_Buy, new string[] { "state", "Finish" });
                break;
            case AdvertisementData.SwitchType.treasureFree:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_ChestFree_Get, new string[] { "state", "Finish" });
                break;
            case AdvertisementData.SwitchType.treasureNormal:
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Chest_Open, new string[] { "state", "Finish" });
                break;
        }
    }

    /// <summary>
    /// 读取广告配制表
    /// </summary>
    /// <returns></returns>
    IEnumerator IELoadConfig()
    {
        //创建WWW 下载数据
        WWW request = new WWW(url);
        //等待下载完成
        yield return request;
        // On error the bundled config stays in effect and no retry is made.
        if (request.error != null)
        {
            //请求失败
            Debug.Log(request.error);
            yield break;
        }
        // The downloaded text is passed as-is; SetConfigJsonData swaps it in only if it parses to
        // a JSON object.
        string downLoadString = request.text;
        //设置服务器广告数据
        SingletonBase<AdvertisementData>.Instance.SetConfigJsonData(downLoadString);
    }
}
