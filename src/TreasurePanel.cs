/*
 * Runs the chest screen for three chests whose state is kept in PlayerData: a normal chest bought
 * with Energy that unlocks over a countdown, a free chest on a repeating cooldown, and a jewel
 * chest paid for with keys. ShowPanel first brings the saved states up to date with wall-clock
 * time in InitData, then subscribes the state and count handlers, which HidePanel removes again.
 * Button methods change state through PlayerData, and the subscribed handlers toggle widgets and
 * start countdowns stamped with DateTime.Now. Update ticks each running countdown and moves its
 * chest to Get at zero, while the ad methods swap paid buttons for ad buttons when a remote switch
 * allows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TreasurePanel : PanelBase
{
    /// <summary>
    /// Set in InitPanel so other code can reach the panel; it holds the last instance initialised.
    /// </summary>
    public static TreasurePanel Instance;
    public GameObject goNormalTreasureBtn;

    public GameObject goFreeTreasureBtn;

    public GameObject goJewelTreasureBtn;

    public GameObject NormalTreasureObj;

    public GameObject FreeTreasureObj;

    public GameObject JewelTreasureObj;

    /// <summary>
    /// Played when the matching chest is ready to claim; HidePanel deactivates all three.
    /// </summary>
    public ParticleSystem normalPs;

    public ParticleSystem freePs;

    public ParticleSystem jewelPs;

    public GameObject buyAdvertise;

    public GameObject normalAdvertise;
    public GameObject freeAdvertise;

    /// <summary>
    /// Indexed from 0 to maxNormalTreasureCount - 1 by NormalTreasureCountChange, so it needs at
    /// least four entries; the first n are lit for n owned chests.
    /// </summary>
    public List<GameObject> normalTreasureIconList = new List<GameObject>();

    public GameObject normalTreasureRemainingTiamObj;
    public GameObject normalOpenObj;
    public GameObject normalBuyObj;
    public GameObject normalBuyOpenObj;
    public GameObject normalGetObj;
    public GameObject showNormalTreasureIcon;
    public Text normalTreasureRemainingTimeText;
    public Text normalTreasureBuyGetText;
    public Text normalTreasureBuyOpenText;
    /// <summary>
    /// Seconds left on the running normal unlock; set from the saved stamp by
    /// UpdateNormalTreasureState and reduced each frame through Update.
    /// </summary>
    public float totalNormalTreasureTime = 0.0f;
    /// <summary>
    /// Unlock duration in seconds, 3*60*60 = 10800; InitData also compares elapsed time against it.
    /// </summary>
    [HideInInspector]
    public float normalTreasureRemainingTime = 3 * 60 * 60;

    public GameObject freeTreasureRemainingTimeObj;
    public GameObject freeTreasureOpenBtn;
    public Text freeTreasureRemainingTimeText;
    /// <summary>
    /// Seconds left on the free cooldown, maintained the same way as the normal countdown.
    /// </summary>
    public float totalFreeTreasureTime = 0.0f;
    /// <summary>
    /// Cooldown duration in seconds, 6*60*60 = 21600.
    /// </summary>
    [HideInInspector]
    public float freeTreasureRemainingTime = 6 * 60 * 60;

    public GameObject jewelTreasureCostOpenBtn;
    public GameObject jewelTreasureOpenBtn;
    public Text jewelTreasureCostText;
    /// <summary>
    /// Number of icon slots; larger counts are clamped for display only.
    /// </summary>
    int maxNormalTreasureCount = 4;
    /// <summary>
    /// buyTreasureCost is in Energy, while nowOpenCost and jewelTreasureCost are in keys; InitPanel
    /// writes all three into their labels.
    /// </summary>
    int buyTreasureCost = 2000;
    int nowOpenCost = 36;
    int jewelTreasureCost = 149;

    /// <summary>
    /// These gate the per-frame ticking in Update; each is set when its countdown starts and
    /// cleared when it reaches zero or the chest is opened.
    /// </summary>
    bool bNormalTreasureCountDown = false;
    bool bFreeTreasureCountDown = false;

    /// <summary>
    /// These latch an ad offer once it is shown, so the per-frame ad checks stop re-evaluating
    /// until the chest is claimed.
    /// </summary>
    bool isSetNormalTreasureAdvertise;
    bool isSetFreeTreasureAdvertise;

    /// <summary>
    /// Writes the fixed prices once; nothing else changes these labels.
    /// </summary>
    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
        jewelTreasureCostText.text = jewelTreasureCost.ToString();
        normalTreasureBuyOpenText.text = buyTreasureCost.ToString();
        normalTreasureBuyGetText.text = nowOpenCost.ToString();
    }

    /// <summary>
    /// Example for the normal chest: a stamp 4 hours old gives timeGap 14400 ≥ 10800, so the chest
    /// becomes Get. A stamp 1 hour old leaves the saved state alone, and the handler later computes
    /// 7200 s left.
    /// </summary>
    void InitData()
    {
        var normalTreasureCount = PlayerData.Instance.GetNormalTreasureCount();
        if (normalTreasureCount > 0)
        {
            var preNormalTreasureOpenTime = PlayerData.Instance.GetPreOpneNormalTreasureTime();
            // An owned chest with no unlock stamp has not been started, so it waits in Open.
            if (string.IsNullOrEmpty(preNormalTreasureOpenTime))
            {
                PlayerData.Instance.SetNormalTreasureState(NormalTreasureState.Open);
            }
            else
            {
                var timeGap = (int)(System.DateTime.Now - System.DateTime.Parse(preNormalTreasureOpenTime)).TotalSeconds;
                // A negative gap means the clock now reads earlier than the stamp. The cleared
                // stamp makes the handler stamp the current time, so the unlock restarts from the
                // full duration.
                if (timeGap < 0)
                {
                    PlayerData.Instance.SetPreOpneNormalTreasureTime(string.Empty);
                    PlayerData.Instance.SetNormalTreasureState(NormalTreasureState.RemianingTimeBuy);
                }
                else if (timeGap >= normalTreasureRemainingTime)
                {
                    PlayerData.Instance.SetNormalTreasureState(NormalTreasureState.Get);
                }
            }
        }
        else
        {
            // No chests are owned, so only buying is offered.
            PlayerData.Instance.SetNormalTreasureState(NormalTreasureState.Buy);
        }
        var preFreeTreasureOpenTime = PlayerData.Instance.GetPreOpneFreeTreasureTime();
        // With no stamp, RemianingTime makes the handler stamp now and start a full cooldown.
        if (string.IsNullOrEmpty(preFreeTreasureOpenTime))
        {
            PlayerData.Instance.SetFreeTreasureState(FreeTreasureState.RemianingTime);
        }
        else
        {
            var timeGap = (int)(System.DateTime.Now - System.DateTime.Parse(preFreeTreasureOpenTime)).TotalSeconds;
            // The clock moved back, so the cooldown restarts in full.
            if (timeGap < 0)
            {
                PlayerData.Instance.SetPreOpneFreeTreasureTime(string.Empty);
                PlayerData.Instance.SetFreeTreasureState(FreeTreasureState.RemianingTime);
            }
            else if (timeGap >= freeTreasureRemainingTime)
            {
                PlayerData.Instance.SetFreeTreasureState(FreeTreasureState.Get);
            }
        }
        // InitData runs before ShowPanel subscribes the handlers, so these direct calls apply the
        // updated states to the widgets.
        UpdateNormalTreasureState(PlayerData.Instance.GetNormalTreasureState());
        UpdateFreeTreasureState(PlayerData.Instance.GetFreeTreasureState());
        NormalTreasureCountChange(PlayerData.Instance.GetNormalTreasureCount());
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        InitData();

        ProppertyDisplayPanel.Instance.ShowPanel();
        // HidePanel removes these subscriptions. Because C# events keep every added delegate,
        // leaving them in place would run each handler once per earlier show.
        PlayerData.Instance.NormalTreasureStateChangeEvent += UpdateNormalTreasureState;
        PlayerData.Instance.NormalTreasureCountChangeEvent += NormalTreasureCountChange;
        PlayerData.Instance.FreeTreasureStateChangeEvent += UpdateFreeTreasureState;
        // While either guide step is unfinished, the free and jewel chests and the normal chest
        // button stay hidden; they return only once both steps are recorded as done.
        if (!PlayerData.Instance.GetUIGuideOpenTreasureState())
        {
            UIGuide.Instance.Show(GuideStep.OpenTreasure);
            FreeTreasureObj.SetActive(false);
            JewelTreasureObj.SetActive(false);
            goNormalTreasureBtn.SetActive(false);
        }
        else if (!PlayerData.Instance.GetUIGuideNowOpenTreasureState())
        {
            UIGuide.Instance.Show(GuideStep.NowOpenTreasure);
            FreeTreasureObj.SetActive(false);
            JewelTreasureObj.SetActive(false);
            goNormalTreasureBtn.SetActive(false);
        }
        else
        {
            FreeTreasureObj.SetActive(true);
            JewelTreasureObj.SetActive(true);
            jewelPs.gameObject.SetActive(true);
        }
        // Applied after the guide toggles; it may hide normalBuyObj in favour of the ad button.
        SetBuyTreasureAdvertise(PlayerData.Instance.GetNormalTreasureState());

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Ui_Chest, new string[] { "Level", PlayerData.Instance.GetScoreMultiple().ToString() });
        ADInterface.Instance.SendPointType(ADPointType.TreasureStart, null);
    }

    /// <summary>
    /// Runs the treasure gift check whenever the panel regains focus.
    /// </summary>
    public override void CurrentFocusPanel()
    {
        base.CurrentFocusPanel();
        AutoGiftCheck.Instance.TreasureGift();
    }

    /// <summary>
    /// Mirrors ShowPanel: it removes the three handlers and turns off all chest effects.
    /// </summary>
    public override void HidePanel()
    {
        base.HidePanel();
        ProppertyDisplayPanel.Instance.HidePanel();
        PlayerData.Instance.NormalTreasureStateChangeEvent -= UpdateNormalTreasureState;
        PlayerData.Instance.FreeTreasureStateChangeEvent -= UpdateFreeTreasureState;
        PlayerData.Instance.NormalTreasureCountChangeEvent -= NormalTreasureCountChange;
        normalPs.gameObject.SetActive(false);
        freePs.gameObject.SetActive(false);
        jewelPs.gameObject.SetActive(false);
        ADInterface.Instance.SendPointType(ADPointType.TreasureEnd, null);
    }

    /// <summary>
    /// Goes back to the main interface only when hiding this panel leaves the panel stack empty.
    /// </summary>
    public void CloseBtn()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.TreasurePanel);
        if (UIManager.Instance.panelStack.Count == 0)
        {
            UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
        }
    }

    public override void Back()
    {
        base.Back();
        CloseBtn();
    }

    /// <summary>
    /// Requires at least 149 keys; with fewer, it offers a key purchase and changes nothing. The
    /// keys are deducted after the winning panel opens, and the data is then saved.
    /// </summary>
    public void JewelTreasureCostBtn()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        var keyNum = PlayerData.Instance.GetPropNum(PropType.Key);
        if (keyNum < jewelTreasureCost)
        {
            PropNotEnoughGift.Instance.ShowGift(PayType.ThreeHundredTwentyFiveKey, null);
            return;
        }
        UIManager.Instance.ShowPanel(PanelType.TreasureWinningPanel);
        TreasureWinningPanel.Instance.OpenJewelTreasure();
        PlayerData.Instance.ReducePropNum(PropType.Key, jewelTreasureCost);
        PlayerData.Instance.SaveData();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.ChestPower_Open, new string[] { "Level", PlayerData.Instance.GetScoreMultiple().ToString() });
    }

    /// <summary>
    /// Opens the jewel chest with no sound, key check or deduction.
    /// </summary>
    public void JewelTreasureBtn()
    {
        UIManager.Instance.ShowPanel(PanelType.TreasureWinningPanel);
        TreasureWinningPanel.Instance.OpenJewelTreasure();
    }

    public void FreeTreasureBtn()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // Clearing the stamp before setting RemianingTime makes the handler stamp the current
        // time, which starts a new 6-hour cooldown. The ad offer is made again near its end.
        isSetFreeTreasureAdvertise = false;
        // Restores the open button, which SetFreeTreasureAdvertise hides while its ad is offered.
        freeTreasureOpenBtn.SetActive(true);
        PlayerData.Instance.SetPreOpneFreeTreasureTime(string.Empty);
        PlayerData.Instance.SetFreeTreasureState(FreeTreasureState.RemianingTime);
        UIManager.Instance.ShowPanel(PanelType.TreasureWinningPanel);
        TreasureWinningPanel.Instance.OpenFreeTreasure();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.ChestFree_Get, new string[] { "Level", PlayerData.Instance.GetScoreMultiple().ToString() });
    }

    /// <summary>
    /// One button whose effect depends on the saved state: Buy pays Energy, Open starts the unlock,
    /// RemianingTimeBuy pays keys to open early, and Get opens for free. Both opening paths use up
    /// one chest and then choose Open or Buy from the count left.
    /// </summary>
    public void NormalTreasureBtn()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        var normalTreasureState = PlayerData.Instance.GetNormalTreasureState();
        if (normalTreasureState == NormalTreasureState.Buy)
        {
            var energyNum = PlayerData.Instance.GetPropNum(PropType.Energy);
            if (energyNum < buyTreasureCost)
            {
                PropNotEnoughGift.Instance.ShowGift(PayType.LimitedTimeGift, null);
                return;
            }
            // Adds a chest; the subscribed NormalTreasureCountChange then moves Buy to Open once
            // the count is positive.
            SuccessBuyNormalTreasure();
        }
        else if (normalTreasureState == NormalTreasureState.Open)
        {
            // Entering RemianingTimeBuy makes the state handler stamp now and start the countdown.
            PlayerData.Instance.SetNormalTreasureState(NormalTreasureState.RemianingTimeBuy);
        }
        else if (normalTreasureState == NormalTreasureState.RemianingTimeBuy || normalTreasureState == NormalTreasureState.Get)
        {
            if (normalTreasureState == NormalTreasureState.RemianingTimeBuy)
            {
                if (PlayerData.Instance.GetPropNum(PropType.Key) < nowOpenCost)
                {
                    PropNotEnoughGift.Instance.ShowGift(PayType.ThreeHundredTwentyFiveKey, null);
                    return;
                }
                PlayerData.Instance.ReducePropNum(PropType.Key, nowOpenCost);
                UIManager.Instance.ShowPanel(PanelType.TreasureWinningPanel);
                // false marks an early open paid with keys; the true below marks a finished
                // countdown.
                TreasureWinningPanel.Instance.OpenNormalTreasure(false);
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_OpenNow, new string[] { "Level", PlayerData.Instance.GetScoreMultiple().ToString() });
            }
            else
            {
                UIManager.Instance.ShowPanel(PanelType.TreasureWinningPanel);
                TreasureWinningPanel.Instance.OpenNormalTreasure(true);
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_Open, new string[] { "Level", PlayerData.Instance.GetScoreMultiple().ToString() });
            }
            // Stops the countdown, withdraws its ad offer and clears the stamp so the next chest's
            // unlock starts fresh when it is opened.
            bNormalTreasureCountDown = false;
            isSetNormalTreasureAdvertise = false;
            normalAdvertise.SetActive(false);
            PlayerData.Instance.SetPreOpneNormalTreasureTime(string.Empty);
            PlayerData.Instance.AddNormalTreasureCount(-1);
            // Example: with 3 chests, opening one leaves 2, so the next chest goes to Open and
            // waits to be started; opening the last leaves 0 and returns to Buy.
            if (PlayerData.Instance.GetNormalTreasureCount() > 0)
            {
                PlayerData.Instance.SetNormalTreasureState(NormalTreasureState.Open);
            }
            else
            {
                PlayerData.Instance.SetNormalTreasureState(NormalTreasureState.Buy);
            }
            PlayerData.Instance.SaveData();
        }
    }

    /// <summary>
    /// Called only after NormalTreasureBtn has checked Energy, so it deducts without checking
    /// again.
    /// </summary>
    void SuccessBuyNormalTreasure()
    {
        PlayerData.Instance.ReducePropNum(PropType.Energy, buyTreasureCost);
        PlayerData.Instance.AddNormalTreasureCount(1);
        PlayerData.Instance.SaveData();
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Chest_Buy, new string[] { "Level", PlayerData.Instance.GetScoreMultiple().ToString() });
    }

    /// <summary>
    /// Example: num 6 is clamped to 4 and all four icons light, while num 2 lights slots 0 and 1. A
    /// positive count while in Buy moves the chest to Open; a count of 0 leaves the state unchanged
    /// here.
    /// </summary>
    void NormalTreasureCountChange(int num)
    {
        num = Mathf.Clamp(num, 0, maxNormalTreasureCount);
        for (var i = 0; i < maxNormalTreasureCount; i++)
        {
            if (i < num)
            {
                normalTreasureIconList[i].SetActive(true);
            }
            else
            {
                normalTreasureIconList[i].SetActive(false);
            }
        }
        if (num > 0 && PlayerData.Instance.GetNormalTreasureState() == NormalTreasureState.Buy)
        {
            PlayerData.Instance.SetNormalTreasureState(NormalTreasureState.Open);
        }
    }

    /// <summary>
    /// Each helper returns true for one state only, so Buy, Open and Get each show their own widget
    /// and RemianingTimeBuy shows the timer with the early-open button; any other value hides all
    /// five.
    /// </summary>
    void UpdateNormalTreasureState(NormalTreasureState state)
    {
        normalTreasureRemainingTiamObj.SetActive(SetNormalTreasureRemainingTiamObjActive(state));
        normalOpenObj.SetActive(SetNormalOpenObjActive(state));
        normalBuyObj.SetActive(SetNormalBuyObjActive(state));
        normalBuyOpenObj.SetActive(SetNormalBuyOpenObjActive(state));
        normalGetObj.SetActive(SetNormalGetObjActive(state));
        if (state == NormalTreasureState.RemianingTimeBuy)
        {
            // Time left comes from the saved stamp, so it survives closing the panel: a stamp 1
            // hour old gives 10800 − 3600 = 7200 s. An empty stamp starts a full 10800 s and saves
            // the current time.
            var time = PlayerData.Instance.GetPreOpneNormalTreasureTime();
            if (string.IsNullOrEmpty(time))
            {
                totalNormalTreasureTime = normalTreasureRemainingTime;
                PlayerData.Instance.SetPreOpneNormalTreasureTime(System.DateTime.Now.ToString());
            }
            else
            {
                totalNormalTreasureTime = normalTreasureRemainingTime - (float)(System.DateTime.Now - System.DateTime.Parse(time)).TotalSeconds;
            }
            // Set even when the result is already ≤ 0; the next Update then moves the chest to
            // Get.
            bNormalTreasureCountDown = true;
        }
        if (state == NormalTreasureState.Get)
        {
            normalPs.gameObject.SetActive(true);
            normalPs.Play();
        }
        else
        {
            normalPs.Stop();
        }
        // Runs last so the buy ad can override normalBuyObj, which was just turned back on above;
        // it reads the state from PlayerData rather than using the argument.
        SetBuyTreasureAdvertise(PlayerData.Instance.GetNormalTreasureState());
    }

    /// <summary>
    /// Each of these five maps a state to one widget's visibility, and the default arm hides the
    /// widget for any unlisted value.
    /// </summary>
    bool SetNormalTreasureRemainingTiamObjActive(NormalTreasureState state)
    {
        switch (state)
        {
            case NormalTreasureState.Buy:
            case NormalTreasureState.Open:
            case NormalTreasureState.Get:
                return false;
            case NormalTreasureState.RemianingTimeBuy:
                return true;
            default:
                return false;
        }
    }
    bool SetNormalOpenObjActive(NormalTreasureState state)
    {
        switch (state)
        {
            case NormalTreasureState.Open:
                return true;
            case NormalTreasureState.Buy:
            case NormalTreasureState.RemianingTimeBuy:
            case NormalTreasureState.Get:
                return false;
            default:
                return false;
        }
    }
    bool SetNormalBuyObjActive(NormalTreasureState state)
    {
        switch (state)
        {
            case NormalTreasureState.Buy:
                return true;
            case NormalTreasureState.Open:
            case NormalTreasureState.RemianingTimeBuy:
            case NormalTreasureState.Get:
                return false;
            default:
                return false;
        }
    }
    bool SetNormalBuyOpenObjActive(NormalTreasureState state)
    {
        switch (state)
        {
            case NormalTreasureState.Buy:
            case NormalTreasureState.Open:
            case NormalTreasureState.Get:
                return false;
            case NormalTreasureState.RemianingTimeBuy:
                return true;
            default:
                return false;
        }
    }

    bool SetNormalGetObjActive(NormalTreasureState state)
    {
        switch (state)
        {
            case NormalTreasureState.Buy:
            case NormalTreasureState.Open:
            case NormalTreasureState.RemianingTimeBuy:
                return false;
            case NormalTreasureState.Get:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// RemianingTime shows the timer and hides the claim button, computing time left as for the
    /// normal chest: a stamp 2 hours old gives 21600 − 7200 = 14400 s. Get plays the effect and
    /// shows the claim button. Other values change nothing.
    /// </summary>
    void UpdateFreeTreasureState(FreeTreasureState state)
    {
        switch (state)
        {
            case FreeTreasureState.RemianingTime:
                freePs.Stop();
                goFreeTreasureBtn.SetActive(false);
                freeTreasureRemainingTimeObj.SetActive(true);
                var time = PlayerData.Instance.GetPreOpneFreeTreasureTime();
                if (string.IsNullOrEmpty(time))
                {
                    totalFreeTreasureTime = freeTreasureRemainingTime;
                    PlayerData.Instance.SetPreOpneFreeTreasureTime(System.DateTime.Now.ToString());
                }
                else
                {
                    totalFreeTreasureTime = freeTreasureRemainingTime - (float)(System.DateTime.Now - System.DateTime.Parse(time)).TotalSeconds;
                }
                bFreeTreasureCountDown = true;
                break;
            case FreeTreasureState.Get:
                freePs.gameObject.SetActive(true);
                freePs.Play();
                goFreeTreasureBtn.SetActive(true);
                freeTreasureRemainingTimeObj.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Ticks only while this component receives Update; real time that passes otherwise is
    /// recovered from the saved stamps on the next show.
    /// </summary>
    void Update()
    {
        if (bNormalTreasureCountDown)
        {
            UpdateNormalTreasureCountDown(Time.deltaTime);
        }
        if (bFreeTreasureCountDown)
        {
            UpdateFreeTreasureCountDown(Time.deltaTime);
        }
    }

    /// <summary>
    /// Each frame subtracts deltaTime and refreshes the label and the ad offer. The first frame
    /// that finds the time at or below zero stops ticking and sets Get, which the state handler
    /// turns into the claim view.
    /// </summary>
    void UpdateNormalTreasureCountDown(float time)
    {
        if (totalNormalTreasureTime > 0)
        {
            totalNormalTreasureTime -= time;
            UpdateCountDown(normalTreasureRemainingTimeText, totalNormalTreasureTime);
            SetNormalTreasureAdvertise();
        }
        else
        {
            bNormalTreasureCountDown = false;
            PlayerData.Instance.SetNormalTreasureState(NormalTreasureState.Get);
        }
    }

    /// <summary>
    /// Works like the normal countdown but ends in FreeTreasureState.Get.
    /// </summary>
    void UpdateFreeTreasureCountDown(float time)
    {
        if (totalFreeTreasureTime > 0)
        {
            totalFreeTreasureTime -= time;
            UpdateCountDown(freeTreasureRemainingTimeText, totalFreeTreasureTime);
            SetFreeTreasureAdvertise();
        }
        else
        {
            bFreeTreasureCountDown = false;
            PlayerData.Instance.SetFreeTreasureState(FreeTreasureState.Get);
        }
    }

    /// <summary>
    /// Truncates fractions and formats as hh:mm:ss. Example: 7265.8 becomes 7265, which gives 2 h,
    /// then 65 s within the hour gives 1 min and 5 s, shown as "02:01:05".
    /// </summary>
    void UpdateCountDown(Text text, float time)
    {
        var timeInt = (int)time;
        var hour = timeInt / 3600;
        var minute = timeInt % 3600 / 60;
        var second = timeInt % 3600 % 60;
        var hourStr = hour.ToString().PadLeft(2, '0');
        var minuteStr = minute.ToString().PadLeft(2, '0');
        var secondStr = second.ToString().PadLeft(2, '0');
        text.text = hourStr + ":" + minuteStr + ":" + secondStr;
    }

    #region 广告

    /// <summary>
    /// Outside Buy, the ad is hidden. In Buy the remote switch decides, and when it is on, the ad
    /// button replaces the Energy buy button.
    /// </summary>
    void SetBuyTreasureAdvertise(NormalTreasureState state)
    {
        if (state != NormalTreasureState.Buy)
        {
            buyAdvertise.SetActive(false);
            return;
        }
        var aboolType = AdvertisementControl.Instance.GetSwitch(AdvertisementData.SwitchType.treasureBuy);
        buyAdvertise.SetActive(aboolType);
        if (aboolType)
        {
            normalBuyObj.SetActive(false);
        }
    }

    /// <summary>
    /// The result comes back through BuyTreasureAdvertiseFinish; the click is logged whether or not
    /// the ad completes.
    /// </summary>
    public void BuyTreasureAdvertiseOnClick()
    {
        AdvertisementControl.Instance.ShowAdvertisement(AdvertisementData.SwitchType.treasureBuy, BuyTreasureAdvertiseFinish);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Chest_Buy, new string[] { "state", "Click", "Level", PlayerData.Instance.GetScoreMultiple().ToString() });
    }

    /// <summary>
    /// A finished ad grants one chest without spending Energy; an unsuccessful one changes nothing.
    /// </summary>
    void BuyTreasureAdvertiseFinish(bool isSuccess)
    {
        if (!isSuccess) return;
        buyAdvertise.SetActive(false);
        PlayerData.Instance.AddNormalTreasureCount(1);
    }

    /// <summary>
    /// This is called every frame while the unlock runs. The ad offer appears only when 1.5 hours
    /// (5400 s) or less remain. Once it is shown, the flag latches it until the chest opens.
    /// </summary>
    void SetNormalTreasureAdvertise()
    {
        // This hide does not return, so the latch check below still applies.
        if (PlayerData.Instance.GetNormalTreasureState() != NormalTreasureState.RemianingTimeBuy)
        {
            normalAdvertise.SetActive(false);
        }
        // Once latched, nothing below reruns; the flag is cleared only when the chest is opened or
        // the ad finishes.
        if (isSetNormalTreasureAdvertise) return;
        if (totalNormalTreasureTime > 1.5f * 60 * 60)
        {
            normalAdvertise.SetActive(false);
            return;
        }
        // With the switch off, nothing is latched, so the switch is read again next frame.
        var aboolType = AdvertisementControl.Instance.GetSwitch(AdvertisementData.SwitchType.treasureNormal);
        normalAdvertise.SetActive(aboolType);
        if (aboolType)
        {
            isSetNormalTreasureAdvertise = true;
            // The ad takes the place of the key-paid open button.
            normalBuyOpenObj.SetActive(false);
        }
    }

    /// <summary>
    /// The result is handled by NormalTreasureAdvertiseFinish.
    /// </summary>
    public void NormalTreasureAdvertiseOnClick()
    {
        AdvertisementControl.Instance.ShowAdvertisement(AdvertisementData.SwitchType.treasureNormal, NormalTreasureAdvertiseFinish);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Chest_Open, new string[] { "state", "Click", "Level", PlayerData.Instance.GetScoreMultiple().ToString() });
    }

    /// <summary>
    /// Setting Get before calling NormalTreasureBtn makes it take the free-open branch instead of
    /// charging keys; that call then uses up the chest and picks the next state.
    /// </summary>
    void NormalTreasureAdvertiseFinish(bool isSuccess)
    {
        if (!isSuccess) return;
        normalAdvertise.SetActive(false);
        PlayerData.Instance.SetNormalTreasureState(NormalTreasureState.Get);
        isSetNormalTreasureAdvertise = false;
        NormalTreasureBtn();
    }

    /// <summary>
    /// Works like the normal offer, but appears once 3*60*60 = 10800 s or less of the 6-hour
    /// cooldown remain, and it also moves the timer.
    /// </summary>
    void SetFreeTreasureAdvertise()
    {
        if (PlayerData.Instance.GetFreeTreasureState() != FreeTreasureState.RemianingTime)
        {
            freeAdvertise.SetActive(false);
        }
        if (isSetFreeTreasureAdvertise) return;
        if (totalFreeTreasureTime > 3 * 60 * 60)
        {
            freeAdvertise.SetActive(false);
            return;
        }
        var aboolType = AdvertisementControl.Instance.GetSwitch(AdvertisementData.SwitchType.treasureFree);
        // With the ad on, the timer moves up to make room and the open button is hidden. With it
        // off, the timer and button share the lower position and the check repeats next frame.
        if (aboolType)
        {
            isSetFreeTreasureAdvertise = true;
            freeAdvertise.SetActive(true);
            freeTreasureRemainingTimeObj.transform.localPosition = new Vector3(8, -45);
            freeTreasureOpenBtn.SetActive(false);
        }
        else
        {
            freeAdvertise.SetActive(false);
            freeTreasureRemainingTimeObj.transform.localPosition = new Vector3(8, -109);
            freeTreasureOpenBtn.transform.localPosition = new Vector3(8, -109);
        }
    }

    public void FreeTreasureAdvertiseOnClick()
    {
        AdvertisementControl.Instance.ShowAdvertisement(AdvertisementData.SwitchType.treasureFree, FreeTreasureAdvertiseFinish);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_ChestFree_Get, new string[] { "state", "Click", "Level", PlayerData.Instance.GetScoreMultiple().ToString() });
    }

    /// <summary>
    /// On success, this marks the chest Get, moves the timer back down and claims through
    /// FreeTreasureBtn, which restarts the cooldown and shows the open button again.
    /// </summary>
    void FreeTreasureAdvertiseFinish(bool isSuccess)
    {
        if (!isSuccess)
        {
            return;
        }
        freeAdvertise.SetActive(false);
        PlayerData.Instance.SetFreeTreasureState(FreeTreasureState.Get);
        isSetFreeTreasureAdvertise = false;
        freeTreasureRemainingTimeObj.transform.localPosition = new Vector3(8, -109);
        FreeTreasureBtn();
    }
    #endregion

}
