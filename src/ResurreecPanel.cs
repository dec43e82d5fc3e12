/*
 * Shows a timed revive offer after the player fails. A coroutine drains a progress bar over three
 * seconds. If nothing stops it, it hides this panel and the game UI, shows the ending score panel
 * and ends the game. The player can instead spend keys, whose cost doubles with each revive, or
 * watch an ad; both paths stop the countdown, drop the key-change subscription and call
 * PlayerController.Reborn a tenth of a second later. Opening the key shortfall offer or an ad sets
 * isPauseCountDown, which freezes the timer until CurrentFocusPanel or a failed ad clears it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class ResurreecPanel : PanelBase {
    //窗口其他组件

    public static ResurreecPanel Instance;
    /// <summary>
    /// Driven by CountDown from 1 down toward 0 as the revive window runs out.
    /// </summary>
    public ProgressBar progressBar;
    public Text costKeyCountText;
    public Text currentKeyCountText;
    /// <summary>
    /// Keys needed for this revive, computed in ShowPanel from GameData.rebornTimes; until
    /// ShowPanel runs it is still 0.
    /// </summary>
    int costKeyCount;
    /// <summary>
    /// Shown key balance; ChangekeyCount tweens it toward each new total, and OnClickButton
    /// compares it against costKeyCount.
    /// </summary>
    int currentKeyCount;

    public GameObject resurBtnGO;

    /// <summary>
    /// True while an ad or the key shortfall offer is open; CountDown waits without adding time
    /// while it is set.
    /// </summary>
    public bool isPauseCountDown = false;

    public GameObject advertiseBtn;

    /// <summary>
    /// Length of the revive window in seconds; the bar and the 0.2 s cutoff are measured against
    /// it.
    /// </summary>
    float countDownTime = 3f;
    /// <summary>
    /// Cleared in the last 0.2 seconds of the countdown so a late tap on the key button is ignored.
    /// </summary>
    bool isCanReborn = true;

    /// <summary>
    /// 初始化
    /// </summary>
    public override void InitPanel()
    {
        // The static Instance is reassigned on each init, so it refers to the most recently
        // initialised panel.
        Instance = this;
        base.InitPanel();
        countDownTime = 3;
        progressBar.Init();
        progressBar.SetProgress(0);

        // Both buttons react on pointer down rather than on release.
        EventTriggerListener.Get(resurBtnGO).onDown = OnClickButton;
        EventTriggerListener.Get(advertiseBtn).onDown = AdvertiseBtnOnClick;
    }

    /// <summary>
    /// 显示效果
    /// </summary>
    public override void ShowPanel()
    {
        base.ShowPanel();
        progressBar.SetProgress(0);
        // The string form of StopCoroutine matches the string StartCoroutine, so reopening the
        // panel restarts a single countdown instead of running two.
        StopCoroutine("CountDown");
        StartCoroutine("CountDown");
        // Blocks the back action while the choice is pending; GameEnd and both revive paths set it
        // true again.
        UIManager.Instance.isCanBack = false;
        currentKeyCount = (SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key));
        currentKeyCountText.text = currentKeyCount.ToString();

        // Cost is 2^(rebornTimes+1): 2 keys for the first revive, then 4, 8 and so on up to 128 at
        // rebornTimes 6, staying 128 from then on.
        if (SingletonBase<GameData>.Instance.rebornTimes < 7)
            costKeyCount = (int)Mathf.Pow(2, (SingletonBase<GameData>.Instance.rebornTimes + 1));
        else
            costKeyCount = 128;

        costKeyCountText.text = costKeyCount.ToString();

        // Removing before adding keeps exactly one subscription when the panel is shown
        // repeatedly.
        SingletonBase<PlayerData>.Instance.KeyChangeEvent -= ChangekeyCount;
        SingletonBase<PlayerData>.Instance.KeyChangeEvent += ChangekeyCount;

        AudioManager.Instance.PlaySound(SoundName.GameOver);
        SetAdvertiseBtn();
        ADInterface.Instance.SendPointType(ADPointType.ResurrectStart);
    }

    /// <summary>
    /// Current Focus Panel
    /// </summary>
    public override void CurrentFocusPanel()
    {
        base.CurrentFocusPanel();
        isPauseCountDown = false;
    }

    /// <summary>
    /// Tweens the shown count from its current value to num over half a second, rewriting the text
    /// on each tween update.
    /// </summary>
    void ChangekeyCount(int num)
    {
        DOTween.To(() => { return currentKeyCount; }, x => currentKeyCount = x, num, 0.5f).OnUpdate(UpdateKeyCount);
    }

    void UpdateKeyCount()
    {
        currentKeyCountText.text = currentKeyCount.ToString();
    }

    /// <summary>
    /// 协同程序，计时关闭窗口
    /// </summary>
    /// <returns></returns>
    IEnumerator CountDown()
    {
        float tempTime = 0;
        isCanReborn = true;
        // Each frame adds deltaTime and sets the bar to the remaining fraction; with 3 s and 1.5 s
        // elapsed the bar reads 0.5.
        while (tempTime < countDownTime)
        {
            // While paused, frames are yielded without counting any time.
            while (isPauseCountDown)
                yield return null;
            tempTime += Time.deltaTime;
            progressBar.SetProgress((countDownTime - tempTime) / countDownTime);
            if(countDownTime - tempTime < 0.2f)
                isCanReborn = false;
            yield return null;
        }
        // Reached only when the window expires; the revive paths stop this coroutine before it
        // gets here.
        GameEnd();
    }

    void GameEnd()
    {
        UIManager.Instance.HidePanel(PanelType.ResurreecPanel);
        UIManager.Instance.HidePanel(PanelType.GameUIPanel);
        UIManager.Instance.ShowPanel(PanelType.GameEndingScorePanel);
        UIManager.Instance.isCanBack = true;
        GameController.Instance.GameEnd();
        // Unsubscribing here stops key changes from touching this panel after the game ends.
        SingletonBase<PlayerData>.Instance.KeyChangeEvent -= ChangekeyCount;
        ADInterface.Instance.SendPointType(ADPointType.ResurrectEnd);
    }
    /// <summary>
    /// 点击按钮触发方法
    /// </summary>
    public void OnClickButton(GameObject go)
    {
        // Taps in the final 0.2 s of the window do nothing.
        if (!isCanReborn)
            return;
        if (currentKeyCount >= costKeyCount)
        {
            // Keys are spent and the timer stopped before the panel hides, so GameEnd can no
            // longer run for this revive.
            SingletonBase<PlayerData>.Instance.ReducePropNum(PropType.Key, costKeyCount);
            StopCoroutine("CountDown");
            UIManager.Instance.HidePanel(PanelType.ResurreecPanel);
            SingletonBase<PlayerData>.Instance.KeyChangeEvent -= ChangekeyCount;
            AudioManager.Instance.PlaySound(SoundName.ButtonClick);
            // Counting this revive raises the key cost the next time the panel opens.
            SingletonBase<GameData>.Instance.rebornTimes++;
            UIManager.Instance.isCanBack = true;
            // Reborn runs 0.1 s later via Invoke, after the panel has been hidden.
            Invoke("DelayReborn",0.1f);
            AudioManager.Instance.UnPauseMusic();
        }
        else
        {
            // Not enough keys: freezes the countdown and opens the key pack offer;
            // CurrentFocusPanel resumes it when this panel regains focus.
            isPauseCountDown = true;
            SingletonBase<PropNotEnoughGift>.Instance.ShowGift(PayType.ThreeHundredTwentyFiveKey);
        }
    }

    void DelayReborn()
    {
        PlayerController.Instance.Reborn();

    }

    /// <summary>
    /// 背景点击
    /// </summary>
    public void BackGroundOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        StopCoroutine("CountDown");
        GameEnd();
    }

    /// <summary>
    /// 设置广告按钮的状态
    /// </summary>
    void SetAdvertiseBtn()
    {
        // The reborn ad switch picks the layout. With the ad button shown, the key button moves up
        // to y -69.7 at half scale, with the ad button below it. Otherwise the key button sits
        // alone at y -117 at 0.6 scale.
        bool switchState = AdvertisementControl.Instance.GetSwitch(AdvertisementData.SwitchType.reborn);

        advertiseBtn.SetActive(switchState);
        if (switchState)
        {
            resurBtnGO.transform.localPosition = new Vector3(0,-69.7f,0);
            resurBtnGO.transform.localScale = new Vector3(0.5f,0.5f,1);

            advertiseBtn.transform.localPosition = new Vector3(0, -168.2f, 0);
            advertiseBtn.transform.localScale = new Vector3(0.8f,0.8f,1);
        }
        else
        {
            resurBtnGO.transform.localPosition = new Vector3(0,-117f,0);
            resurBtnGO.transform.localScale = new Vector3(0.6f,0.6f,1);
        }
    }

    /// <summary>
    /// 点击广告按钮
    /// </summary>
    /// <param name="go"></param>
    public void AdvertiseBtnOnClick(GameObject go)
    {
        AdvertisementControl.Instance.ShowAdvertisement(AdvertisementData.SwitchType.reborn, AdvertiseFinish);

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Reborn, new string[] { "state", "Click", "rebornTimes", SingletonBase<GameData>.Instance.rebornTimes.ToString() });
        // Pauses the timer while the ad plays; AdvertiseFinish either resumes it or closes the
        // panel.
        isPauseCountDown = true;
    }

    /// <summary>
    /// 广告结束回调
    /// </summary>
    public void AdvertiseFinish(bool isSuccess)
    {
        // An unsuccessful ad only resumes the countdown from where it paused.
        if (!isSuccess)
        {
            isPauseCountDown = false;
            return;
        }
        // On success it follows the key revive path without spending keys, still incrementing
        // rebornTimes.
        SetAdvertiseBtn();

        StopCoroutine("CountDown");
        UIManager.Instance.HidePanel(PanelType.ResurreecPanel);
        SingletonBase<PlayerData>.Instance.KeyChangeEvent -= ChangekeyCount;
        UIManager.Instance.isCanBack = true;
        SingletonBase<GameData>.Instance.rebornTimes++;
        Invoke("DelayReborn", 0.1f);
        AudioManager.Instance.UnPauseMusic();
    }
}
