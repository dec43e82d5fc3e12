/*
 * Grants an advertisement reward and shows it. SetData adds the prop to player data and saves
 * before anything is shown, then sets the icon and the "X" count. Both the button and Back only
 * hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 看广告奖励界面：发放奖励并显示奖励的道具和数量
/// </summary>
public class AdvertisementRewardPanel : PanelBase
{
    public static AdvertisementRewardPanel Instance;

    public Image propIconImage;
    public Text propCountText;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
    }

    /// <summary>
    /// 发放奖励并设置显示，在 ShowPanel 之前调用
    /// </summary>
    /// <param name="type">奖励道具</param>
    /// <param name="count">数量</param>
    public void SetData(PropType type, int count)
    {
        // Granting happens here and not on confirm, so each call to SetData grants the reward
        // again.
        SingletonBase<PlayerData>.Instance.AddPropNum(type, count);
        SingletonBase<PlayerData>.Instance.SaveData();
        propIconImage.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<PropTypeData>.Instance.GetPropIconName((int)type));
        propIconImage.SetNativeSize();
        propCountText.text = "X" + count;
    }

    /// <summary>
    /// 领取按钮：奖励已在 SetData 时发放，这里只关闭界面
    /// </summary>
    public void SureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.HidePanel(PanelType.AdvertisementRewardPanel);
    }

    public override void Back()
    {
        base.Back();
        // Back runs the base behaviour, then the same close path, click sound included.
        SureOnClick();
    }
}
