/*
 * Runs the main screen's UI: score and multiplier display, scene-switch arrows, gift and ad
 * buttons, the building-unlock popup, and a queue of panels that pop up on their own. InitPanel
 * wires the buttons and reads saved player data. ShowPanel decides which buttons to show from the
 * tutorial-guide flags. Each time the panel regains focus, CurrentFocusPanel refills an empty
 * popup stack and shows its top entry. Most actions are handed to shared singletons (PlayerData,
 * UIManager, BuildingDetailPanel, AdvertisementControl), so this class mainly coordinates them.
 * Call order matters: ShowUnlockBuildPanel must load the cost before UnlockBuildOnClick checks it.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class MaininterfacePanel : PanelBase {

    /// <summary>
    /// Set in InitPanel before base.InitPanel runs, so other classes can reach the panel through it
    /// as soon as it is initialised.
    /// </summary>
    public static MaininterfacePanel Instance;

    public GameObject goSettingBtn;
    public GameObject goDailyTaskBtn;
    public GameObject goCharacterDetailBtn;
    public GameObject goLeftBtn;
    public GameObject goRightBtn;
    public GameObject goMonthCardGiftBtn;
    public GameObject goChangXiangGiftBtn;

    public GameObject UnlockBuildObj;
    public GameObject LimitTimeGiftObj;
    public GameObject taskTipObj;
    public RectTransform characterTipTran;
    public UIDotweenEffect headContainerEffct;
    public Text scoreText;
    public Text scoreMultipleText;
    public Text unlockBuildingCostText;
    public ParticleSystem scoreMultipleParticle;
    public Image unlockIcon;
    public GameObject AdvertiseBtn;
    public GameObject TransparentAdvertiseBtn;

    /// <summary>
    /// Lets other code block the character button for a while; OnClickButton returns early, with no
    /// click sound, while this is false.
    /// </summary>
    [HideInInspector]
    public bool isCanOnclickCharacter = true;

    //解锁一栋房子的金额   
    private int unlockBuildingCostCount = 10;
    //解锁一栋房子的金额类型
    private PropType unlockbuildingCostType;
    //解锁房子的名字
    public Text unlockBuildingName;
    //解锁房子的title
    public Text unlockBuildingTitle;
    /// <summary>
    /// Number of selectable buildings, read from BuildingData in InitData; SelectSceneIndex clamps
    /// against it, so it must be set first.
    /// </summary>
    private int buildingCount;
    /// <summary>
    /// One-based index of the shown building, kept within 1..buildingCount by the SelectSceneIndex
    /// setter.
    /// </summary>
    private int selectSceneIndex;
    public Text advertiseRewardText;
    public Image advertiseRewardImage;

    public int SelectSceneIndex
    {
        get
        {
            return selectSceneIndex;
        }
        set
        {
            // Stores the value, then clamps it and sets which arrows show. Example with
            // buildingCount 3: setting 0 stores 1 and hides left; setting 5 stores 3, shows left
            // and hides right; setting 2 shows both.
            selectSceneIndex = value;

            if (selectSceneIndex <= 1)
            {
                selectSceneIndex = 1;
                goLeftBtn.gameObject.SetActive(false);
                // With one building there is nothing to the right either.
                if (buildingCount <= 1) {
                    goRightBtn.gameObject.SetActive(false);
                }
                else if (!goRightBtn.activeInHierarchy) {
                    goRightBtn.gameObject.SetActive(true);
                    goRightBtn.GetComponent<UIDotweenEffect>().DotweenEffectPlay();
                }
            }
            else if (selectSceneIndex >= buildingCount)
            {
                selectSceneIndex = buildingCount;
                if (!goLeftBtn.activeInHierarchy) {
                    goLeftBtn.gameObject.SetActive(true);
                    goLeftBtn.GetComponent<UIDotweenEffect>().DotweenEffectPlay();
                }
                goRightBtn.gameObject.SetActive(false);
            }
            else
            {
                if (!goLeftBtn.activeInHierarchy) {
                    goLeftBtn.gameObject.SetActive(true);
                    goLeftBtn.GetComponent<UIDotweenEffect>().DotweenEffectPlay();
                }
                if (!goRightBtn.activeInHierarchy) {
                    goRightBtn.gameObject.SetActive(true);
                    goRightBtn.GetComponent<UIDotweenEffect>().DotweenEffectPlay();
                }
            }
        }
    }

    private bool characterTipState;
    /// <summary>
    /// Write-only switch for the character upgrade hint. Turning it on grows the hint from zero to
    /// 0.6 scale over 0.5 s after a 1.5 s delay. Turning it off stops any running tween and shrinks
    /// it to zero, but leaves the object active.
    /// </summary>
    public bool CharacterTipState
    {
        set
        {
            characterTipState = value;
            if (characterTipState)
            {
                characterTipTran.gameObject.SetActive(true);
                characterTipTran.localScale = Vector3.zero;
                characterTipTran.DOScale(Vector3.one * 0.6f, 0.5f).SetEase(Ease.OutCubic).SetDelay(1.5f);
            }
            else
            {
                if (DOTween.IsTweening(characterTipTran))
                {
                    // Stops a pending or running grow tween first, or it would keep scaling the
                    // hint back up after the scale is zeroed.
                    DOTween.Kill(characterTipTran);
                }
                characterTipTran.localScale = Vector3.zero;
            }

        }
    }

    /// <summary>
    /// Sets up the month-card button from saved purchase state, and resets the reward or card flags
    /// when the calendar has moved on since the last purchase or claim.
    /// </summary>
    private void SetMonthCardGiftBtn()
    {
        if (PlayerData.Instance.GetIsMonthCardGift())
        {
            isShowMonthCardGiftBtn = true;
            goMonthCardGiftBtn.SetActive(true);
        }
        else
        {
            goMonthCardGiftBtn.SetActive(false);
            // With no month card offer the button stays hidden and isShowMonthCardGiftBtn keeps
            // its current value, so ShowPanel will not turn the button on.
            return;
        }
        
        if (PlayerData.Instance.GetMonthCardGiftState())
        {
            // Compares the current month number with the stored purchase month. In a new month an
            // auto-renewing card only resets its reward flag; otherwise the card state is cleared
            // and the buy button comes back.
            if (DateTime.Now.Month != PlayerData.Instance.GetBuyMonthCardDate())
            {
                if (PlayerData.Instance.GetMonthCardGiftAutoRenewState())
                {
                    PlayerData.Instance.SetMonthCardGiftRewardsState(false);
                    goMonthCardGiftBtn.transform.Find("BeforeGetBtn").gameObject.SetActive(false);
                    goMonthCardGiftBtn.transform.Find("AfterGetBtn").gameObject.SetActive(true);
                }
                else
                {
                    PlayerData.Instance.SetMonthCardGiftState(false);
                    goMonthCardGiftBtn.transform.Find("BeforeGetBtn").gameObject.SetActive(true);
                    goMonthCardGiftBtn.transform.Find("AfterGetBtn").gameObject.SetActive(false);
                }
            }
            else
            {
                goMonthCardGiftBtn.transform.Find("BeforeGetBtn").gameObject.SetActive(false);
                goMonthCardGiftBtn.transform.Find("AfterGetBtn").gameObject.SetActive(true);
                // Same month: a new day of the month resets the reward flag, so CurrentFocusPanel
                // will queue the reward popup again.
                if (DateTime.Now.Day != PlayerData.Instance.GetMonthCardGiftRewardsDate())
                {
                    PlayerData.Instance.SetMonthCardGiftRewardsState(false);
                }
            }
        }
        else
        {
            goMonthCardGiftBtn.transform.Find("BeforeGetBtn").gameObject.SetActive(true);
            goMonthCardGiftBtn.transform.Find("AfterGetBtn").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only records whether the button may show. The button is turned on later, in ShowPanel, after
    /// the guide checks.
    /// </summary>
    private void SetChangXiangGiftBtn()
    {
        if (PlayerData.Instance.GetIsShowedChangXiangGift() && !PlayerData.Instance.GetChangXiangGiftState())
        {
            isShowChangXiangGiftBtn = true;
        }
        else
        {
            isShowChangXiangGiftBtn = false;
            goChangXiangGiftBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Queue of panels to pop up on their own. Each entry maps an int key to a panel. Fixed panels
    /// use negative keys (-200, -90, -10, -100), and gift entries come from AutoGiftCheck. As a
    /// stack, the last entry pushed is shown first.
    /// </summary>
    private Stack<Dictionary<int, PanelType>> autoPopPanelStack = new Stack<Dictionary<int, PanelType>>();

    private bool isShowMonthCardGiftBtn;
    private bool isShowChangXiangGiftBtn;

    /// <summary>
    /// Runs once when the panel is created: registers the singleton, hooks the three click
    /// handlers, loads data, then prepares the two gift buttons.
    /// </summary>
    public override void InitPanel() {
        Instance = this;
        base.InitPanel();
        EventTriggerListener.Get(goSettingBtn).onClick = OnClickButton;
        EventTriggerListener.Get(goCharacterDetailBtn).onClick = OnClickButton;
        EventTriggerListener.Get(goDailyTaskBtn).onClick = OnClickButton;
        InitData();
        SetMonthCardGiftBtn();
        SetChangXiangGiftBtn();
    }

    /// <summary>
    /// buildingCount must be read before SelectSceneIndex is set, because the setter clamps against
    /// it and chooses the arrows from it.
    /// </summary>
    private void InitData() {
        buildingCount = BuildingData.Instance.GetDataRow();
        SelectSceneIndex = PlayerData.Instance.GetSelectScene();
        scoreText.text = PlayerData.Instance.GetScoreHistoryRecord().ToString();
        scoreMultipleText.text = "X" + PlayerData.Instance.GetScoreMultiple().ToString();
        // From here on, score changes pushed by PlayerData update the label through ScoreChange.
        PlayerData.Instance.ScoreChangeEvent += ScoreChange;
    }

    private void ScoreChange(int score)
    {
        scoreText.text = score.ToString();
    }

    /// <summary>
    /// The coroutine is started by name so HidePanel can stop it by the same name.
    /// </summary>
    public void ScoreMultipleChangeAnim()
    {
        StartCoroutine("IEScoreMultipleChange");
    }

    private bool isScoreMultipleChanging;
    /// <summary>
    /// Timeline, about 2.6 s in all: wait 0.4 s, start particles and sound; after 1.1 s show the
    /// new multiplier and grow the text to 2x over 0.3 s; after 0.5 s stop particles and shrink
    /// back; after a final 0.3 s clear the flag. HidePanel uses the flag to tell it is
    /// mid-animation.
    /// </summary>
    private IEnumerator IEScoreMultipleChange()
    {
        isScoreMultipleChanging = true;
        yield return new WaitForSeconds(0.4f);
        scoreMultipleParticle.gameObject.SetActive(true);
        AudioManager.Instance.PlaySound(SoundName.ScoreMultiAdd);
        scoreMultipleParticle.Play();
        yield return new WaitForSeconds(1.1f);
        scoreMultipleText.text = "X" + PlayerData.Instance.GetScoreMultiple().ToString();
        scoreMultipleText.transform.DOScale(Vector3.one * 2, 0.3f);

        yield return new WaitForSeconds(0.5f);
        scoreMultipleParticle.gameObject.SetActive(false);
        scoreMultipleText.transform.DOScale(Vector3.one, 0.3f);

        yield return new WaitForSeconds(0.3f);

        isScoreMultipleChanging = false;
    }

    public void LeftSwitchSceneOnClick()
    {
        // This panel's index clamps at the ends, but the detail panel and the 3D controller are
        // still told to step, so the buttons must only be clickable when a neighbour exists.
        SelectSceneIndex--;
        PlayerCamera.Instance.ShowChangeScenePS();
        BuildingDetailPanel.Instance.SelectPre();
        BuildingUpgrade3DController.Instance.SelectPre();
        CharacterShowManager.Instance.HideCurRoleShowParticle();
        AudioManager.Instance.PlaySound(SoundName.SwitchScene);
    }

    public void RightSwitchSceneOnClick()
    {
        SelectSceneIndex++;
        PlayerCamera.Instance.ShowChangeScenePS();
        BuildingDetailPanel.Instance.SelectNext();
        BuildingUpgrade3DController.Instance.SelectNext();
        CharacterShowManager.Instance.HideCurRoleShowParticle();
        AudioManager.Instance.PlaySound(SoundName.SwitchScene);
    }

    /// <summary>
    /// Shows the panel with its buttons set by tutorial progress. Until the first-start guide flag
    /// is set, base.ShowPanel is not called and the ad buttons stay hidden.
    /// </summary>
    public override void ShowPanel()
    {
        SetButtonPosition();
        BottomParts.Instance.ShowPanel();
        if (PlayerData.Instance.GetUIGuideFirstStarGameState()) {
            // While the build-upgrade or treasure guide is unfinished, all optional buttons stay
            // hidden.
            if (!PlayerData.Instance.GetUIGuideBuildUpgradeState() || !PlayerData.Instance.GetUIGuideOpenTreasureState())
            {
                HideButton();
            }
            else 
            {
                // Both are done but character upgrade is not: keep buttons hidden and start the
                // guide step that points at the character button.
                if (!PlayerData.Instance.GetUIGuideCharacterUpgradeState())
                {
                    HideButton();
                    CheckPropUpgrade();
                    UIGuide.Instance.Show(GuideStep.EnterCharacterUpgrade);
                }
                else
                {
                    CheckPropUpgrade();
                    goDailyTaskBtn.SetActive(true);
                    goCharacterDetailBtn.SetActive(true);
                    LimitTimeGiftObj.SetActive(true);
                    // The gift buttons reappear only if SetMonthCardGiftBtn or
                    // SetChangXiangGiftBtn allowed them.
                    if(isShowMonthCardGiftBtn)
                    {
                        goMonthCardGiftBtn.SetActive(true);
                    }
                    if(isShowChangXiangGiftBtn)
                    {
                        goChangXiangGiftBtn.SetActive(true);
                    }
                }
            }

            base.ShowPanel();
        }

        MainBgController.Instance.ShowInMainPanel();
        PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.SceneShow);
        ADInterface.Instance.SendPointType(ADPointType.MainStart);
        if (!PlayerData.Instance.GetUIGuideFirstStarGameState()) {
            AdvertiseBtn.SetActive(false);
            TransparentAdvertiseBtn.SetActive(false);
        }
        else {
            SetAdvertiseBtn();
        }
    }

    /// <summary>
    /// The version-info popup is queued at most once while this panel instance exists: the first
    /// queueing sets isShowVersionInfoPanel.
    /// </summary>
    private bool isShowVersionInfoPanel = false;
    private bool isCanShowVersionInfoPanel = true ;

    /// <summary>
    /// The stack is refilled only when empty, so a queue built on one focus drains over later focus
    /// calls before it is built again. Push order is month-card reward, gifts, sign-in, order
    /// reissue, version info. Display order is the reverse, starting with version info.
    /// </summary>
    public override void CurrentFocusPanel()
    {
        base.CurrentFocusPanel();
        if (autoPopPanelStack.Count == 0)
        {
            if (PlayerData.Instance.GetMonthCardGiftState() && !PlayerData.Instance.GetMonthCardGiftRewardsState())
            {
                Dictionary<int, PanelType> dic = new Dictionary<int, PanelType>();
                dic.Add(-200, PanelType.MonthCardGiftRewardPanel);
                autoPopPanelStack.Push(dic);
            }

            // Gift entries are pushed in list order, so the last gift in the list shows first.
            List<Dictionary<int, PanelType>> list = AutoGiftCheck.Instance.CheckPopGift();
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    autoPopPanelStack.Push(list[i]);
                }
            }
            
            // Sign-in is queued only after the character upgrade guide is done, so it does not
            // interrupt the tutorial.
            if (!PlayerData.Instance.GetCurrentDaySignState() && PlayerData.Instance.GetUIGuideCharacterUpgradeState())
            {
                Dictionary<int, PanelType> dic = new Dictionary<int, PanelType>();
                dic.Add(-90, PanelType.SignPanel);
                autoPopPanelStack.Push(dic);
            }
            if (PlayerData.Instance.GetIsHasOrderReissue() && !PlayerData.Instance.GetIsGetOrderReissueReward())
            {
                Dictionary<int, PanelType> dic = new Dictionary<int, PanelType>();
                dic.Add(-10, PanelType.OrderReissueRewardPanel);
                autoPopPanelStack.Push(dic);
            }
            if (!isShowVersionInfoPanel && isCanShowVersionInfoPanel)
            {
                isShowVersionInfoPanel = true ;
                Dictionary<int, PanelType> dic = new Dictionary<int, PanelType>();
                dic.Add(-100, PanelType.VersionInfoPanel);
                autoPopPanelStack.Push(dic);
            }
        }
        // Shows at most the top stack entry now; the rest wait until the panel regains focus.
        CheckAutoPopPanel() ;
        // The task hint shows while any task is unfinished or the super reward is still unclaimed.
        taskTipObj.SetActive(CheckTaskTip());
    }

    /// <summary>
    /// Takes the top entry and, for each key, prepares extra state before opening the panel and
    /// popping the stack. Shop confirmation panels get the key as their data, and keys equal to the
    /// A or C bag pay codes mark that bag type in AutoGiftCheck.
    /// </summary>
    private void CheckAutoPopPanel()
    {
        if (autoPopPanelStack.Count > 0)
        {
            Dictionary<int, PanelType> dic = autoPopPanelStack.Peek();
            foreach (var key in dic.Keys)
            {
                if (dic[key] == PanelType.ShopSecondSurePanel)
                {
                    ShopSecondSurePanel.Instance.InitData(key);
                }

                if (key == PlayerData.Instance.GetATypeBagPayCode()) {
                    AutoGiftCheck.Instance.SetABCBagFlag(GiftType.ABag);
                }else if(key == PlayerData.Instance.GetCTypeBagPayCode()) {
                    AutoGiftCheck.Instance.SetABCBagFlag(GiftType.CBag);
                }

                UIManager.Instance.ShowPanel(dic[key]);
                autoPopPanelStack.Pop();

                // The key is reported after the panel opens and the entry is popped.
                AutoGiftCheck.Instance.CollectInfoEventFun(key);
            }
        }
    }

    private void HideButton()
    {
        goDailyTaskBtn.SetActive(false);
        goCharacterDetailBtn.SetActive(false);
        LimitTimeGiftObj.SetActive(false);
        goChangXiangGiftBtn.SetActive(false);
        goMonthCardGiftBtn.SetActive(false);
    }

    /// <summary>
    /// If the character jumped in to open the detail view, it jumps back out once this panel has
    /// finished showing.
    /// </summary>
    public override void ShowPanelCallBack()
    {
        base.ShowPanelCallBack();
        if (CharacterShowManager.Instance.isCurRoleJumpIn)
        {
            CharacterShowManager.Instance.ShowCurRoleJumpOut();
        }
    }

    /// <summary>
    /// Besides hiding, this ends the multiplier animation early and puts its final state in place,
    /// so the next show does not start with a half-scaled label or visible particles.
    /// </summary>
    public override void HidePanel()
    {
        ADInterface.Instance.SendPointType(ADPointType.MainEnd);
        CharacterShowManager.Instance.CurRoleIdle();
        base.HidePanel();
        goCharacterDetailBtn.SetActive(false);
        BottomParts.Instance.HidePanel();
        // Either the coroutine or a leftover scale tween counts as mid-animation. Both are
        // stopped, then the text, scale and particles are set to how the finished animation leaves
        // them.
        if (isScoreMultipleChanging || DOTween.IsTweening(scoreMultipleText.transform))
        {
            StopCoroutine("IEScoreMultipleChange");
            DOTween.Kill(scoreMultipleText.transform);
            scoreMultipleParticle.gameObject.SetActive(false);
            scoreMultipleText.text = "X" + PlayerData.Instance.GetScoreMultiple().ToString();
            scoreMultipleText.transform.localScale = Vector3.one;
            isScoreMultipleChanging = false;
        }
        if (DOTween.IsTweening(characterTipTran))
        {
            DOTween.Kill(characterTipTran);
        }
        CharacterTipState = false;
        if (UIGuide.Instance.curGuideStep == GuideStep.EnterCharacterUpgrade)
        {
            UIGuide.Instance.Hide(GuideStep.EnterCharacterUpgrade);
        }
    }

    /// <summary>
    /// Swaps the top and bottom bars for the unlock popup; ShowTopAndBottom reverses it.
    /// </summary>
    public void HideTopAndBottom()
    {
        headContainerEffct.DotweenEffectRewind();
        BottomParts.Instance.HidePanel();
        ShowUnlockBuildPanel();
        goCharacterDetailBtn.SetActive(false);
    }

    public void ShowTopAndBottom()
    {
        headContainerEffct.DotweenEffectPlay();
        BottomParts.Instance.ShowPanel();
        // The character button comes back only after its upgrade guide is finished, the same rule
        // ShowPanel uses.
        if (PlayerData.Instance.GetUIGuideCharacterUpgradeState())
        {
            goCharacterDetailBtn.SetActive(true);
        }
        HideUnlockBuildPanel();
    }

    /// <summary>
    /// Loads the cost, name, title and icon for BuildingDetailPanel's selected building and slides
    /// the popup in. The cost type and count stored here are what UnlockBuildOnClick checks later.
    /// </summary>
    public void ShowUnlockBuildPanel()
    {
        unlockbuildingCostType = PropTypeData.Instance.GetPropType(BuildingData.Instance.GetUnlockBuildingGroupCostTypeId(BuildingDetailPanel.Instance.curSelectBuildingIndex));
        unlockBuildingCostCount = BuildingData.Instance.GetUnlockBuildingGroupCostCount(BuildingDetailPanel.Instance.curSelectBuildingIndex);
        unlockBuildingCostText.text = unlockBuildingCostCount.ToString();
        unlockBuildingName.text = BuildingData.Instance.GetUnlockBuildingGroupName(BuildingDetailPanel.Instance.curSelectBuildingIndex);
        // Data text holds a literal backslash-n pair; turning it into a real newline lets a name
        // span two lines.
        unlockBuildingName.text = unlockBuildingName.text.Replace("\\n", "\n");
        unlockBuildingTitle.text = BuildingData.Instance.GetUnlockBuildingGroupTitle(BuildingDetailPanel.Instance.curSelectBuildingIndex);
        unlockIcon.sprite = SpriteManager.Instance.GetSpriteByName(BuildingData.Instance.GetUnlockIcon(BuildingDetailPanel.Instance.curSelectBuildingIndex));
        unlockIcon.SetNativeSize();
        // Moves the popup to its start spot and ends any running tween before each child effect is
        // reset and replayed.
        UnlockBuildObj.transform.localPosition = new Vector3(0, 1100, 0);
        UnlockBuildObj.transform.DOKill();
        UnlockBuildObj.SetActive(true);
        UIDotweenEffect[] effect = UnlockBuildObj.GetComponentsInChildren<UIDotweenEffect>();
        for (int i = 0; i < effect.Length; i++)
        {
            effect[i].Reset();
            effect[i].DotweenEffectPlay();
        }
        // Hides the character hint and its guide step so they do not show over the popup.
        CharacterTipState = false;
        if (UIGuide.Instance.curGuideStep == GuideStep.EnterCharacterUpgrade)
        {
            UIGuide.Instance.Hide(GuideStep.EnterCharacterUpgrade);
        }
        ADInterface.Instance.SendPointType(ADPointType.UnlockBuildStart);
    }

    //隐藏解锁窗口
    public void HideUnlockBuildPanel()
    {
        // Runs before the early return, so the character hint is refreshed even when the popup was
        // not open.
        CheckPropUpgrade();
        if (!UnlockBuildObj.activeInHierarchy)
        {
            return;
        }
        UIDotweenEffect[] effect = UnlockBuildObj.GetComponentsInChildren<UIDotweenEffect>();
        for (int i = 0; i < effect.Length; i++)
        {
            // Only the first effect gets the callback, so the popup is turned off once, when that
            // rewind ends.
            if (i == 0)
            {
                effect[i].DotweenEffectRewind(HidePanelCallBack);
            }
            else
            {
                effect[i].DotweenEffectRewind();
            }
        }

        // Returning from the popup resumes the character upgrade guide, if that guide is
        // unfinished and the treasure guide flag says it is done.
        if (!PlayerData.Instance.GetUIGuideCharacterUpgradeState() && PlayerData.Instance.GetUIGuideNowOpenTreasureState())
        {
            UIGuide.Instance.Show(GuideStep.EnterCharacterUpgrade);
        }

        ADInterface.Instance.SendPointType(ADPointType.UnlockBuildEnd);
    }

    private void HidePanelCallBack()
    {
        UnlockBuildObj.SetActive(false);
    }

    /// <summary>
    /// upgradeId is one-based (1 to 4 from CheckPropUpgrade); the model's level and max-level
    /// tables use upgradeId - 1. Cost is base + addition × current level. Example: base 10,
    /// addition 5, level 3 gives 25, so holding 25 or more returns true. Once at max level it
    /// returns false whatever is held.
    /// </summary>
    public bool CheckPropUpgradeById(int upgradeId) {
        int model = PlayerData.Instance.GetSelectedModel();
        int curLevel = PlayerData.Instance.GetCharacterPopLevel(model, upgradeId - 1);
        int maxLevel = ModelData.Instance.GetPropMaxLevel(model, upgradeId - 1);
        if (curLevel < maxLevel) {
            int haveCount = PlayerData.Instance.GetPropNum(PropTypeData.Instance.GetPropType(PropUpgradeData.Instance.GetPropTypeId(upgradeId)));
            int needCount = PropUpgradeData.Instance.GetUpgradeCostBaseValue(upgradeId) + PropUpgradeData.Instance.GetUpgradeCostAdditionValue(upgradeId) * curLevel;

            if (haveCount >= needCount) {
                return true;
            }
        }
        return false;
    }

    //检测各种属性的升级，是否有科技被激活
    public void CheckPropUpgrade()
    {
        bool flag = false;
        // Stops at the first affordable upgrade; the ad check below still runs after the loop.
        for (int i = 1; i <= 4; i++)
        {
            if (CheckPropUpgradeById(i))
            {
                flag = true;
                break;
            }
        }

        // SetAdvertiseItem is called on every check, and a true result also turns the hint on.
        if (CharacterDetailPanel.Instance.SetAdvertiseItem()) {
            flag = true;
        }

        CharacterTipState = flag;
    }

    private bool CheckTaskTip()
    {
        if (PlayerData.Instance.GetAllTaskFinishState() == false)
        {
            return true;
        }

        if (PlayerData.Instance.GetIsGetedSupperReward() == false)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Settings and character detail replace the main panel; the task panel opens on top of it. The
    /// click sound plays for each button except a blocked character click.
    /// </summary>
    public void OnClickButton(GameObject go)
    {
        if (go == goSettingBtn)
        {
            UIManager.Instance.HidePanel(PanelType.MaininterfacePanel);
            UIManager.Instance.ShowPanel(PanelType.SettingPanel);
        }
        else if (go == goDailyTaskBtn)
        {
            UIManager.Instance.ShowPanel(PanelType.TaskPanel);
        }
        else if (go == goCharacterDetailBtn)
        {
            if (!isCanOnclickCharacter)
            {
                return;
            }
            CharacterShowManager.Instance.ShowCurRoleJumpIn();
            UIManager.Instance.HidePanel(PanelType.MaininterfacePanel);
            UIManager.Instance.ShowPanel(PanelType.CharacterDetailPanel);
        }
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
    }

    public void NewPlayerGiftOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.ShowPanel(PanelType.NewPlayerGiftPanel);
    }

    public void LimitTimeGiftOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.ShowPanel(PanelType.LimitTimeGiftPanel);
        // Analytics get the current score multiplier under the "Level" label.
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_LimitedTimeGift, GiftEventType.Activate, new string[] { "Level", PlayerData.Instance.GetScoreMultiple().ToString() });
    }

    public void UpgradeGiftOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.ShowPanel(PanelType.UpgradeGiftPanel);
    }

    /// <summary>
    /// Checks against the cost type and count loaded by ShowUnlockBuildPanel. If too few are held,
    /// a purchase offer opens instead.
    /// </summary>
    public void UnlockBuildOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);

        if (PlayerData.Instance.GetPropNum(unlockbuildingCostType) < unlockBuildingCostCount)
        {
            PropNotEnoughGift.Instance.ShowGift(PayType.ThreeHundredTwentyFiveKey, null);
        }
        else
        {
            SuccessUnlockBuild();
        }
    }

    /// <summary>
    /// Unlocks and switches to the unlock result panel, then deducts the cost and saves; the
    /// deduction uses the cost stored by ShowUnlockBuildPanel.
    /// </summary>
    private void SuccessUnlockBuild()
    {
        BuildingDetailPanel.Instance.UnlockCurrentBuildUnit();
        GrayScaleEffect.Instance.TurnOffGrayScale();
        GlowEffectControl.Instance.TurnOnGlowEffect();
        UnlockBuildObj.SetActive(false);
        UIManager.Instance.HidePanel(PanelType.MaininterfacePanel);
        UnlockBuildingPanel.Instance.InitData();
        UIManager.Instance.ShowPanel(PanelType.UnlockBuildingPanel);
        PlayerData.Instance.ReducePropNum(unlockbuildingCostType, unlockBuildingCostCount);
        PlayerData.Instance.SaveData();
    }

    public void RankingOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.HidePanel(PanelType.MaininterfacePanel);
        UIManager.Instance.ShowPanel(PanelType.RankingPanel);
    }

    public void MonthCardGiftOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.ShowPanel(PanelType.MonthCardGiftPanel);
    }

    public void ChangXiangGiftOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.ShowPanel(PanelType.ChangXiangGiftPanel);
        CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_ChangXiangGift, GiftEventType.Activate, new string[] { "Level", PlayerData.Instance.GetScoreMultiple().ToString() });
    }

    /// <summary>
    /// Puts the ad and gift buttons at fixed local positions. The else layout has the ad button on
    /// the left and the gift buttons on the right.
    /// </summary>
    private void SetButtonPosition()
    {
        bool isADswitchOn = AdvertisementControl.Instance.GetSwitch(AdvertisementData.SwitchType.adBtn);

        bool isUITopAdShow = false;
        if (isUITopAdShow)
        {
            AdvertiseBtn.transform.localPosition = new Vector3(270.0f, -16.0f, 0);
            TransparentAdvertiseBtn.transform.localPosition = new Vector3(270.0f, 569.0f, 0);

            LimitTimeGiftObj.transform.localPosition = new Vector3(270.0f, -141.0f, 0);
            goMonthCardGiftBtn.transform.localPosition = new Vector3(-270.0f, -141.0f, 0);
            goChangXiangGiftBtn.transform.localPosition = new Vector3(270.0f, -125.0f, 0);
        }
        else
        {
            AdvertiseBtn.transform.localPosition = new Vector3(-270.0f, -141.0f, 0);
            TransparentAdvertiseBtn.transform.localPosition = new Vector3(-270.0f, 444.0f, 0);

            LimitTimeGiftObj.transform.localPosition = new Vector3(270.0f, -16.0f, 0);
            goMonthCardGiftBtn.transform.localPosition = new Vector3(270.0f, -141.0f, 0);
            goChangXiangGiftBtn.transform.localPosition = new Vector3(270.0f, -141.0f, 0);
        }
    }

    /// <summary>
    /// Shows or hides both ad buttons by the remote switch, then shows the reward offered for
    /// watching, read with the false argument.
    /// </summary>
    private void SetAdvertiseBtn()
    {
        bool isADswitchOn = AdvertisementControl.Instance.GetSwitch(AdvertisementData.SwitchType.adBtn);
        AdvertiseBtn.SetActive(isADswitchOn);
        TransparentAdvertiseBtn.SetActive(isADswitchOn);
        PropType propType = AdvertisementData.Instance.GetAdBtnRewardType(false);
        int count = AdvertisementData.Instance.GetAdBtnRewardCount(false);
        advertiseRewardText.text = count.ToString();
        string name = PropTypeData.Instance.GetPropIconName((int)propType);
        advertiseRewardImage.sprite = SpriteManager.Instance.GetSpriteByName(name);
    }

    public void AdvertiseBtnOnClick()
    {
        // AdvertiseFinish is passed as the callback, so the reward runs only when the ad system
        // reports back.
        AdvertisementControl.Instance.ShowAdvertisement(AdvertisementData.SwitchType.adBtn, AdvertiseFinish);
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.AD_Reward, "state", "Click", "Times", AdvertisementData.Instance.GetAdvertiseTimes(AdvertisementData.SwitchType.adBtn).ToString());
    }

    /// <summary>
    /// A failed ad does nothing. On success the button is refreshed first, then the reward is read
    /// with the true argument and shown in the reward panel.
    /// </summary>
    public void AdvertiseFinish(bool isSuccess)
    {
        if (!isSuccess)
        {
            return;
        }
        SetAdvertiseBtn();
        PropType propType = AdvertisementData.Instance.GetAdBtnRewardType(true);
        int count = AdvertisementData.Instance.GetAdBtnRewardCount(true);
        AdvertisementRewardPanel.Instance.SetData(propType, count);
        UIManager.Instance.ShowPanel(PanelType.AdvertisementRewardPanel);
        Debug.Log("set award");
    }
}
