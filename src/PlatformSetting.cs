using UnityEngine;

/// <summary>
/// 平台设置：渠道、计费版本、设置界面的显示项，以及发给手机平台（Activity）的调用。
/// 设置保存在 Resources/PlatformSetting 预设体里；场景里没有时由 UIManager.Init 加载。
/// </summary>
public class PlatformSetting : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is ready as soon as UIManager.Init has instantiated the prefab.
    /// </summary>
    public static PlatformSetting Instance;

    /// <summary>
    /// 游戏名（设置界面显示）
    /// </summary>
    public string AppName;
    /// <summary>
    /// 是否显示"关于"按钮
    /// </summary>
    public bool ShowAboutInfo;
    /// <summary>
    /// 是否显示"更多游戏"按钮
    /// </summary>
    public bool ShowMoreGame;
    /// <summary>
    /// SDK 渠道；None 时主界面返回键直接存档退出，否则弹出退出确认
    /// </summary>
    public SDKChannelName ChannelType = SDKChannelName.None;
    /// <summary>
    /// 计费版本；审核版（ShenHe）显示额外的计费提示
    /// </summary>
    public PayVersionItemType PayVersionType = PayVersionItemType.Normal;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 手机上弹出一条提示
    /// </summary>
    public void ShowToast(string text)
    {
        CallActivity("Platform", "ShowToast", text);
    }

    /// <summary>
    /// 更多游戏：交给平台打开
    /// </summary>
    public void MoreGame()
    {
        CallActivity("Platform", "MoreGame", null);
    }

    /// <summary>
    /// 关于：交给平台显示
    /// </summary>
    public void AboutInfo()
    {
        CallActivity("Platform", "AboutInfo", null);
    }

    /// <summary>
    /// 退出游戏：通知平台后退出程序
    /// </summary>
    public void ExitGame()
    {
        CallActivity("Platform", "ExitGame", null);
        Application.Quit();
    }

    /// <summary>
    /// Every request to the phone (platform, ad points, statistics) goes through the activity's
    /// SendEvent, as AdvertisementControl sends its ad requests; param null sends the event alone.
    /// A failure only logs, so the game goes on without the phone.
    /// </summary>
    public static void CallActivity(string type, string eventName, string param)
    {
        try
        {
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = unity.GetStatic<AndroidJavaObject>("currentActivity");
            if (param == null)
            {
                jo.Call("SendEvent", type, eventName);
            }
            else
            {
                jo.Call("SendEvent", type, eventName, param);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }
}
