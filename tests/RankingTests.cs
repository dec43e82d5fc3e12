/*
 * Drives the ranking screens end to end. Most tests start the game from a past-tutorial save,
 * start a RankServer.Server on a port the system picks, point NetworkHelper at its Url, and seed
 * players by posting forms to the server's create and update paths. Replies arrive on another
 * thread, so Run and WaitFor sleep in real time between frames until the wait panel closes or a
 * condition holds. xUnit builds a new instance for each test, so the server field belongs to one
 * test, and Dispose stops it. The assertions read texts, sprites and active flags on the ranking,
 * rule, reward and nickname panels, along with Harness.Errors and the activity log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 19, 20, 21, 32: the ranking, its rule and reward panels, the nickname, a ranking row;
/// against the ranking server stand-in on a free loopback port.
/// </summary>
public class RankingTests : IDisposable
{
    /// <summary>
    /// The exact activity log line written when a ranking request fails. The server-down test
    /// expects it, and the many-users test expects it to be absent.
    /// </summary>
    const string Toast = "[Activity] SendEvent(Platform, ShowToast, 亲，服务器正在维护哦！)";
    /// <summary>
    /// One client shared by all tests. Each request blocks on .Result, so seeding is finished
    /// before the game sends its first request.
    /// </summary>
    static readonly HttpClient Client = new HttpClient();
    RankServer.Server server;

    public void Dispose()
    {
        // Tests that call Harness.Start directly never set server, so the null-conditional call
        // keeps Dispose from throwing for them.
        server?.Stop();
    }

    /// <summary>The game past the tutorial (plus save sections), then the server, the game pointed at it.</summary>
    void Start(double seasonSeconds, string save = "")
    {
        Harness.Start(Harness.PastTutorial + save);
        // Port 0 lets the system pick a free port. seasonSeconds is the season length: 7200 makes
        // the countdown read about 02:00:00, and 1.5 lets a test sleep past the season's end.
        server = new RankServer.Server(0, seasonSeconds);
        server.Start();
        // Set after the game has loaded, so every later ranking request goes to this test's
        // server.
        NetworkHelper.Instance.serverUrl = server.Url;
    }

    /// <summary>Another player (or this one, uid null) who has set a nickname and sent scores this season.</summary>
    void User(string name, int score, int seasonScore, string uid = null)
    {
        // A null uid means another player: the name doubles as the uid, with a fixed password.
        // Otherwise the game's own id and password are used, so the row is the player's own.
        var form = new Dictionary<string, string>
        {
            { "uid", uid ?? name }, { "userpw", uid == null ? "pw" : NetworkHelper.Instance.GetUserPassword() },
            { "nickname", name }, { "avatar", "1002" }, { "score", score.ToString() },
            { "season_number", "1" }, { "season_score", seasonScore.ToString() }
        };
        foreach (string path in new[] { "create", "update" })
        {
            // Each post blocks until answered. EnsureSuccessStatusCode throws on a non-success
            // status, so a seeding failure fails the test here rather than in a later panel
            // assert.
            Client.PostAsync(server.Url + path, new FormUrlEncodedContent(form)).Result.EnsureSuccessStatusCode();
        }
    }

    void Me(string name, int score, int seasonScore = 0)
    {
        // Seeds this device's own row, with a season score of 0 by default. For example, Me("Me",
        // 500) gives a high score of 500, and Me then sits last in the season list.
        User(name, score, seasonScore, NetworkHelper.Instance.GetUserId());
    }

    /// <summary>Runs frames (in real time: the answers come from another thread) until it holds.</summary>
    static void WaitFor(Func<bool> done)
    {
        // Up to 500 rounds of a 10 ms sleep plus one frame each, so about 5 s of wall time at
        // least before giving up.
        for (int i = 0; i < 500 && !done(); i++)
        {
            Thread.Sleep(10);
            Harness.Wait(Program.FrameTime);
        }
        // Checks once more after the loop so that a timeout fails here, with a clear cause.
        Assert.True(done());
    }

    /// <summary>A command, then frames until every request it chained has been answered.</summary>
    static void Run(string command)
    {
        Harness.Run(command);
        // The wait panel stays up while requests are pending, so its going inactive marks the
        // chain as answered. If it is not active when the command returns, the wait ends at once.
        WaitFor(() => !WaitForPanel.Instance.gameObject.activeSelf);
    }

    static RankingPanel Ranking
    {
        get { return RankingPanel.Instance; }
    }

    static List<RankingItem> Rows(Transform parent)
    {
        // Keeps only rows whose own object is active, in hierarchy order, so the row indexes below
        // follow display order.
        return parent.GetComponentsInChildren<RankingItem>().Where(r => r.gameObject.activeSelf).ToList();
    }

    [Fact]
    public void RankingShowsProfileTopAndSeasonListsAndCountdown()
    {
        // A history record of 500 matches Me's seeded score. Season 1 with a score of 0 puts Me at
        // the bottom of the season list.
        Start(7200, ",\"score\":{\"historyRecord\":500,\"multiple\":1},\"season\":{\"number\":1,\"score\":0}");
        User("Ann", 900, 300);
        User("Bob", 100, 50);
        Me("Me", 500);

        Run("click MaininterfacePanel.RankingOnClick");

        Assert.Equal(PanelType.RankingPanel, Harness.Top);
        Assert.Equal("高分榜", Ranking.titleText.text);
        Assert.True(Ranking.hightPanel.activeSelf);
        Assert.False(Ranking.seasonPanel.activeSelf);
        // Me is 2nd of 3 by high score: Ann 900, Me 500, Bob 100.
        Assert.Equal(new[] { "2", "Me", "500", "所有3位玩家", "第1赛季" }, new[] { Ranking.hightRankText.text,
            Ranking.hightNameText.text, Ranking.hightScoreText.text, Ranking.hightHintText.text, Ranking.seasonHintText1.text });
        // The third field is the energy reward for each row's rank: 1000 for rank 1 and 800 for
        // ranks 2 and 3. These match the tiers claimed in the season-end test.
        Assert.Equal(new[] { "Ann:900:1000", "Me:500:800", "Bob:100:800" },
            Rows(Ranking.hightParentTran).Select(r => r.nameText.text + ":" + r.scoreText.text + ":" + r.energyText.text));
        // A 7200 s season shows at most 02:00:00. Time may pass before the text is set, so any
        // 01:59:xx also passes.
        Assert.Matches("^(01:59:[0-5][0-9]|02:00:00)$", Ranking.restTimeText.text);
        Assert.Equal(Ranking.restTimeText.text, Ranking.seasonHintText2.text);

        Run("click RankingPanel.MyRankingOnClick");

        Assert.Equal("赛季榜", Ranking.titleText.text);
        Assert.True(Ranking.seasonPanel.activeSelf);
        Assert.False(Ranking.hightPanel.activeSelf);
        List<RankingItem> season = Rows(Ranking.seasonParentTran);
        // Season scores set this order: Ann 300, Bob 50, Me 0.
        Assert.Equal(new[] { "Ann:300", "Bob:50", "Me:0" }, season.Select(r => r.nameText.text + ":" + r.scoreText.text));
        // Me's row is the current player's: its rank reads - and its under image is on, unlike
        // Ann's row.
        Assert.Equal("-", season[2].rankText.text);
        Assert.True(season[2].underImage.activeSelf);
        Assert.False(season[0].underImage.activeSelf);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void SeasonEndGrantsRankRewardAndSeasonReward()
    {
        // A 1.5 s season. The real-time sleep below lets the server's season end, which frames
        // alone would not do.
        Start(1.5);
        User("Ann", 900, 0);
        Me("Me", 500, 200);
        Thread.Sleep(1600);
        Run("click MaininterfacePanel.RankingOnClick");
        // tipGO marks rewards waiting to be claimed. It is off again once both claims are done at
        // the end.
        Assert.True(Ranking.tipGO.activeSelf);
        // Counts are taken before claiming, so the asserts below check only the increments.
        int energy = Harness.Player.GetPropNum(PropType.Energy), keys = Harness.Player.GetPropNum(PropType.Key);

        // High-score rank 2: tier 2 (800, 40).
        Run("click RankingPanel.GetRewardOnClick");

        Assert.Equal(PanelType.RankingRewardPanel, Harness.Top);
        Assert.Equal("X800", RankingRewardPanel.Instance.coinText.text);
        Assert.Equal("X40", RankingRewardPanel.Instance.keyText.text);
        Assert.Equal(energy + 800, Harness.Player.GetPropNum(PropType.Energy));
        Assert.Equal(keys + 40, Harness.Player.GetPropNum(PropType.Key));
        // Closes the first reward panel so the season claim can open its own.
        Run("click RankingRewardPanel.OnClick");

        // Season rank 1: tier 1 (1000, 50), claimed alongside the season list.
        Harness.Run("click RankingPanel.MyRankingOnClick");
        // Waits for both the season title and the reward panel on top, not for the wait panel
        // alone, because this click both lists the season and claims its reward.
        WaitFor(() => Harness.Top == PanelType.RankingRewardPanel && Ranking.titleText.text == "赛季榜");

        Assert.Equal("X1000", RankingRewardPanel.Instance.coinText.text);
        Assert.Equal("X50", RankingRewardPanel.Instance.keyText.text);
        // The totals add both claims: 800 + 1000 energy and 40 + 50 keys.
        Assert.Equal(energy + 1800, Harness.Player.GetPropNum(PropType.Energy));
        Assert.Equal(keys + 90, Harness.Player.GetPropNum(PropType.Key));
        Assert.False(Ranking.tipGO.activeSelf);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void RuleShowsEachTiersRewardAndIcon()
    {
        Start(7200);
        // Seeding the player's own nicknamed row keeps the ranking click from opening the nickname
        // panel, which the new-player test shows it does otherwise.
        Me("Me", 10);
        Run("click MaininterfacePanel.RankingOnClick");

        Run("click RankingPanel.RuleOnClick");

        RankingRulePanel rule = RankingRulePanel.Instance;
        Assert.Equal(PanelType.RankingRulePanel, Harness.Top);
        // Indexes 0, 3 and 7 sample the first, fourth and eighth entries of the rule panel's
        // arrays. The first entry's 1000 and 50 match the rank 1 reward claimed in the season-end
        // test.
        Assert.Equal(new[] { "1000:50:icon_king", "400:20:icon_gold", "100:2:icon_bronze" }, new[] { 0, 3, 7 }.Select(i =>
            rule.coinTextArray[i].text + ":" + rule.keyTextArray[i].text + ":" + rule.danImageArray[i].sprite.name));
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void NewPlayerSetsNicknameAndTopListShowsItRanked()
    {
        Start(7200, ",\"score\":{\"historyRecord\":500,\"multiple\":1}");
        User("Ann", 900, 0);

        Run("click MaininterfacePanel.RankingOnClick");
        Assert.Equal(PanelType.NickNameSettingPanel, Harness.Top);
        // Typing uses Harness.Run directly: it sends no request, so there is nothing for the wait
        // panel to track.
        Harness.Run("type NickNameSettingPanel.nickName Runner1");
        Run("click NickNameSettingPanel.SureOnClick");

        Assert.Equal(PanelType.RankingPanel, Harness.Top);
        Assert.Equal("Runner1", Ranking.hightNameText.text);
        // The new nickname is registered with the save's history of 500, which ranks it 2nd behind
        // Ann's 900.
        Assert.Equal("2", Ranking.hightRankText.text);
        List<RankingItem> rows = Rows(Ranking.hightParentTran);
        Assert.Equal(new[] { "Ann", "Runner1" }, rows.Select(r => r.nameText.text));
        // Ranks up to 3 show a medal sprite instead of a number, as the row test also checks for
        // rank 3.
        Assert.Equal("rank_2", rows[1].rankImage.sprite.name);
        Assert.Empty(Harness.Errors);
    }

    [Fact]
    public void NicknameRejectsEmptyLongIllegalAndSensitiveNames()
    {
        // No server is started here: every case must be refused on the device, which the wait
        // panel staying off confirms.
        Harness.Start(Harness.PastTutorial);
        UIManager.Instance.ShowPanel(PanelType.NickNameSettingPanel);
        NickNameSettingPanel panel = Harness.Panel<NickNameSettingPanel>(PanelType.NickNameSettingPanel);
        // Pairs of input and the exact error text expected, read two at a time by the loop below.
        var cases = new[] { "", "昵称不能为空！", "Runner12", "亲，昵称太长了！", "Run_1", "昵称包含非法字符！", "Admin1", "昵称包含敏感词！" };

        for (int i = 0; i < cases.Length; i += 2)
        {
            Harness.Run("type NickNameSettingPanel.nickName " + cases[i]);
            Harness.Run("click NickNameSettingPanel.SureOnClick");
            Assert.Equal(cases[i + 1], panel.errorTip.text);
            Assert.Equal(PanelType.NickNameSettingPanel, Harness.Top);
            // The panel stays on top and no request starts, for empty, long, illegal and sensitive
            // names alike.
            Assert.False(WaitForPanel.Instance.gameObject.activeSelf);
        }
    }

    [Fact]
    public void ServerDownShowsMaintenanceToast()
    {
        Start(7200);
        // Stopped after the game was pointed at it, so the ranking request cannot connect.
        server.Stop();

        Run("click MaininterfacePanel.RankingOnClick");

        Assert.Contains(Toast, Harness.ActivityCalls());
        Assert.Equal(PanelType.RankingPanel, Harness.Top);
        // The ranking panel still opens, but its high-score part stays hidden.
        Assert.False(Ranking.hightPanel.activeSelf);
    }

    [Fact]
    public void TopListOfMoreUsersThanPooledRowsStillShows()
    {
        // A history record of 1 puts the player below every seeded user.
        Start(7200, ",\"score\":{\"historyRecord\":1,\"multiple\":1}");
        // 35 other users with scores 100 to 134, so P34 at 134 leads and Me is 36th.
        for (int i = 0; i < 35; i++)
        {
            User("P" + i, 100 + i, 0);
        }
        Me("Me", 1);

        Run("click MaininterfacePanel.RankingOnClick");

        Assert.DoesNotContain(Toast, Harness.ActivityCalls());
        Assert.Equal("高分榜", Ranking.titleText.text);
        List<RankingItem> rows = Rows(Ranking.hightParentTran);
        // Of 36 users, 21 rows show: the first is the top score, P34, and the last is the player's
        // own at rank 36.
        Assert.Equal(21, rows.Count);
        Assert.Equal("P34", rows[0].nameText.text);
        Assert.Equal("Me:36", rows.Last().nameText.text + ":" + rows.Last().rankText.text);
    }

    [Fact]
    public void RankingRowShowsMedalRankFontTierAndHead()
    {
        Harness.Start(Harness.PastTutorial);
        // The row is driven directly with no server. RankItem0 already sits under the high-score
        // list once loading is done.
        RankingItem row = Ranking.hightParentTran.Find("RankItem0").GetComponent<RankingItem>();

        // Rank 3 shows the medal sprite and hides the number.
        row.SetRank(3, false);
        Assert.True(row.rankImage.gameObject.activeSelf);
        Assert.False(row.rankText.gameObject.activeSelf);
        Assert.Equal("rank_3", row.rankImage.sprite.name);
        // Each tuple is rank, whether the row is the current player's, expected text and font
        // size. Rank 4 gets size 60, 345 gets 40, and 99999 gets 30, reading - only for the
        // current player.
        var ranks = new[] { (4, false, "4", 60), (345, false, "345", 40), (99999, true, "-", 30), (99999, false, "99999", 30) };
        foreach (var (rank, current, text, size) in ranks)
        {
            row.SetRank(rank, current);
            Assert.False(row.rankImage.gameObject.activeSelf);
            Assert.Equal(text + ":" + size, row.rankText.text + ":" + row.rankText.fontSize);
        }
        row.SetIcon(1003);
        Assert.Equal("rank_head_33", row.iconImage.sprite.name);
        // A reused row shows its tier again after an unranked user.
        row.SetDanImage(-1);
        Assert.False(row.danImage.gameObject.activeSelf);
        // Setting a tier after -1 must turn the image back on, not only swap its sprite.
        row.SetDanImage(3);
        Assert.True(row.danImage.gameObject.activeSelf);
        Assert.Equal("icon_gold", row.danImage.sprite.name);
    }

    [Fact]
    public void OwnTierImageComesBackWhenThePlayerGetsATier()
    {
        // A season score of 0 gives no tier, so the player's own tier image starts hidden.
        Start(7200, ",\"season\":{\"number\":1,\"score\":0}");
        Me("Me", 10);
        Run("click MaininterfacePanel.RankingOnClick");
        Assert.False(Ranking.seasonDanImage.gameObject.activeSelf);

        // The score changes only on the device. Closing and reopening the panel makes it read the
        // new score, and 300 earns icon_king, the rule panel's first-tier icon.
        Harness.Player.SetSeasonScore(300);
        Run("click RankingPanel.CloseOnClick");
        Run("click MaininterfacePanel.RankingOnClick");

        Assert.True(Ranking.seasonDanImage.gameObject.activeSelf);
        Assert.Equal("icon_king", Ranking.seasonDanImage.sprite.name);
    }
}
