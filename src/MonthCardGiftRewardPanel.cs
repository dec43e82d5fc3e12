/*
 * Shows and hands out the month card's reward: Init parses the MonthCardGift content from
 * PayJsonData into prop type and count arrays and fills the slots, and claiming it, by the Get
 * button or the back key, adds those props, marks the reward as given for today and saves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MonthCardGiftRewardPanel : PanelBase {
    public int[] propCountArray;
    public int[] propTypeArray;

    public Text[] propCountText;
    public Image[] propImage;

    public override void InitPanel() {
        base.InitPanel();
        Init();
    }

    public void Init() {
        // Content has the form type*count|type*count; e.g. "3*5|7*2" gives types [3, 7], counts
        // [5, 2] and slot texts "X5" and "X2".
        string original = SingletonBase<PayJsonData>.Instance.GetContent(PayType.MonthCardGift.ToString());
        string[] array = ConvertTool.StringToAnyTypeArray<string>(original, '|');
        propCountArray = new int[array.Length];
        propTypeArray = new int[array.Length];
        for(int i = 0; i < array.Length; i++) {
            string[] subArray = ConvertTool.StringToAnyTypeArray<string>(array[i], '*');
            propTypeArray[i] = Int32.Parse(subArray[0]);
            propCountArray[i] = Int32.Parse(subArray[1]);
            // propCountText and propImage need at least one entry per segment, and each segment
            // needs two integer parts, or this loop throws.
            propCountText[i].text = "X" + subArray[1];
            propImage[i].sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<PropTypeData>.Instance.GetPropIconName(propTypeArray[i]));
        }
    }

    public void GetOnClick() {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        for(int i = propTypeArray.Length, iMax = i; i > 0; --i) {
            SingletonBase<PlayerData>.Instance.AddPropNum(SingletonBase<PropTypeData>.Instance.GetPropType(propTypeArray[iMax - i]), propCountArray[iMax - i]);
        }
        SingletonBase<PlayerData>.Instance.SetMonthCardGiftRewardsState(true);
        SingletonBase<PlayerData>.Instance.SetMonthCardGiftRewardsDate(DateTime.Now.Day);
        SingletonBase<PlayerData>.Instance.SaveData();
        UIManager.Instance.HidePanel(PanelType.MonthCardGiftRewardPanel);
    }

    public override void Back() {
        base.Back();
        // Pressing back grants the props just as the Get button does, rather than only dismissing
        // the panel.
        GetOnClick();
    }
}
