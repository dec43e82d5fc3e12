/*
 * Grants and shows the reward of one opened treasure chest. Each Open method activates only its
 * chest's object and passes that chest's content string to GetReward. GetReward parses the string
 * into prop types and counts, adds each to the player's props, saves once, and then fills and
 * shows one reward slot per prop. SureOnClick and Back only hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开宝箱获奖界面：发放所开宝箱的奖励并显示。
/// 各宝箱的内容格式同礼包："道具类型id*数量|道具类型id*数量"。
/// </summary>
public class TreasureWinningPanel : PanelBase
{
    public static TreasureWinningPanel Instance;

    /// <summary>
    /// 普通宝箱内容
    /// </summary>
    public string normalTreasureContent = "1*600|6*10|7*5";
    /// <summary>
    /// 免费宝箱内容
    /// </summary>
    public string freeTreasureContent = "1*300|8*3|9*3";
    /// <summary>
    /// 钻石（钥匙）宝箱内容
    /// </summary>
    public string jewelTreasureContent = "1*3000|3*20|6*10|8*10";

    public GameObject normalTreasureObj;
    public GameObject freeTreasureObj;
    public GameObject jewelTreasureObj;

    /// <summary>
    /// 奖励格子；内容多于格子时多出的道具照样发放，只是不显示
    /// </summary>
    public GameObject[] rewardItemArray;
    public Image[] rewardIconArray;
    public Text[] rewardCountTextArray;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
    }

    /// <summary>
    /// 打开普通宝箱
    /// </summary>
    /// <param name="isTimeUp">true：解锁时间已到；false：花钥匙立即打开。两种打开的是同一个宝箱，奖励相同</param>
    public void OpenNormalTreasure(bool isTimeUp)
    {
        ShowTreasure(normalTreasureObj);
        GetReward(normalTreasureContent);
    }

    /// <summary>
    /// 打开免费宝箱
    /// </summary>
    public void OpenFreeTreasure()
    {
        ShowTreasure(freeTreasureObj);
        GetReward(freeTreasureContent);
    }

    /// <summary>
    /// 打开钻石宝箱
    /// </summary>
    public void OpenJewelTreasure()
    {
        ShowTreasure(jewelTreasureObj);
        GetReward(jewelTreasureContent);
    }

    private void ShowTreasure(GameObject treasureObj)
    {
        // Exactly one chest object ends up active, and the other two are hidden.
        normalTreasureObj.SetActive(treasureObj == normalTreasureObj);
        freeTreasureObj.SetActive(treasureObj == freeTreasureObj);
        jewelTreasureObj.SetActive(treasureObj == jewelTreasureObj);
    }

    /// <summary>
    /// 发放内容里的每个道具并存档，再把它们显示在奖励格子里
    /// </summary>
    private void GetReward(string content)
    {
        int[] typeArray;
        int[] countArray;
        GiftBase.ParseContent(content, out typeArray, out countArray);
        // With "1*600|6*10|7*5", the loop adds 600 of type 1, 10 of type 6 and 5 of type 7, and
        // fills slots 0 to 2.
        for (int i = 0; i < typeArray.Length; i++)
        {
            SingletonBase<PlayerData>.Instance.AddPropNum(SingletonBase<PropTypeData>.Instance.GetPropType(typeArray[i]), countArray[i]);
            // Slots are bounded by the item array's length alone, so the icon and count arrays
            // must be at least as long as rewardItemArray.
            if (i < rewardItemArray.Length)
            {
                rewardIconArray[i].sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<PropTypeData>.Instance.GetPropIconName(typeArray[i]));
                rewardCountTextArray[i].text = "X" + countArray[i];
            }
        }
        // Saved once, after every prop has been added and before the slots are shown or hidden.
        SingletonBase<PlayerData>.Instance.SaveData();
        for (int i = 0; i < rewardItemArray.Length; i++)
        {
            // Slots past the last prop are hidden, so slots filled by a larger earlier chest do
            // not stay visible.
            rewardItemArray[i].SetActive(i < typeArray.Length);
        }
    }

    /// <summary>
    /// 确定：奖励已在打开时发放，这里只关闭界面
    /// </summary>
    public void SureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.HidePanel(PanelType.TreasureWinningPanel);
    }

    public override void Back()
    {
        base.Back();
        SureOnClick();
    }
}
