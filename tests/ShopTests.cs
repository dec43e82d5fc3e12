/*
 * Drives the game's UI scripts through a test harness: each test starts a save built from JSON
 * fragments, clicks buttons, sends ad and billing results, and checks the shown panel, prop counts
 * and the prefs.json file. The helpers hold the shared steps: ToMain boots to the main panel,
 * Close pops the top panel, PaidOnce arms one paid billing answer, and Saved reads a value back
 * from disk. The numbers rest on the starting save that the asserts reveal: 3000 energy, 20 keys
 * and 10 crystals. Prop id 2 in the save is keys, since Saved("prop", "2") follows the key count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 3, 4, 5, 6, 9, 10, 11, 12, 13, 14, 15, 18, 22, 33, 35 (scenes, unlock, buildings, ads, offers, shop,
/// gifts, treasure) and the rules under them: treasure states and timers, the key-for-energy rate, ad daily
/// maximum and interval, auto-pop order.
/// </summary>
public class ShopTests
{
    /// <summary>Past the tutorial, signed in today, the version info closed: the main panel has focus.
    /// keepSave starts again from what the last start saved.</summary>
    static MaininterfacePanel ToMain(string sections = "", bool keepSave = false)
    {
        // With keepSave the save text is null and the harness reuses the last save, so a test can
        // check what survives a restart; otherwise the given sections are appended after the
        // tutorial and sign-in parts, each starting with a comma.
        Harness.Start(keepSave ? null : Harness.PastTutorial + Harness.Signed + sections, keepSave);
        // The version info panel pops first on every start (see the auto-pop order test), so
        // hiding it leaves the main panel on top.
        UIManager.Instance.HidePanel(PanelType.VersionInfoPanel);
        // A short wait lets queued frames run before the panel is used.
        Harness.Wait(0.1f);
        return MaininterfacePanel.Instance;
    }

    static int Num(PropType type)
    {
        // Reads the live in-memory count; Saved is the way to check the file on disk.
        return Harness.Player.GetPropNum(type);
    }

    static void Show(PanelType type)
    {
        UIManager.Instance.ShowPanel(type);
    }

    static void Close()
    {
        // Hides whatever is on top, so it closes the wrong panel if the expected one is not there;
        // the wait lets the next auto-pop or focus change land.
        UIManager.Instance.HidePanel(Harness.Top);
        Harness.Wait(0.1f);
    }

    /// <summary>Only here does billing answer paid: for this one pay.</summary>
    static void PaidOnce(Action pay)
    {
        // The result holds for the next pay only; without it, clicks in these tests grant nothing,
        // as the unpaid shop and gift clicks show.
        PayBuild.PayBuildPayManage.Instance.NextResult = "Success";
        pay();
        Harness.Wait(0.1f);
    }

    static object Saved(string section, string key)
    {
        // The file holds a JSON object whose "Player" entry is itself a JSON string, so it takes
        // two parses to reach a section.
        var prefs = (Dictionary<string, object>)MiniJSON.Json.Deserialize(File.ReadAllText(Path.Combine(EngineHost.PersistentDataPath, "prefs.json")));
        var player = (Dictionary<string, object>)MiniJSON.Json.Deserialize((string)prefs["Player"]);
        // Values come back as MiniJSON types, so callers use Convert.ToInt32 for numbers and
        // compare true directly for flags.
        return ((Dictionary<string, object>)player[section])[key];
    }

    [Fact]
    public void SwitchSceneClampsIndexShowsArrowsAndMovesTheBuildingPanel()
    {
        // The main panel opens on scene 1 with only the right arrow showing.
        MaininterfacePanel main = ToMain();
        Assert.False(main.goLeftBtn.activeSelf);
        Assert.True(main.goRightBtn.activeSelf);
        main.RightSwitchSceneOnClick();
        main.RightSwitchSceneOnClick();
        // After two right clicks the index is 3 and the right arrow hides, so this save has three
        // scenes.
        Assert.False(main.goRightBtn.activeSelf);
        // A third right click is clamped: the index stays 3.
        main.RightSwitchSceneOnClick();
        Assert.Equal(3, main.SelectSceneIndex);
        // Switching scenes also moves the building detail panel and the 3D upgrade view to the
        // same index.
        Assert.Equal(3, BuildingDetailPanel.Instance.curSelectBuildingIndex);
        Assert.Equal(3, BuildingUpgrade3DController.Instance.curSelectIndex);
        Assert.True(main.goLeftBtn.activeSelf);
        Assert.False(main.goRightBtn.activeSelf);
        main.LeftSwitchSceneOnClick();
        // From 3, one left click gives index 2, where both arrows show.
        Assert.True(main.goLeftBtn.activeSelf && main.goRightBtn.activeSelf);
        main.LeftSwitchSceneOnClick();
        // The third left click is clamped at 1.
        main.LeftSwitchSceneOnClick();
        Assert.Equal(1, main.SelectSceneIndex);
        Assert.Equal(1, BuildingDetailPanel.Instance.curSelectBuildingIndex);
        Assert.False(main.goLeftBtn.activeSelf);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void WithOneBuildingNeitherArrowShows()
    {
        // The shared resources are copied into a temp folder so Building.json can be cut down
        // without touching the real data.
        string root = Directory.CreateTempSubdirectory("runner-res").FullName;
        foreach (string file in Directory.GetFiles(EngineHost.ResourcesRoot, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(root, Path.GetRelativePath(EngineHost.ResourcesRoot, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        string building = Path.Combine(root, "Public/Data/JSON/Building.json");
        var rows = (Dictionary<string, object>)MiniJSON.Json.Deserialize(File.ReadAllText(building));
        // Only row "1" is kept, leaving one building and so nothing to switch to.
        File.WriteAllText(building, MiniJSON.Json.Serialize(new Dictionary<string, object> { { "1", rows["1"] } }));
        EngineHost.ResourcesRoot = root;
        try
        {
            MaininterfacePanel main = ToMain();
            Assert.Equal(1, main.SelectSceneIndex);
            Assert.False(main.goLeftBtn.activeSelf);
            Assert.False(main.goRightBtn.activeSelf);
        }
        finally
        {
            // Setting the root to null before deleting the copy returns later tests to the default
            // resources even if an assert fails.
            EngineHost.ResourcesRoot = null;
            Directory.Delete(root, true);
        }
    }

    [Fact]
    public void UnlockBuildingOffersKeysWhenShortElseUnlocksChargesAndSaves()
    {
        MaininterfacePanel main = ToMain();
        // Scene 2 starts locked, so the unlock button shows with a cost of 60 keys.
        main.RightSwitchSceneOnClick();
        Assert.True(main.UnlockBuildObj.activeSelf);
        Assert.Equal("60", main.unlockBuildingCostText.text);
        // With only 20 keys the click does not unlock; it opens the confirm panel for the 325-key
        // shop row.
        main.UnlockBuildOnClick();
        Assert.Equal(PanelType.ShopSecondSurePanel, Harness.Top);
        Assert.Equal("325把钥匙", ShopSecondSurePanel.Instance.titleText.text);
        Assert.False(Harness.Player.GetBuildingGroupUnlockState(2));
        ShopSecondSurePanel.Instance.CloseOnClick();
        // 20 + 80 = 100 keys, enough for the 60-key unlock.
        Harness.Player.AddPropNum(PropType.Key, 80);
        main.UnlockBuildOnClick();
        Assert.Equal(PanelType.UnlockBuildingPanel, Harness.Top);
        Assert.Equal("第二区", UnlockBuildingPanel.Instance.buildingTitleText.text);
        // 100 − 60 = 40 keys left, and the unlock panel shows the title of the second area.
        Assert.Equal(40, Num(PropType.Key));
        Assert.True(Harness.Player.GetBuildingGroupUnlockState(2));
        // The charge and the unlock flag are both written to prefs.json at once, not only kept in
        // memory.
        Assert.Equal(40, Convert.ToInt32(Saved("prop", "2")));
        Assert.Equal(true, Saved("buildingGroupUnlock", "2"));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void BuildingButtonOpensTheBuildingsWhoseUpgradeChargesItsCostOrOffersTheProp()
    {
        // Prop id 1 is set to 1000, exactly the cost of the first upgrade.
        ToMain(",\"prop\":{\"1\":1000}");
        Harness.Run("click BottomParts.BuildingOnClick");
        Assert.Equal(PanelType.BuildingDetailPanel, Harness.Top);
        // The dictionary is keyed by building group, then by unit; this is unit 1 of group 1.
        BuildingUpgradItem item = BuildingDetailPanel.Instance.buildingUpgradItemDic[1][1];
        Assert.Equal(new[] { "0/5", "1000" }, new[] { item.levelText.text, item.costText.text });
        Harness.Run("click BuildingUpgradItem.OnClick");
        // One upgrade moves the level to 1/5 and raises the next cost to 1500.
        Assert.Equal(new[] { "1/5", "1500" }, new[] { item.levelText.text, item.costText.text });
        // 1000 − 1000 = 0 is saved, along with a score multiple of 2 and a unit level under the
        // key "1_1" (group_unit).
        Assert.Equal(0, Convert.ToInt32(Saved("prop", "1")));
        Assert.Equal(2, Convert.ToInt32(Saved("score", "multiple")));
        Assert.Equal(1, Convert.ToInt32(Saved("buildingUnitLevel", "1_1")));
        Harness.Run("click BuildingUpgradItem.OnClick");
        // With 0 left the next upgrade opens the prop-not-enough panel and the level stays 1/5.
        Assert.Equal(PanelType.PropNotEnoughPanel, Harness.Top);
        Assert.Equal("1/5", item.levelText.text);
        // The first Escape closes the prop panel and the second closes the building panel, leaving
        // the main panel.
        Harness.Run("key Escape");
        Harness.Run("key Escape");
        Assert.Equal(PanelType.MaininterfacePanel, Harness.Top);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void AdButtonFinishGrantsTheListedRewardAndFailGrantsNothing()
    {
        MaininterfacePanel main = ToMain();
        Assert.True(main.AdvertiseBtn.activeSelf);
        Assert.Equal("500", main.advertiseRewardText.text);
        Assert.Equal("icon_energy", main.advertiseRewardImage.sprite.name);
        Harness.Run("click MaininterfacePanel.AdvertiseBtnOnClick");
        // The click reaches the platform ad call through the activity bridge; the reward waits for
        // the result message.
        Assert.Contains(Harness.ActivityCalls(), c => c.Contains("ShowVideoAdadBtn"));
        // A failed ad grants nothing: energy stays at the starting 3000 and no panel opens.
        Harness.Run("send AdvertisementControl FailAdvertisement");
        Assert.Equal(3000, Num(PropType.Energy));
        Assert.Equal(PanelType.MaininterfacePanel, Harness.Top);
        Harness.Run("click MaininterfacePanel.AdvertiseBtnOnClick");
        Harness.Run("send AdvertisementControl FinishAdvertisement");
        // A finished ad adds the listed 500: 3000 + 500 = 3500, and the reward panel shows X500.
        Assert.Equal(3500, Num(PropType.Energy));
        Assert.Equal(PanelType.AdvertisementRewardPanel, Harness.Top);
        Assert.Equal("X500", AdvertisementRewardPanel.Instance.propCountText.text);
        // The next ad waits out the interval; its label already shows the next reward.
        Assert.False(main.AdvertiseBtn.activeSelf);
        // The next ad in the list pays 10, and its label updates at once even though the button is
        // hidden.
        Assert.Equal("10", main.advertiseRewardText.text);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void AdRulesKeepTheDailyMaximumAndTheInterval()
    {
        ToMain();
        AdvertisementData ad = SingletonBase<AdvertisementData>.Instance;
        // GetSwitch answers whether the ad button may be used now, after both the daily maximum
        // and the interval.
        Func<bool> allowed = () => AdvertisementControl.Instance.GetSwitch(AdvertisementData.SwitchType.adBtn);
        Action watch = () =>
        {
            Harness.Run("click MaininterfacePanel.AdvertiseBtnOnClick");
            Harness.Run("send AdvertisementControl FinishAdvertisement");
            // Close removes the reward panel that each finished ad opens, so the next click
            // reaches the main panel.
            Close();
        };
        watch();
        // Right after one watch the 300 s interval blocks the next ad.
        Assert.False(allowed());
        // The clock passes the 300 s interval, then the day.
        ad.SetProperty("adBtnConfig", "lastDate", DateTime.Now.AddSeconds(-301).ToString());
        Assert.True(allowed());
        string config = File.ReadAllText(Path.Combine(EngineHost.ResourcesRoot, "Public/Data/JSON/AdvertisementConfig.json"));
        // With the interval set to 0 only the daily maximum still limits watching.
        ad.SetConfigJsonData(config.Replace("\"interval\": 300", "\"interval\": 0"));
        // Four more watches make five in all for the day.
        for (int i = 1; i < 5; i++)
        {
            Assert.True(allowed());
            watch();
        }
        // After five the daily maximum blocks, though no interval applies.
        Assert.False(allowed());
        // A last watch dated yesterday starts a new day's count.
        ad.SetProperty("adBtnConfig", "lastDate", DateTime.Now.AddDays(-1).ToString());
        Assert.True(allowed());
    }

    [Fact]
    public void AutoPopOffersShowOnePerFocusInOrder()
    {
        // The save has no signed part, an active month card bought this month, and a reported
        // order reissue, so four panels want to pop at start.
        Harness.Start(Harness.PastTutorial + ",\"monthCard\":{\"state\":true,\"autoRenew\":true,\"buyMonth\":"
            + DateTime.Now.Month + "},\"orderReissue\":{\"isHas\":true}");
        List<PanelType> shown = new List<PanelType>();
        // Each close gives focus back and lets exactly one more panel pop, so the list records the
        // order one at a time.
        for (int i = 0; i < 4; i++)
        {
            shown.Add(Harness.Top);
            Close();
        }
        // The order is version info, order reissue, sign-in, then the month card reward.
        Assert.Equal(new[] { PanelType.VersionInfoPanel, PanelType.OrderReissueRewardPanel, PanelType.SignPanel,
            PanelType.MonthCardGiftRewardPanel }, shown);
    }

    [Fact]
    public void ExchangeCodeRejectionsShowTheHint()
    {
        // The saved list already holds one code, which counts as used.
        ToMain(",\"exchangeCode\":{\"list\":\"1b2c3d4e5f6g7h\"}");
        Harness.Run("click MaininterfacePanel.goSettingBtn");
        SettingPanel setting = (SettingPanel)UIManager.Instance.m_PanelDict[PanelType.SettingPanel];
        // The four inputs are too short, contain a symbol, use the wrong shape, and match the
        // format but are not accepted; each one is rejected the same way.
        foreach (string code in new[] { "abc", "1b2c3d4e5f6g7!", "1B-ZZZZ ZZZZ-ZZZZ", "3kq7m2x9p4w8r1" })
        {
            Harness.Run("type SettingPanel.exchangeInputField " + code);
            Harness.Run("click SettingPanel.ExchangeOnClick");
            Assert.True(setting.HintText.gameObject.activeSelf);
            Assert.Equal("兑换码无效或已被使用", setting.HintText.text);
            // The hint hides by itself within a second.
            Harness.Wait(1f);
            Assert.False(setting.HintText.gameObject.activeSelf);
        }
        Assert.Equal(PanelType.SettingPanel, Harness.Top);
        // A rejected code is not added to the saved list.
        Assert.Equal(new[] { "1b2c3d4e5f6g7h" }, Harness.Player.GetExchangeCode());
    }

    [Fact]
    public void ShopListsNineRowsAndOnlyAPaidRowAddsProps()
    {
        ToMain();
        Show(PanelType.ShopPanel);
        ShopItem[] items = ShopPanel.Instance.shopItemList.GetComponentsInChildren<ShopItem>(true);
        // Nine rows: four key packs, three crystal packs, then the upgrade gift and the new player
        // gift.
        Assert.Equal(new[] { "18把钥匙", "125把钥匙", "325把钥匙", "700把钥匙", "80个能量水晶", "160个能量水晶",
            "240个能量水晶", "升级礼包", "新手礼包" }, items.Select(i => i.titleText.text));
        Assert.Equal(new[] { "2元", "10元", "20元", "30元", "8元", "15元", "20元", "29元", "0.1元" },
            items.Select(i => i.costText.text));
        Assert.Equal("shop_crystal_1", items[4].propIconImage.sprite.name);
        // An unpaid click adds nothing: keys stay at the starting 20.
        items[0].OnClick();
        Harness.Wait(0.1f);
        Assert.Equal(20, Num(PropType.Key));
        PaidOnce(items[0].OnClick);
        PaidOnce(items[4].OnClick);
        // A paid 18-key row gives 20 + 18 = 38 keys, and the paid 80-crystal row gives 10 + 80 =
        // 90 crystals.
        Assert.Equal(38, Num(PropType.Key));
        Assert.Equal(90, Num(PropType.Crystal));
        // The two gift rows do not pay from the shop; they open their own gift panels.
        items[7].OnClick();
        Assert.Equal(PanelType.UpgradeGiftPanel, Harness.Top);
        Close();
        items[8].OnClick();
        Assert.Equal(PanelType.NewPlayerGiftPanel, Harness.Top);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void NewPlayerGiftPaidGivesPropsSavesAndHidesTheShopRow()
    {
        ToMain();
        Show(PanelType.ShopPanel);
        ShopPanel.Instance.newPlayerGiftItem.GetComponent<ShopItem>().OnClick();
        // Without a paid answer the gift grants nothing and is not marked as bought.
        NewPlayerGiftPanel.Instance.SureOnClick();
        Harness.Wait(0.1f);
        Assert.Equal(3000, Num(PropType.Energy));
        Assert.False(Harness.Player.GetNewPlayerGiftState());
        PaidOnce(NewPlayerGiftPanel.Instance.SureOnClick);
        // Paid, the gift adds 2000 energy (3000 to 5000), 36 keys (20 to 56) and 3 magnets.
        Assert.Equal(new[] { 5000, 56, 3 }, new[] { Num(PropType.Energy), Num(PropType.Key), Num(PropType.Magnet) });
        Assert.Equal(true, Saved("gift", "newPlayerGift"));
        // Once bought, the shop row hides and the shop is on top again.
        Assert.False(ShopPanel.Instance.newPlayerGiftItem.activeSelf);
        Assert.Equal(PanelType.ShopPanel, Harness.Top);
    }

    [Fact]
    public void TheHandAndThePhoneReachNoPrivatePayCallback()
    {
        ToMain();
        Show(PanelType.NewPlayerGiftPanel);
        // A click cannot reach the non-public PayCallback; the harness throws ArgumentException.
        Assert.Throws<ArgumentException>(() => Harness.Run("click NewPlayerGiftPanel.PayCallback Success"));
        // A sent message is logged as an error rather than invoked.
        Harness.Run("send NewPlayerGiftPanel PayCallback Success");
        Assert.Contains(Harness.Errors, e => e.Contains("no public method 'PayCallback'"));
        // Neither path grants anything: energy and keys keep their starting values and the gift
        // stays unbought.
        Assert.Equal(new[] { 3000, 20 }, new[] { Num(PropType.Energy), Num(PropType.Key) });
        Assert.False(Harness.Player.GetNewPlayerGiftState());
    }

    [Fact]
    public void MonthCardPaidTurnsTheCardOnAndInfoShowsThePrice()
    {
        MaininterfacePanel main = ToMain();
        Harness.Run("click MaininterfacePanel.MonthCardGiftOnClick");
        MonthCardGiftPanel card = Harness.Panel<MonthCardGiftPanel>(PanelType.MonthCardGiftPanel);
        card.InfoOnClick();
        Assert.Equal(PanelType.MonthCardInfoPanel, Harness.Top);
        // The info panel's title includes the 30 yuan price.
        Assert.Contains("30元", Harness.Panel<MonthCardInfoPanel>(PanelType.MonthCardInfoPanel).descTitileText.text);
        Close();
        card.SureOnClick();
        Harness.Wait(0.1f);
        // An unpaid press leaves the card off.
        Assert.False(Harness.Player.GetMonthCardGiftState());
        PaidOnce(card.SureOnClick);
        Assert.True(Harness.Player.GetMonthCardGiftState());
        // Paying turns the card on and also takes today's reward at once: 1000 energy and 30 keys
        // give 4000 and 50.
        Assert.True(Harness.Player.GetMonthCardGiftRewardsState());
        Assert.Equal(new[] { 4000, 50 }, new[] { Num(PropType.Energy), Num(PropType.Key) });
        // The main panel's month card button switches from the before-get state to the after-get
        // state.
        Assert.True(main.goMonthCardGiftBtn.transform.Find("AfterGetBtn").gameObject.activeSelf);
        Assert.False(main.goMonthCardGiftBtn.transform.Find("BeforeGetBtn").gameObject.activeSelf);
        Assert.Equal(PanelType.MaininterfacePanel, Harness.Top);
    }

    [Fact]
    public void MonthCardRewardGivesTheCardContentAndSavesItTakenToday()
    {
        // A card bought this month with today's reward not taken makes the reward panel pop at
        // start.
        ToMain(",\"monthCard\":{\"state\":true,\"autoRenew\":true,\"buyMonth\":" + DateTime.Now.Month + "}");
        Assert.Equal(PanelType.MonthCardGiftRewardPanel, Harness.Top);
        MonthCardGiftRewardPanel reward = Harness.Panel<MonthCardGiftRewardPanel>(PanelType.MonthCardGiftRewardPanel);
        // The two rows are 30 keys and 1000 energy, matching 20 + 30 = 50 keys and 3000 + 1000 =
        // 4000 energy.
        Assert.Equal(new[] { "X30", "X1000" }, reward.propCountText.Select(t => t.text));
        reward.GetOnClick();
        Assert.Equal(new[] { 4000, 50 }, new[] { Num(PropType.Energy), Num(PropType.Key) });
        Assert.Equal(true, Saved("monthCard", "rewardsState"));
        // The reward is saved as taken along with today's day of month, which is what stops it
        // popping again today.
        Assert.Equal(DateTime.Now.Day, Convert.ToInt32(Saved("monthCard", "rewardsDay")));
        Assert.Equal(PanelType.MaininterfacePanel, Harness.Top);
    }

    [Fact]
    public void OrderReissuePopsOnlyWhenReportedAndGrantsOnce()
    {
        // Without a reported reissue no reissue panel pops.
        ToMain();
        Assert.Equal(PanelType.MaininterfacePanel, Harness.Top);
        // payIndex 2 names the order to reissue; here it is worth 18 keys.
        ToMain(",\"orderReissue\":{\"isHas\":true,\"payIndex\":2}");
        Assert.Equal(PanelType.OrderReissueRewardPanel, Harness.Top);
        Assert.Equal("X18", OrderReissueRewardPanel.Instance.propCountText.text);
        OrderReissueRewardPanel.Instance.SureOnClick();
        // 20 + 18 = 38 keys, and the reward is saved as taken.
        Assert.Equal(38, Num(PropType.Key));
        Assert.Equal(true, Saved("orderReissue", "isGetReward"));
        Show(PanelType.ShopPanel);
        Close();
        Assert.Equal(PanelType.MaininterfacePanel, Harness.Top);
        // Opening and closing the shop does not pop the reissue again or grant it twice.
        Assert.Equal(38, Num(PropType.Key));
    }

    [Fact]
    public void QuitPromptCancelsOnButtonOrBackAndQuitsOnSure()
    {
        ToMain();
        Show(PanelType.QuitGamePanel);
        Harness.Run("click QuitGamePanel.CancleOnClick");
        Assert.Equal(PanelType.MaininterfacePanel, Harness.Top);
        Show(PanelType.QuitGamePanel);
        // Back (Escape) cancels like the cancel button.
        Harness.Run("key Escape");
        Assert.Equal(PanelType.MaininterfacePanel, Harness.Top);
        // Only the sure button asks the engine to quit.
        Assert.False(EngineHost.QuitRequested);
        Show(PanelType.QuitGamePanel);
        Harness.Run("click QuitGamePanel.SureOnClick");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void PropNotEnoughBuysEnergyWithKeysOrSendsToShopOrTreasure()
    {
        ToMain();
        PropNotEnoughPanel panel = PropNotEnoughPanel.Instance;
        bool bought = false;
        // The callback runs after a successful exchange, so the caller can go on with what it was
        // buying.
        panel.InitData(100, PropType.Energy, () => bought = true);
        Show(PanelType.PropNotEnoughPanel);
        Assert.True(panel.exchangeBtn.activeSelf);
        Assert.False(panel.openTreasureBtn.activeSelf);
        panel.ExchangeOnClick();
        Assert.True(bought);
        // 100 energy costs 2 keys: 3000 + 100 = 3100 energy and 20 − 2 = 18 keys.
        Assert.Equal(new[] { 3100, 18 }, new[] { Num(PropType.Energy), Num(PropType.Key) });
        bought = false;
        // InitData without a callback replaces the old one, so this exchange leaves bought false
        // but still charges 2 keys (18 to 16).
        panel.InitData(100, PropType.Energy);
        Show(PanelType.PropNotEnoughPanel);
        panel.ExchangeOnClick();
        Assert.False(bought);
        panel.InitData(2000, PropType.Energy);
        Show(PanelType.PropNotEnoughPanel);
        // 2000 energy costs 46 keys, more than the 16 held, so the shop opens instead and keys
        // stay 16.
        panel.ExchangeOnClick();
        Assert.Equal(PanelType.ShopPanel, Harness.Top);
        Assert.Equal(16, Num(PropType.Key));
        Close();
        panel.InitData(5, PropType.Crystal);
        Show(PanelType.PropNotEnoughPanel);
        // Crystal cannot be bought with keys: the exchange button hides and the treasure button
        // sends to the chests.
        Assert.False(panel.exchangeBtn.activeSelf);
        panel.OpenTreasureOnClick();
        Assert.True(TreasurePanel.Instance.gameObject.activeSelf);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void KeysForEnergyFollowThePanelsRate()
    {
        ToMain();
        PropNotEnoughPanel panel = PropNotEnoughPanel.Instance;
        // Each pair is energy asked and the keys shown; the table pins the rate as the panel
        // computes it, including 500 costing 11 keys and 499 costing 12.
        int[,] rates = { { 1, 1 }, { 40, 1 }, { 41, 1 }, { 100, 2 }, { 499, 12 }, { 500, 11 }, { 2000, 46 } };
        for (int i = 0; i < rates.GetLength(0); i++)
        {
            panel.InitData(rates[i, 0], PropType.Energy);
            Assert.Equal(rates[i, 1].ToString(), panel.keyCountText.text);
        }
        Assert.Equal("能量石不够", panel.titleText.text);
        // Energy gets its own title; other props, such as the shield, share the upgrade-prop
        // title.
        panel.InitData(3, PropType.Shield);
        Assert.Equal("升级道具不足", panel.titleText.text);
    }

    [Fact]
    public void TreasureBuysAChestForEnergyOrAFinishedAdStartsItsUnlockAndOpensItForKeys()
    {
        // No chest owned, state Buy, 40 keys.
        ToMain(",\"treasure\":{\"normalCount\":0,\"normalState\":\"Buy\"},\"prop\":{\"2\":40}");
        Show(PanelType.TreasurePanel);
        TreasurePanel treasure = TreasurePanel.Instance;
        Harness.Run("click TreasurePanel.BuyTreasureAdvertiseOnClick");
        // A failed ad adds no chest.
        Harness.Run("send AdvertisementControl FailAdvertisement");
        Assert.Equal(0, Harness.Player.GetNormalTreasureCount());
        // In Buy state the button spends 2000 energy for a chest (3000 to 1000) and moves to Open.
        treasure.NormalTreasureBtn();
        Assert.Equal(1000, Num(PropType.Energy));
        Assert.Equal(NormalTreasureState.Open, Harness.Player.GetNormalTreasureState());
        Assert.True(treasure.normalTreasureIconList[0].activeSelf);
        // In Open state the button starts the 3-hour unlock; after one second the timer reads
        // 02:59:5x.
        treasure.NormalTreasureBtn();
        Harness.Wait(1f);
        Assert.StartsWith("02:59:5", treasure.normalTreasureRemainingTimeText.text);
        Assert.True(treasure.normalBuyOpenObj.activeSelf);
        // During the unlock the button opens the chest at once for keys.
        treasure.NormalTreasureBtn();
        Assert.Equal(PanelType.TreasureWinningPanel, Harness.Top);
        // Opening costs 36 keys (40 to 4) and gives 600 energy (1000 to 1600), 10 magnets and 5
        // shields; the chest count drops back to 0 and the state returns to Buy.
        Assert.Equal(new[] { 4, 1600, 10, 5 }, new[] { Num(PropType.Key), Num(PropType.Energy), Num(PropType.Magnet), Num(PropType.Shield) });
        Assert.Equal(NormalTreasureState.Buy, Harness.Player.GetNormalTreasureState());
        Assert.Equal(0, Harness.Player.GetNormalTreasureCount());
        Harness.Run("click TreasurePanel.BuyTreasureAdvertiseOnClick");
        // A finished ad adds a chest without spending energy.
        Harness.Run("send AdvertisementControl FinishAdvertisement");
        Assert.Equal(1, Harness.Player.GetNormalTreasureCount());
        Assert.Equal(1600, Num(PropType.Energy));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void TreasureTimersFollowTheSavedStampsAndTheClock()
    {
        // Builds a saved time stamp s seconds in the past; a negative s gives a stamp in the
        // future.
        Func<double, string> ago = s => DateTime.Now.AddSeconds(-s).ToString();
        // The normal chest unlock has 2 s left of its 3 hours, and the free chest's 6 hours ran
        // out a second ago.
        ToMain(",\"prop\":{\"2\":40},\"treasure\":{\"normalCount\":6,\"normalState\":\"RemianingTimeBuy\",\"preOpenNormalTime\":\""
            + ago(3 * 3600 - 2) + "\",\"freeState\":\"RemianingTime\",\"preOpenFreeTime\":\"" + ago(6 * 3600 + 1) + "\"}");
        Show(PanelType.TreasurePanel);
        TreasurePanel treasure = TreasurePanel.Instance;
        Assert.True(treasure.normalTreasureIconList.All(icon => icon.activeSelf));
        Assert.True(treasure.goFreeTreasureBtn.activeSelf);
        // After the 2 s run out the get state shows; pressing it opens without keys (still 40) and
        // moves the state to Open.
        Harness.Wait(3f);
        Assert.True(treasure.normalGetObj.activeSelf);
        treasure.NormalTreasureBtn();
        Assert.Equal(40, Num(PropType.Key));
        Assert.Equal(NormalTreasureState.Open, Harness.Player.GetNormalTreasureState());
        Close();
        treasure.FreeTreasureBtn();
        // The ready free chest gives 900 energy (3000 to 3900) and restarts its 6-hour timer.
        Assert.Equal(3900, Num(PropType.Energy));
        Harness.Wait(1f);
        Assert.StartsWith("05:59:5", treasure.freeTreasureRemainingTimeText.text);
        Close();
        Close();
        // A stamp one hour in the future is set with the unlock state.
        Harness.Player.SetPreOpneNormalTreasureTime(ago(-3600));
        Harness.Player.SetNormalTreasureState(NormalTreasureState.RemianingTimeBuy);
        Show(PanelType.TreasurePanel);
        // Showing the panel resets that future stamp to now rather than letting the timer run past
        // three hours.
        Assert.InRange((DateTime.Now - DateTime.Parse(Harness.Player.GetPreOpneNormalTreasureTime())).TotalSeconds, 0, 5);
        // The jewel chest costs keys; with 40 it asks to buy more and charges nothing.
        treasure.JewelTreasureCostBtn();
        Assert.Equal(PanelType.ShopSecondSurePanel, Harness.Top);
        Assert.Equal(40, Num(PropType.Key));
        Close();
        Harness.Player.AddPropNum(PropType.Key, 109);
        // 40 + 109 = 149 keys, all of which the jewel chest costs; it gives 20 crystals (10 to
        // 30).
        treasure.JewelTreasureCostBtn();
        Assert.Equal(PanelType.TreasureWinningPanel, Harness.Top);
        Assert.Equal(new[] { 0, 30 }, new[] { Num(PropType.Key), Num(PropType.Crystal) });
    }

    [Fact]
    public void TreasureAdOffersNearTheEndOfAnUnlockLeaveWithTheOpenedChest()
    {
        Func<double, string> ago = s => DateTime.Now.AddSeconds(-s).ToString();
        // Both timers have about 4 s left, which is inside the window where the ad offers show.
        ToMain(",\"treasure\":{\"normalCount\":2,\"normalState\":\"RemianingTimeBuy\",\"preOpenNormalTime\":\""
            + ago(3 * 3600 - 4) + "\",\"freeState\":\"RemianingTime\",\"preOpenFreeTime\":\"" + ago(6 * 3600 - 4) + "\"}");
        Show(PanelType.TreasurePanel);
        TreasurePanel treasure = TreasurePanel.Instance;
        Harness.Wait(0.5f);
        Assert.True(treasure.normalAdvertise.activeSelf && treasure.freeAdvertise.activeSelf);
        // The free chest cannot open yet.
        Assert.False(treasure.freeTreasureOpenBtn.activeSelf);
        Harness.Wait(4f);
        // Once both timers end, each chest is taken and its winning panel closed.
        treasure.NormalTreasureBtn();
        Close();
        treasure.FreeTreasureBtn();
        Close();
        Harness.Wait(0.5f);
        Assert.Equal(NormalTreasureState.Open, Harness.Player.GetNormalTreasureState());
        // After the chests are taken the ad offers hide and the free chest's open button shows;
        // the normal chest is left in Open.
        Assert.False(treasure.normalAdvertise.activeSelf || treasure.freeAdvertise.activeSelf);
        Assert.True(treasure.freeTreasureOpenBtn.activeSelf);
    }

    [Fact]
    public void ChestAndMonthCardSavesHoldTheLastChangeAfterARestart()
    {
        // A chest bought for energy
        ToMain(",\"treasure\":{\"normalCount\":0,\"normalState\":\"Buy\"},\"prop\":{\"2\":40}");
        Show(PanelType.TreasurePanel);
        TreasurePanel.Instance.NormalTreasureBtn();
        // After a restart the 2000 energy spent and the new chest are still there: 1000 energy and
        // count 1.
        ToMain(keepSave: true);
        Assert.Equal(new[] { 1000, 1 }, new[] { Num(PropType.Energy), Harness.Player.GetNormalTreasureCount() });
        // The chest started, then opened for keys
        Show(PanelType.TreasurePanel);
        TreasurePanel.Instance.NormalTreasureBtn();
        TreasurePanel.Instance.NormalTreasureBtn();
        ToMain(keepSave: true);
        // The unlock and the key opening survive too: 40 − 36 = 4 keys and no chest.
        Assert.Equal(new[] { 4, 0 }, new[] { Num(PropType.Key), Harness.Player.GetNormalTreasureCount() });
        // A month card paid: today's reward is taken with it
        Harness.Run("click MaininterfacePanel.MonthCardGiftOnClick");
        PaidOnce(Harness.Panel<MonthCardGiftPanel>(PanelType.MonthCardGiftPanel).SureOnClick);
        ToMain(keepSave: true);
        // No reward panel pops after the restart, because today's reward was taken when the card
        // was paid.
        Assert.Equal(PanelType.MaininterfacePanel, Harness.Top);
        Assert.True(Harness.Player.GetMonthCardGiftState());
        // 4 + 30 = 34 keys, and 1000 + 600 from the chest + 1000 from the card = 2600 energy.
        Assert.Equal(new[] { 34, 2600 }, new[] { Num(PropType.Key), Num(PropType.Energy) });
    }

    [Fact]
    public void ModelCameraSwitchesOnAndOff()
    {
        // This test needs no save; Reset clears the scene so the new controller is the one
        // Instance returns.
        Harness.Reset();
        UIModelCameraController controller = new GameObject("UIModelCamera").AddComponent<UIModelCameraController>();
        // The camera is set by hand on the new object before SetCameraState is called.
        controller.uiModelCamera = controller.gameObject.AddComponent<Camera>();
        UIModelCameraController.Instance.SetCameraState(false);
        Assert.False(controller.uiModelCamera.enabled);
        UIModelCameraController.Instance.SetCameraState(true);
        Assert.True(controller.uiModelCamera.enabled);
    }
}
