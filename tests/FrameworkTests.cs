/*
 * Drives the game through Harness, and every test first calls Harness.Start with a saved player
 * state: empty, Settled, or a variant. Input is fed as script lines such as "click Panel.Method",
 * "key Escape", "drag dx dy" and "toggle Panel.field on", and Wait advances game time. Each test
 * then checks the top panel, singletons, the saved "Player" PlayerPrefs string, activity calls and
 * Harness.Errors. A test that needs another start state calls Start again and then reads instances
 * such as MaininterfacePanel.Instance afresh. The last test also serves ad configs from a local
 * HTTP server on a background task.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using Ad = AdvertisementData.SwitchType;

/// <summary>
/// Jobs 1, 2 (main; the run's back key is in RunTests), 7, 8, 23, 24: the start, the back key, the main buttons, settings, the guide, ad rules.
/// </summary>
public class FrameworkTests
{
    /// <summary>Past the tutorial and signed in today, so no sign-in panel pops.</summary>
    static readonly string Settled = Harness.PastTutorial + Harness.Signed;

    [Fact]
    public void FirstStartLoadsEveryPanelHiddenAndShowsTheGuide()
    {
        UIManager ui = Harness.Start();

        Assert.Equal(36, ui.m_PanelDict.Count);
        Assert.Contains(PanelType.MaininterfacePanel, ui.panelStack);
        Assert.False(ui.m_PanelDict[PanelType.ShopPanel].gameObject.activeSelf);
        // The loading page is already gone when Start returns, so a lookup by its name finds
        // nothing.
        Assert.Null(GameObject.Find("LoadingPage"));
        Assert.True(UIGuide.Instance.gameObject.activeSelf);
        Assert.Equal(GuideStep.FirstEnterStartGame, UIGuide.Instance.curGuideStep);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void GuideStartsTheRunTakesOnlyTheMatchingSwipeAndSavesItsState()
    {
        Harness.Start();
        Harness.Run("click UIGuide.StartGameOnClick");
        Assert.Equal(PanelType.GameUIPanel, Harness.Top);
        Assert.True(GameController.Instance.isRunning);
        Assert.False(UIGuide.Instance.gameObject.activeSelf);

        // Creating a GuideProp and calling GetItem is what brings up the left-swipe prompt checked
        // next.
        new GameObject("GuideProp").AddComponent<GuideProp>().GetItem();
        Assert.True(UIGuide.Instance.GameLeftOperationObj.activeSelf);
        // A right drag does not match the prompt, so the game stays paused; only the following
        // left drag unpauses it.
        Harness.Run("drag 100 0");
        Assert.True(SingletonBase<GameData>.Instance.IsPause);
        Harness.Run("drag -100 0");
        Assert.False(SingletonBase<GameData>.Instance.IsPause);
        // After 0.3 s the player has moved left to x = -2, and the guide has closed.
        Harness.Wait(0.3f);
        Assert.Equal(-2, PlayerController.Instance.selfTran.position.x);
        Assert.False(UIGuide.Instance.gameObject.activeSelf);

        // Showing GameStartOperation directly and waiting 2 s checks that this step closes itself,
        // re-enables touch and saves firstStarGame.
        UIGuide.Instance.Show(GuideStep.GameStartOperation);
        Harness.Wait(2);
        Assert.False(UIGuide.Instance.gameObject.activeSelf);
        Assert.True(PlayerController.Instance.playerInputController.isCanTouch);
        Assert.Contains("\"firstStarGame\":true", PlayerPrefs.GetString("Player"));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void BackKeyOnMainPromptsOnAChannelElseSavesAndExits()
    {
        // With Settled, VersionInfoPanel starts on top, so the first Escape only closes it and
        // leaves the main panel.
        Harness.Start(Settled);
        Assert.Equal(PanelType.VersionInfoPanel, Harness.Top);
        Harness.Run("key Escape");
        Assert.Equal(PanelType.MaininterfacePanel, Harness.Top);

        // With an SDK channel set, Escape on the main panel opens QuitGamePanel, and a second
        // Escape closes it without quitting.
        PlatformSetting.Instance.ChannelType = SDKChannelName.Android;
        Harness.Run("key Escape");
        Assert.Equal(PanelType.QuitGamePanel, Harness.Top);
        Harness.Run("key Escape");
        Assert.Equal(PanelType.MaininterfacePanel, Harness.Top);
        Assert.False(EngineHost.QuitRequested);

        // With no channel, Escape saves and quits at once. After adding 5 keys, the save is
        // expected to hold 25 under "2", and an ExitGame activity call is made.
        PlatformSetting.Instance.ChannelType = SDKChannelName.None;
        Harness.Player.AddPropNum(PropType.Key, 5);
        Harness.Run("key Escape");
        Assert.True(EngineHost.QuitRequested);
        Assert.Contains("\"2\":25", PlayerPrefs.GetString("Player"));
        Assert.Contains(Harness.ActivityCalls(), c => c.Contains("ExitGame"));
    }

    [Fact]
    public void MainButtonsFollowTheGuideMonthCardChangXiangScoreAndUpgradeTip()
    {
        // The month card uses today's month and day, so it counts as bought this month with
        // today's reward already taken; AfterGetBtn shows and BeforeGetBtn hides.
        DateTime now = DateTime.Now;
        Harness.Start(Settled + ",\"score\":{\"historyRecord\":1234,\"multiple\":3},\"prop\":{\"6\":10},"
            + "\"setting\":{\"adState\":false},\"gift\":{\"isShowedChangXiang\":true},\"monthCard\":{\"state\":true,"
            + "\"buyMonth\":" + now.Month + ",\"rewardsState\":true,\"rewardsDay\":" + now.Day + "}");
        MaininterfacePanel main = MaininterfacePanel.Instance;
        Harness.Wait(2.5f);
        Assert.True(main.goDailyTaskBtn.activeSelf && main.goCharacterDetailBtn.activeSelf && main.LimitTimeGiftObj.activeSelf);
        Assert.True(main.goChangXiangGiftBtn.activeSelf);
        Assert.True(main.goMonthCardGiftBtn.transform.Find("AfterGetBtn").gameObject.activeSelf);
        Assert.False(main.goMonthCardGiftBtn.transform.Find("BeforeGetBtn").gameObject.activeSelf);
        Assert.Equal("1234", main.scoreText.text);
        Assert.Equal("X3", main.scoreMultipleText.text);
        Assert.False(main.AdvertiseBtn.activeSelf);
        // The third argument is the precision: the scale is compared to 2 decimal places.
        Assert.Equal(0.6f, main.characterTipTran.localScale.x, 2);

        // Flipping characterUpgrade to false in Settled starts at the character upgrade guide with
        // the main buttons hidden. Clicking through the guide saves characterUpgrade as true
        // again.
        Harness.Start(Settled.Replace("\"characterUpgrade\":true", "\"characterUpgrade\":false"));
        main = MaininterfacePanel.Instance;
        Assert.False(main.goDailyTaskBtn.activeSelf || main.goCharacterDetailBtn.activeSelf || main.goMonthCardGiftBtn.activeSelf);
        Assert.True(main.goMonthCardGiftBtn.transform.Find("BeforeGetBtn").gameObject.activeSelf);
        Assert.Equal(GuideStep.EnterCharacterUpgrade, UIGuide.Instance.curGuideStep);
        Assert.True(UIGuide.Instance.CharacterDetailObj.activeInHierarchy);
        Harness.Run("click UIGuide.CharacterDetailOnClick");
        Harness.Run("click UIGuide.PropUpgradeOnClick");
        Assert.Contains("\"characterUpgrade\":true", PlayerPrefs.GetString("Player"));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void SettingsAreSavedOnBackAndReadNextStartMoreAndAboutGoToThePhone()
    {
        Harness.Start(Settled);
        Harness.Run("click MaininterfacePanel.goSettingBtn");
        Assert.Equal(PanelType.SettingPanel, Harness.Top);
        Harness.Run("toggle SettingPanel.soundToggle off");
        Harness.Run("click SettingPanel.SoundOnCLick");
        Harness.Run("toggle SettingPanel.qualityLowToggle on");
        Harness.Run("click SettingPanel.QualityLowOnCLick");
        Harness.Run("click SettingPanel.MoreOnClick");
        Harness.Run("click SettingPanel.AboutOnClick");
        Assert.Contains(Harness.ActivityCalls(), c => c.Contains("MoreGame"));
        Assert.Contains(Harness.ActivityCalls(), c => c.Contains("AboutInfo"));
        Harness.Run("key Escape");
        Assert.Equal(PanelType.MaininterfacePanel, Harness.Top);
        Assert.True(SingletonBase<QualitySetting>.Instance.IsLowQuality);

        // The saved Player string is one JSON object, and stripping its outer braces gives the
        // comma-separated members Start takes. The next start therefore reads back the sound,
        // quality and other saved settings.
        string saved = PlayerPrefs.GetString("Player");
        Harness.Start(saved.Substring(1, saved.Length - 2));
        SettingPanel setting = Harness.Panel<SettingPanel>(PanelType.SettingPanel);
        Assert.False(setting.soundToggle.isOn);
        Assert.True(setting.musicToggle.isOn);
        Assert.True(setting.qualityLowToggle.isOn);
        Assert.True(SingletonBase<QualitySetting>.Instance.IsLowQuality);
        // The sound toggle was turned off before saving, so the restored sound volume is near
        // zero.
        Assert.True(AudioManager.Instance.SoundVolume < 0.01f);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void AdSwitchFollowsPlayerStateAndGuideGates()
    {
        Harness.Start();
        AdvertisementData ads = SingletonBase<AdvertisementData>.Instance;
        // A new player with the tutorial not passed has the building and role switches off.
        // Passing the tutorial turns building on, and adState false turns it off again.
        Assert.False(ads.GetSwitch(Ad.building) || ads.GetSwitch(Ad.role));
        Assert.True(ads.GetSwitch(Ad.treasureNormal));

        Harness.Start(Harness.PastTutorial);
        Assert.True(SingletonBase<AdvertisementData>.Instance.GetSwitch(Ad.building));
        Harness.Start(Harness.PastTutorial + ",\"setting\":{\"adState\":false}");
        Assert.False(SingletonBase<AdvertisementData>.Instance.GetSwitch(Ad.building));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void DownloadedAdConfigReplacesTheBundledOneAndAFailedOrBadOneKeepsIt()
    {
        // A TcpListener on port 0 lets the system pick a free port. That port is released and
        // reused as the HttpListener prefix.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        using HttpListener server = new HttpListener();
        server.Prefixes.Add(root);
        server.Start();
        // The background loop answers /missing with 404 and /bad with a cut-off JSON body. Any
        // other path gets a config whose total switch is "False".
        Task.Run(() =>
        {
            while (server.IsListening)
            {
                HttpListenerContext context = server.GetContext();
                string path = context.Request.Url.AbsolutePath;
                context.Response.StatusCode = path == "/missing" ? 404 : 200;
                byte[] body = Encoding.UTF8.GetBytes(path == "/bad" ? "{\"switch\":" : "{\"switch\":{\"total\":\"False\"}}");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        });

        Harness.Start();
        AdvertisementControl control = AdvertisementControl.Instance;
        // Each download's outcome, as the coroutine logs it.
        foreach (string[] load in new[] { new[] { "missing", "404 Not Found" }, new[] { "bad", "Json format error" },
            new[] { "good", "Set Advertise ConfigData By net work" } })
        {
            // The coroutine is started by name for each url. The loop then polls up to 200 times,
            // sleeping 25 ms for the server thread and advancing game time 0.1 s, until the
            // expected log line appears, about 5 s at most.
            control.url = root + load[0];
            control.StartCoroutine("IELoadConfig");
            for (int i = 0; i < 200 && !Harness.Logs.Contains(load[1]); i++)
            {
                Thread.Sleep(25);
                Harness.Wait(0.1f);
            }
            Assert.Contains(load[1], Harness.Logs);
            // Only the good config turns treasureNormal off. After the 404 and after the bad JSON,
            // the bundled config still has it on.
            Assert.Equal(load[0] != "good", SingletonBase<AdvertisementData>.Instance.GetSwitch(Ad.treasureNormal));
        }
    }
}
