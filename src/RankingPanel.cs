/*
 * Drives a ranking screen with two leaderboards, a high-score list and a season list. Each list is
 * built from 30 pre-spawned row prefabs that are filled from server JSON and hidden when unused.
 * Opening the panel, or switching tabs before a profile exists, first posts the player's local
 * stats to the update endpoint. Its reply becomes curUserDict, the shared profile that fills both
 * headers, drives the countdown in Update and supplies values for the reward claims; only then is
 * the list chosen by requestType fetched. Every request shows the wait panel, and its callback
 * hides it and turns failures into a log line or a maintenance toast.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using MiniJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ranking panel.
/// </summary>
public class RankingPanel : PanelBase
{
    /// <summary>
    /// Assigned in InitPanel, so it stays null until the panel has been initialised once.
    /// </summary>
    public static RankingPanel Instance;

    // 高分榜
    public GameObject hightPanel;
    // 高分榜 查看更多
    public GameObject hMoreInfoObj;
    // 高分榜 我的排名
    public Text hightRankText;
    // 高分榜 我的头像
    public Image hightHeadImage;
    // 高分榜  我的名字
    public Text hightNameText;
    // 高分榜 我的分数
    public Text hightScoreText;
    // 高分榜 内容center
    public Text hightHintText;
    // 高分榜 父物体
    public Transform hightParentTran;
    // 高分榜 ScrollRect
    public ScrollRect hightScrollRect;
    // 高分榜 滚动栏
    public Scrollbar highScoreBar;
    // 高分榜Rect
    RectTransform hightRectTransform;

    // 赛季奖励 
    public ParticleSystem saijibangPs;

    // 赛季榜
    public GameObject seasonPanel;
    // 赛季榜 查看更多
    public GameObject sMoreInfoObj;
    // 赛季榜 我的头像
    public Image seasonHeadImage;
    // 赛季榜 排名
    public Image seasonDanImage;
    // 赛季榜  我的名字
    public Text seasonNameText;
    // 赛季榜 我的分数
    public Text seasonScoreText;
    // 赛季榜 赛季N
    public Text seasonHintText1;
    // 赛季榜 xx 后重置
    public Text seasonHintText2;
    // 赛季榜 父物体
    public Transform seasonParentTran;
    // 赛季榜 ScrollRect
    public ScrollRect seasonScrollRect;
    // 赛季榜 滚动条
    public Scrollbar seasonBar;
    // 赛季榜Rect
    RectTransform seasonRectTransform;

    // 剩余天数
    public Text restTimeText;
    // 领取
    public Text getText;
    // 奖励
    public GameObject rewardGO;
    // 赛季提示
    public GameObject tipGO;

    /// <summary>
    /// Scratch fields reused by InitData and both refresh loops; they only hold whichever row was
    /// touched last and carry nothing between calls.
    /// </summary>
    Transform itemTran;
    RankingItem itemScript;

    public Text titleText;

    /// <summary>
    /// Profile from the update request, null until the first successful reply. SetUserData,
    /// CheckRestTime, Update, the reward requests and the current-user row in both refresh loops
    /// read or write it, so each of them needs it loaded first.
    /// </summary>
    Dictionary<string, object> curUserDict;
    /// <summary>
    /// Rows spawned per list in InitData; the refresh loops look rows up by index, so response
    /// entries are matched against this count.
    /// </summary>
    private int itemCount = 30;

    /// <summary>
    /// Chooses which list OnUpdateRequestFinished fetches next; ShowPanel and HighScoreOnClick set
    /// Top, MyRankingOnClick sets Season.
    /// </summary>
    RequestType requestType;

    /// <summary>
    /// Setting this also shows or hides the season tip and its particle object, so both visuals
    /// follow the flag; reads return the backing field directly.
    /// </summary>
    public bool SeasonReward_Sign
    {
        get
        {
            return seasonReward_Sign;
        }
        set
        {
            seasonReward_Sign = value;
            tipGO.SetActive(seasonReward_Sign);
            saijibangPs.gameObject.SetActive(seasonReward_Sign);
        }
    }

    bool seasonReward_Sign = false;

    /// <summary>
    /// Caches the two row parents' RectTransforms before InitData needs them, then starts with the
    /// claim button, tip and particles hidden.
    /// </summary>
    public override void InitPanel()
    {
        base.InitPanel();
        Instance = this;

        hightRectTransform = hightParentTran.GetComponent<RectTransform>();
        seasonRectTransform = seasonParentTran.GetComponent<RectTransform>();

        InitData();
        rewardGO.SetActive(false);
        // Set through the property rather than the field so tipGO and the particle object are
        // switched off as well.
        SeasonReward_Sign = false;
    }

    /// <summary>
    /// Shows at most one list; RankType.Null hides both, which ShowPanel uses while the profile is
    /// still loading.
    /// </summary>
    private void ShowRankPanel(RankType rankType)
    {
        seasonPanel.SetActive(rankType == RankType.Season);
        hightPanel.SetActive(rankType == RankType.Hight);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void InitData()
    {
        // Each pass spawns one high-score row and one season row, both named "RankItem" + i under
        // their own parent, which is how the refresh loops find them again by index.
        for (int i = 0; i < itemCount; i++)
        {
            itemTran = ResourcesLoadManager.Instance.LoadUIItemPrefab("HighScoreRankItem").transform;
            itemTran.name = "RankItem" + i;
            itemTran.SetParent(hightParentTran);
            itemTran.gameObject.SetActive(false);

            itemTran = ResourcesLoadManager.Instance.LoadUIItemPrefab("SeasonRankItem").transform;
            itemTran.name = "RankItem" + i;
            itemTran.SetParent(seasonParentTran);
            itemTran.gameObject.SetActive(false);
        }
        // Puts both row containers back at their origin after spawning.
        hightRectTransform.localPosition = Vector3.zero;
        seasonRectTransform.localPosition = Vector3.zero;
    }

    private void RefreshHightData(string dataStr)
    {
        // The response is an object keyed "0", "1", ... and Count gives how many rows to fill,
        // e.g. 12 entries fill RankItem0 to RankItem11.
        var responseObj = Json.Deserialize(dataStr) as Dictionary<string, object>;
        for (int i = 0; i < responseObj.Count; i++)
        {
            var userDict = responseObj[i.ToString()] as Dictionary<string, object>;
            itemTran = hightParentTran.Find("RankItem" + i);
            itemScript = itemTran.GetComponent<RankingItem>();

            // A missing key, failed cast or failed parse inside this block hides just this row and
            // logs, leaving the other rows as filled.
            try
            {
                // Drives the highlighted rank, background and reward marker below.
                bool current_user = (bool)userDict["is_current_user"];

                itemScript.SetName(userDict["nickname"].ToString());

                itemScript.SetIcon(int.Parse(userDict["avatar"].ToString()));

                itemScript.SetScore(userDict["score"].ToString());

                itemScript.SetRank(int.Parse(userDict["rank"].ToString()), current_user);

                itemScript.SetEnergy(userDict["re_coin"].ToString());

                itemScript.SetCrystal(userDict["re_key"].ToString());

                itemScript.SetBgImage(current_user);

                itemScript.SetDanImage(int.Parse(userDict["season_dan"].ToString()));

                // Only the current player's row can show a reward marker; its under_rank flag is
                // also copied into curUserDict, which must already be loaded or this row falls
                // into the catch and stays hidden.
                if (current_user)
                {
                    bool under_ranking = (bool)userDict["under_rank"];
                    curUserDict["under_rank"] = under_ranking;

                    itemScript.SetReward(under_ranking);
                }
                else itemScript.SetReward(false);

                // Shown only after every field was set without error.
                itemTran.gameObject.SetActive(true);

            }
            catch
            {
                itemTran.gameObject.SetActive(false);
                Debug.Log("RefreshData is error");
            }
        }

        // Hides rows left over from an earlier, longer response.
        for (int j = responseObj.Count; j < itemCount; j++)
        {
            itemTran = hightParentTran.Find("RankItem" + j);
            itemTran.gameObject.SetActive(false);
        }
        // Content height is 130 per row, e.g. 12 rows give 1560, so the scroll range matches the
        // filled rows.
        hightRectTransform.sizeDelta = new Vector2(16, responseObj.Count * 130);
        hightScrollRect.horizontalScrollbarSpacing = 170;
    }

    /// <summary>
    /// Same flow as RefreshHightData, but the score comes from season_score and rows are sized for
    /// the season list.
    /// </summary>
    private void RefreshSeasonData(string dataStr)
    {
        var responseObj = Json.Deserialize(dataStr) as Dictionary<string, object>;
        for (int i = 0; i < responseObj.Count; i++)
        {
            var userDict = responseObj[i.ToString()] as Dictionary<string, object>;
            itemTran = seasonParentTran.Find("RankItem" + i);
            itemScript = itemTran.GetComponent<RankingItem>();

            try
            {
                bool current_user = (bool)userDict["is_current_user"];

                itemScript.SetName(userDict["nickname"].ToString());

                itemScript.SetIcon(int.Parse(userDict["avatar"].ToString()));

                itemScript.SetScore(userDict["season_score"].ToString());

                itemScript.SetRank(int.Parse(userDict["rank"].ToString()), current_user);

                itemScript.SetEnergy(userDict["re_coin"].ToString());

                itemScript.SetCrystal(userDict["re_key"].ToString());

                itemScript.SetBgImage(current_user);

                itemScript.SetDanImage(int.Parse(userDict["season_dan"].ToString()));

                if (current_user)
                {
                    bool under_ranking = (bool)userDict["under_rank"];
                    curUserDict["under_rank"] = under_ranking;

                    itemScript.SetReward(under_ranking);
                }
                else itemScript.SetReward(false);

                itemTran.gameObject.SetActive(true);

            }
            catch
            {
                itemTran.gameObject.SetActive(false);
                Debug.Log("RefreshData is error");
            }
        }

        // Hides season rows left over from an earlier, longer response.
        for (int j = responseObj.Count; j < itemCount; j++)
        {
            itemTran = seasonParentTran.Find("RankItem" + j);
            itemTran.gameObject.SetActive(false);
        }
        // Season rows are 106 tall, e.g. 12 rows give 1272.
        seasonRectTransform.sizeDelta = new Vector2(16, responseObj.Count * 106);
        seasonScrollRect.horizontalScrollbarSpacing = 190;
    }

    #region 发送请求

    /// <summary>
    /// Posts the stored credentials plus local avatar, best score, season number, season score and
    /// platform; the reply arrives in OnUpdateRequestFinished and becomes curUserDict.
    /// </summary>
    public void SendUpdateRequest()
    {
        // Without network only a toast is shown, nothing is sent and no list follows.
        if (!NetworkHelper.Instance.IsNetworkReachabe())
        {
            PlatformSetting.Instance.ShowToast("网络不可用！");
            return;
        }
        // The matching callback hides the wait panel again as its first step.
        WaitForPanel.Instance.ShowPanel();

        Dictionary<string, string> form = new Dictionary<string, string>();
        form.Add("uid", NetworkHelper.Instance.GetUserId());
        form.Add("userpw", NetworkHelper.Instance.GetUserPassword());
        form.Add("avatar", PlayerData.Instance.GetSelectedModel().ToString());
        form.Add("score", PlayerData.Instance.GetScoreHistoryRecord().ToString());
        form.Add("season_number", PlayerData.Instance.GetSeasonNumber().ToString());
        form.Add("season_score", PlayerData.Instance.GetSeasonScore().ToString());
        form.Add("platform", NetworkHelper.Instance.GetPlatform());
        NetworkHelper.Instance.SendRequest(NetworkHelper.Instance.UpdateSeasonUrl,
            BestHTTP.HTTPMethods.Post,
            OnUpdateRequestFinished,
            form);
    }

    public void SendTopRequest()
    {
        if (!NetworkHelper.Instance.IsNetworkReachabe())
        {
            PlatformSetting.Instance.ShowToast("网络不可用！");
            return;
        }
        WaitForPanel.Instance.ShowPanel();

        Dictionary<string, string> form = new Dictionary<string, string>();
        form.Add("uid", NetworkHelper.Instance.GetUserId());
        form.Add("userpw", NetworkHelper.Instance.GetUserPassword());
        // The number of entries asked for comes from section settings, while only itemCount rows
        // exist to show them.
        form.Add("count", SectionSettingData.Instance.topUserCount.ToString());

        NetworkHelper.Instance.SendRequest(NetworkHelper.Instance.TopUrl,
            BestHTTP.HTTPMethods.Post,
            OnTopRequestFinished,
            form);
    }

    /// <summary>
    /// Reached from OnUpdateRequestFinished once the profile loads, or from MyRankingOnClick when
    /// it is already loaded.
    /// </summary>
    private void SendSeasonRequest()
    {
        if (!NetworkHelper.Instance.IsNetworkReachabe())
        {
            PlatformSetting.Instance.ShowToast("网络不可用！");
            return;
        }
        WaitForPanel.Instance.ShowPanel();

        Dictionary<string, string> form = new Dictionary<string, string>();
        form.Add("uid", NetworkHelper.Instance.GetUserId());
        form.Add("userpw", NetworkHelper.Instance.GetUserPassword());
        form.Add("count", SectionSettingData.Instance.seasonUserCount.ToString());

        NetworkHelper.Instance.SendRequest(NetworkHelper.Instance.SeasonUrl,
            BestHTTP.HTTPMethods.Post,
            OnSeasonRequestFinished,
            form);
    }

    /// <summary>
    /// Claims the ordinary ranking reward; the server receives only credentials, and the amounts
    /// granted on success are taken from curUserDict.
    /// </summary>
    private void SendRewardRequest()
    {
        if (!NetworkHelper.Instance.IsNetworkReachabe())
        {
            PlatformSetting.Instance.ShowToast("网络不可用！");
            return;
        }
        WaitForPanel.Instance.ShowPanel();

        Dictionary<string, string> form = new Dictionary<string, string>();
        form.Add("uid", NetworkHelper.Instance.GetUserId());
        form.Add("userpw", NetworkHelper.Instance.GetUserPassword());

        NetworkHelper.Instance.SendRequest(NetworkHelper.Instance.RewardUrl,
            BestHTTP.HTTPMethods.Post,
            OnRewardRequestFinished,
            form);
    }

    /// <summary>
    /// Claims the season reward for the tier stored in curUserDict's season_dan, so the profile
    /// must be loaded before this runs.
    /// </summary>
    private void SendSeasonRewardRequest()
    {
        if (!NetworkHelper.Instance.IsNetworkReachabe())
        {
            PlatformSetting.Instance.ShowToast("网络不可用！");
            return;
        }
        WaitForPanel.Instance.ShowPanel();

        Dictionary<string, string> form = new Dictionary<string, string>();
        form.Add("uid", NetworkHelper.Instance.GetUserId());
        form.Add("userpw", NetworkHelper.Instance.GetUserPassword());
        form.Add("season_dan", curUserDict["season_dan"].ToString());

        NetworkHelper.Instance.SendRequest(NetworkHelper.Instance.SeasonReawardUrl,
            BestHTTP.HTTPMethods.Post,
            OnSeasonRewardRequestFinished,
            form);
    }

    void OnSeasonRewardRequestFinished(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
    {
        // Hidden before parsing, so the wait panel closes even if parsing throws.
        WaitForPanel.Instance.HidePanel();
        try
        {
            if (response.StatusCode == 200)
            {
                var responseObj = Json.Deserialize(response.DataAsText) as Dictionary<string, object>;

                // Cleared before the amounts are parsed, so even a failed parse leaves the tip and
                // particles off.
                SeasonReward_Sign = false;

                int season_coin = int.Parse(responseObj["season_coin"].ToString());
                int season_key = int.Parse(responseObj["season_key"].ToString());
                // Shows the granted amounts, then adds them to the player's energy and key stock.
                RankingRewardPanel.Instance.InitData(season_coin, season_key);
                UIManager.Instance.ShowPanel(PanelType.RankingRewardPanel);
                PlayerData.Instance.AddPropNum(PropType.Energy, season_coin);
                PlayerData.Instance.AddPropNum(PropType.Key, season_key);
            }
            else
            {
                // A non-200 status only logs; the flag stays as it was.
                Debug.Log("Error SeasonRewardRequestFinished");
            }
        }
        catch (Exception)
        {
            PlatformSetting.Instance.ShowToast("亲，服务器正在维护哦！");
        }
    }

    /// <summary>
    /// After the profile loads it shows and chains to the list picked by requestType, so one tap
    /// can trigger two requests in turn.
    /// </summary>
    void OnUpdateRequestFinished(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
    {
        WaitForPanel.Instance.HidePanel();

        try
        {
            if (response.StatusCode == 200)
            {
                curUserDict = Json.Deserialize(response.DataAsText) as Dictionary<string, object>;

                // The tab matching the pending list is shown now, with the header filled next,
                // before the list itself arrives.
                ShowRankPanel(requestType == RequestType.Top ? RankType.Hight : RankType.Season);

                // If SetUserData throws on a missing field, control jumps to the catch and the
                // chained list request below is never sent.
                SetUserData();

                // The claim button starts hidden for every freshly loaded profile.
                rewardGO.SetActive(false);

                if (requestType == RequestType.Top)
                {
                    SendTopRequest();
                }
                else
                {
                    SendSeasonRequest();
                }
            }
            else if (response.StatusCode == 401)
            {
                // A 401 opens the nickname panel instead, and no list is requested.
                UIManager.Instance.ShowPanel(PanelType.NickNameSettingPanel);
            }
            else
            {
                Debug.Log("Error update user");
            }
        }
        catch (Exception)
        {
            PlatformSetting.Instance.ShowToast("亲，服务器正在维护哦！");
        }
    }

    /// <summary>
    /// Handles the high-score list; the title is set only after the rows were refreshed without an
    /// escaping exception.
    /// </summary>
    void OnTopRequestFinished(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
    {
        WaitForPanel.Instance.HidePanel();

        try
        {
            if (response.StatusCode == 200)
            {
                // Exceptions outside RefreshHightData's per-row try surface in this method's catch
                // as the maintenance toast.
                RefreshHightData(response.DataAsText);
                titleText.text = "高分榜";
            }
            else
            {
                Debug.Log("Error get top user");
            }
        }
        catch (Exception)
        {
            PlatformSetting.Instance.ShowToast("亲，服务器正在维护哦！");
        }
    }

    /// <summary>
    /// Handles the season list the same way as OnTopRequestFinished.
    /// </summary>
    void OnSeasonRequestFinished(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
    {
        WaitForPanel.Instance.HidePanel();

        try
        {
            if (response.StatusCode == 200)
            {
                RefreshSeasonData(response.DataAsText);
                titleText.text = "赛季榜";
            }
            else
            {
                Debug.Log("Error get near user");
            }
        }
        catch (Exception)
        {
            PlatformSetting.Instance.ShowToast("亲，服务器正在维护哦！");
        }
    }

    /// <summary>
    /// Handles the ordinary reward claim.
    /// </summary>
    void OnRewardRequestFinished(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
    {
        WaitForPanel.Instance.HidePanel();

        try
        {
            if (response.StatusCode == 200)
            {
                var responseObj = Json.Deserialize(response.DataAsText) as Dictionary<string, object>;
                // Any result other than "success" leaves the profile, stock and button unchanged.
                if (responseObj["result"].ToString().Equals("success"))
                {
                    // The amounts come from the cached profile, not from this response.
                    int resultEnergy = int.Parse(curUserDict["re_coin"].ToString());
                    int resultCrystal = int.Parse(curUserDict["re_key"].ToString());
                    PlayerData.Instance.AddPropNum(PropType.Energy, resultEnergy);
                    PlayerData.Instance.AddPropNum(PropType.Key, resultCrystal);

                    // Zeroing the amounts and clearing re_sign makes GetRewardOnClick ignore taps
                    // until re_sign is true again, as Update sets it when the countdown runs out.
                    curUserDict["re_sign"] = false;
                    curUserDict["re_coin"] = 0;
                    curUserDict["re_key"] = 0;

                    rewardGO.SetActive(false);
                    // Restarts the countdown or raises the season reward flag, depending on
                    // season_sign.
                    CheckRestTime();

                    RankingRewardPanel.Instance.InitData(resultEnergy, resultCrystal);
                    UIManager.Instance.ShowPanel(PanelType.RankingRewardPanel);
                }
            }
            else
            {
                Debug.Log("Error get near user");
            }
        }
        catch (Exception)
        {
            PlatformSetting.Instance.ShowToast("亲，服务器正在维护哦！");
        }
    }
    #endregion


    #region 设置数据
    /// <summary>
    /// Fills both headers from curUserDict. When the server's season number differs from the local
    /// one, the local number is replaced and the local season score reset, e.g. local 4 and server
    /// 5 leave season 5 with score 0.
    /// </summary>
    void SetUserData()
    {
        CheckRestTime();

        int seasonNumberTemp = int.Parse(curUserDict["season_number"].ToString());
        if (PlayerData.Instance.GetSeasonNumber() != seasonNumberTemp)
        {
            PlayerData.Instance.SetSeasonNumber(seasonNumberTemp);
            PlayerData.Instance.SetSeasonScore(0);
        }

        hightRankText.text = curUserDict["hight_rank"].ToString();
        hightNameText.text = curUserDict["nickname"].ToString();
        hightScoreText.text = curUserDict["score"].ToString();
        // e.g. a user_count of 1200 reads "所有1200位玩家".
        hightHintText.text = "所有" + curUserDict["user_count"] + "位玩家";
        int modelIndex = Util.GetModelIndex(int.Parse(curUserDict["avatar"].ToString()));
        // The sprite name repeats the model index, e.g. index 3 gives "rank_head_33".
        hightHeadImage.sprite = SpriteManager.Instance.GetSpriteByName("rank_head_" + modelIndex + modelIndex);
        hightHeadImage.SetNativeSize();

        seasonNameText.text = curUserDict["nickname"].ToString();
        seasonScoreText.text = curUserDict["season_score"].ToString();
        // e.g. season 5 gives "第5赛季".
        seasonHintText1.text = "第N赛季".Replace("N", curUserDict["season_number"].ToString());
        seasonHeadImage.sprite = SpriteManager.Instance.GetSpriteByName("rank_head_" + modelIndex + modelIndex);
        seasonHeadImage.SetNativeSize();

        // Default sprite name; a season_dan matching none of the cases, including Null, keeps it.
        string danImageText = "icon_king";
        // Hidden for SeasonDan.Null only; a later profile with a real tier shows it again.
        seasonDanImage.gameObject.SetActive(int.Parse(curUserDict["season_dan"].ToString()) != (int)SeasonDan.Null);
        switch (int.Parse(curUserDict["season_dan"].ToString()))
        {
            case (int)SeasonDan.Null:
                break;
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
        // Assigned even for Null, where the image object is already hidden.
        seasonDanImage.sprite = SpriteManager.Instance.GetSpriteByName(danImageText);
        seasonDanImage.SetNativeSize();
    }
    #endregion

    /// <summary>
    /// 检测剩余时间
    /// </summary>
    void CheckRestTime()
    {
        Debug.Log("season_sign " + bool.Parse(curUserDict["season_sign"].ToString()));

        if (bool.Parse(curUserDict["season_sign"].ToString()) == true)
        {
            SeasonReward_Sign = true;
        }
        else
        {
            totalRestTime = int.Parse(curUserDict["restTime"].ToString());
            isRunTime = true;
            SeasonReward_Sign = false;
        }
    }

    /// <summary>
    /// Countdown state written by CheckRestTime and consumed by Update; totalRestTime counts
    /// seconds.
    /// </summary>
    bool isRunTime = false;
    float totalRestTime = 0;
    TimeSpan ts;
    string textContent;

    /// <summary>
    /// Each frame while running, subtracts the frame time and writes the remaining time to both
    /// labels: whole days when at least one day is left, otherwise hours:minutes:seconds, e.g.
    /// 90061 s shows "剩余1天" and 3725 s shows "01:02:05".
    /// </summary>
    void Update()
    {
        if (!isRunTime) return;

        if (totalRestTime >= 0)
        {
            totalRestTime -= Time.deltaTime;
            // Rounded to whole seconds, so the labels change at most once a second.
            ts = new TimeSpan(0, 0, Mathf.RoundToInt(totalRestTime));
            if (ts.Days > 0)
            {
                textContent = string.Format("剩余{0}天", ts.Days);
            }
            else
            {
                textContent = string.Format("{0:D2}:{1:D2}:{2:D2}",
                    ts.Hours,
                    ts.Minutes,
                    ts.Seconds);
            }
            restTimeText.text = textContent;
            seasonHintText2.text = textContent;
        }
        else
        {
            // Once below zero, the ordinary reward becomes claimable and CheckRestTime runs again,
            // reloading the countdown from the cached restTime unless season_sign is set.
            curUserDict["re_sign"] = true;
            CheckRestTime();
        }
    }


    /// <summary>
    /// Opens with no list shown and queues the high-score list behind a fresh profile request, then
    /// hides the main background panel and records the guide flag and analytics events.
    /// </summary>
    public override void ShowPanel()
    {
        base.ShowPanel();

        ShowRankPanel(RankType.Null);
        requestType = RequestType.Top;

        SendUpdateRequest();

        MainBgController.Instance.panelTran.gameObject.SetActive(false);

        // Only the first opening changes the stored guide state.
        if (!PlayerData.Instance.GetUIGuideRankingState())
        {
            PlayerData.Instance.SetUIGuideRankingState(true);
        }
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Ui_Rank, "Level", PlayerData.Instance.GetScoreMultiple().ToString());
        ADInterface.Instance.SendPointType(ADPointType.RankingStart);
    }

    /// <summary>
    /// Restores the main background panel that ShowPanel hid.
    /// </summary>
    public override void HidePanel()
    {
        base.HidePanel();
        MainBgController.Instance.panelTran.gameObject.SetActive(true);
        ADInterface.Instance.SendPointType(ADPointType.RankingEnd);
    }

    #region 点击

    /// <summary>
    /// Closing hides this panel and reopens the main interface.
    /// </summary>
    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.RankingPanel);
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
    }

    public override void Back()
    {
        base.Back();
        CloseOnClick();
    }

    /// <summary>
    /// Fetches the season reward table; unlike the other senders it posts only the user id.
    /// </summary>
    private void SendSeasonRewardRuleRequest()
    {
        if (!NetworkHelper.Instance.IsNetworkReachabe())
        {
            PlatformSetting.Instance.ShowToast("网络不可用！");
            return;
        }
        WaitForPanel.Instance.ShowPanel();

        Dictionary<string, string> form = new Dictionary<string, string>();
        form.Add("uid", NetworkHelper.Instance.GetUserId());

        NetworkHelper.Instance.SendRequest(NetworkHelper.Instance.SeasonReawardRuleUrl,
            BestHTTP.HTTPMethods.Post,
            OnSeasonRewardRuleRequestFinished,
            form);
    }

    void OnSeasonRewardRuleRequestFinished(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
    {
        WaitForPanel.Instance.HidePanel();
        try
        {
            if (response.StatusCode == 200)
            {
                var responseObj1 = Json.Deserialize(response.DataAsText);

                // Passes the top-level object to RankingRulePanel, whose values are themselves
                // JSON strings parsed there.
                var responseObj = Json.Deserialize(response.DataAsText) as Dictionary<string, object>;
                RankingRulePanel.Instance.InitData(responseObj);
                UIManager.Instance.ShowPanel(PanelType.RankingRulePanel);
            }
            else
            {
                Debug.Log("Error SeasonRewardRequestFinished");
            }
        }
        catch (Exception)
        {
            PlatformSetting.Instance.ShowToast("亲，服务器正在维护哦！");
        }
    }

    public void RuleOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        SendSeasonRewardRuleRequest();
    }

    public void HighScoreOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        ShowRankPanel(RankType.Hight);
        requestType = RequestType.Top;

        // With no profile, the update request runs first and chains to the top list; otherwise
        // only the list is fetched again.
        if (curUserDict == null) SendUpdateRequest();
        else
        {
            rewardGO.SetActive(false);
            SendTopRequest();
        }
    }

    public void MyRankingOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        ShowRankPanel(RankType.Season);
        requestType = RequestType.Season;
        if (curUserDict == null) SendUpdateRequest();
        else SendSeasonRequest();

        // The season reward claim is sent right after the season list request whenever the flag
        // set by CheckRestTime is up.
        if (seasonReward_Sign)
        {
            SendSeasonRewardRequest();
        }
    }

    /// <summary>
    /// Reads re_sign from curUserDict, so the profile must be loaded; when the flag is false there
    /// is no sound and no request.
    /// </summary>
    public void GetRewardOnClick()
    {
        if (bool.Parse(curUserDict["re_sign"].ToString()))
        {
            AudioManager.Instance.PlaySound(SoundName.ButtonClick);
            SendRewardRequest();
        }
    }

    public void HighScoreScrollBarValue()
    {
    }

    public void HMoreInfoOnClick()
    {
        Debug.Log("HMoreInfoOnClick");
    }

    public void SeasonScrollBarValue()
    {
    }

    public void SMoreInfoOnClick()
    {
        Debug.Log("SMoreInfoOnClick");
    }
    #endregion
}
