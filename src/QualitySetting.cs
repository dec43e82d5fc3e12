/*
 * Works out the quality level once and caches it: a saved choice wins, and the screen size is used
 * only when nothing is saved.
 */
using UnityEngine;

/// <summary>
/// 画质设置：当前画质取玩家保存的画质，未保存时按设备判断。
/// </summary>
public class QualitySetting : SingletonBase<QualitySetting>
{
    private DeviceQualityLevel curDeviceQualityLevel = DeviceQualityLevel.Null;

    /// <summary>
    /// 当前画质；SettingPanel sets it to the saved level when the settings close.
    /// </summary>
    public DeviceQualityLevel CurDeviceQualityLevel
    {
        get
        {
            if (curDeviceQualityLevel == DeviceQualityLevel.Null)
            {
                curDeviceQualityLevel = SingletonBase<PlayerData>.Instance.GetQualityLevel();
            }
            // Still Null means PlayerData had no saved level, so the screen decides. Later reads
            // return the cached value until the setter changes it.
            if (curDeviceQualityLevel == DeviceQualityLevel.Null)
            {
                curDeviceQualityLevel = GetQualityLevel();
            }
            return curDeviceQualityLevel;
        }
        set
        {
            curDeviceQualityLevel = value;
        }
    }

    public bool IsHighQuality
    {
        get
        {
            return CurDeviceQualityLevel == DeviceQualityLevel.High;
        }
    }

    public bool IsLowQuality
    {
        get
        {
            return CurDeviceQualityLevel == DeviceQualityLevel.Low;
        }
    }

    /// <summary>
    /// 按设备屏幕判断适合的画质：1080x1920 及以上为高，720x1280 及以上为中，其余为低。
    /// </summary>
    public DeviceQualityLevel GetQualityLevel()
    {
        // Compares total pixels, not width and height, so orientation does not matter. For
        // example, 1920x1080 gives 2,073,600 and is High, while 800x1280 gives 1,024,000, above
        // 921,600, and is Middle.
        int pixels = Screen.width * Screen.height;
        if (pixels >= 1080 * 1920)
        {
            return DeviceQualityLevel.High;
        }
        if (pixels >= 720 * 1280)
        {
            return DeviceQualityLevel.Middle;
        }
        return DeviceQualityLevel.Low;
    }
}
