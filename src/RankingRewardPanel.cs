/*
 * Shows the energy and key amounts of a claimed ranking reward; RankingPanel fills it through
 * InitData and then opens it, and its button or back action hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingRewardPanel : PanelBase {

    public static RankingRewardPanel Instance;

    // 能量币
    public Text coinText;
    // 晶石
    public Text keyText;

    public override void InitPanel()
    {
        base.InitPanel();
        Instance = this;
	}

    /// <summary>
    /// 设置奖励信息
    /// </summary>
    public void InitData(int coinCount, int keyCount)
    {
        coinText.text = "X" + coinCount;
        keyText.text = "X" + keyCount;
    }

    public void OnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.HidePanel(PanelType.RankingRewardPanel);
    }

    public override void Back()
    {
        base.Back();
        OnClick();
    }
}
