/*
 * Shows the season reward table: for each of eight tiers, its energy and key amounts and a tier
 * icon. InitPanel pairs the coin and key labels under keys "1" to "8", and InitData, called by
 * RankingPanel with the rule response, writes each entry into the label pair and icon with the
 * same number.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using UnityEngine.UI;

public class RankingRulePanel : PanelBase {

    public Text[] coinTextArray,keyTextArray;
    public Image[] danImageArray;

    public static RankingRulePanel Instance = null;

    Dictionary<string, Text[]> userDataDic = new Dictionary<string, Text[]>();
    int userCount = 8;

    /// <summary>
    /// coinTextArray and keyTextArray need at least eight entries each; clearing first keeps a
    /// repeated call from adding duplicate keys.
    /// </summary>
    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
        userDataDic.Clear();
        for (int i = 1; i <= userCount; i++)
        {
            Text[] textArray = new Text[2];
            textArray[0] = coinTextArray[i - 1];
            textArray[1] = keyTextArray[i - 1];
            userDataDic.Add(i.ToString(), textArray);
        }
    }

    /// <summary>
    /// Each value is a JSON string and is parsed a second time; a key outside "1" to "8" throws at
    /// the dictionary lookup, and the key minus one indexes danImageArray.
    /// </summary>
    public void InitData(Dictionary<string, object> dataobj)
    {
        foreach (var item in dataobj.Keys)
        {
            Debug.Log(dataobj[item]);
            Dictionary<string, object> rewardDict = Json.Deserialize(dataobj[item].ToString()) as Dictionary<string, object>;
            userDataDic[item][0].text = rewardDict["season_coin"].ToString();
            userDataDic[item][1].text = rewardDict["season_key"].ToString();
            danImageArray[int.Parse(item) - 1].sprite = SpriteManager.Instance.GetSpriteByName(SetDanImage(int.Parse(rewardDict["did"].ToString())));
            danImageArray[int.Parse(item) - 1].SetNativeSize();
        }
    }

    public void SureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.HidePanel(PanelType.RankingRulePanel);
    }

    public override void Back()
    {
        base.Back();
        SureOnClick();
    }

    /// <summary>
    /// Returns the sprite name for a tier id; any id not matched, including Null, gives
    /// "icon_king".
    /// </summary>
    public string SetDanImage(int dan)
    {
        string danImageText = "icon_king";
        switch (dan)
        {
            case (int)SeasonDan.King:
                danImageText = "icon_king";
                break;
            case (int)SeasonDan.Diamond:
                danImageText = "icon_diamonds";
                break;
            case (int)SeasonDan.Gold:
                danImageText = "icon_gold";
                break;
            case (int)SeasonDan.Silver:
                danImageText = "icon_silver";
                break;
            case (int)SeasonDan.Bronze:
                danImageText = "icon_bronze";
                break;
        }

        return danImageText;
    }
}
