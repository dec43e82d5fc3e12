/// <summary>
/// 广告打点接口：界面打开、关闭等时机通知平台（平台据此决定是否展示插屏等广告）
/// </summary>
public class ADInterface : MonoSingletonBase<ADInterface>
{
    /// <summary>
    /// 发送打点
    /// </summary>
    /// <param name="type">打点类型，如 MainStart、GiftEnd</param>
    /// <param name="param">附加参数，没有时为 null</param>
    public void SendPointType(ADPointType type, string param = null)
    {
        // The enum name is the point the host receives, e.g. "MainStart".
        PlatformSetting.CallActivity("ADPoint", type.ToString(), param);
    }
}
