/*
 * Runs a tutorial overlay that highlights one UI element or swipe direction at a time. Show(step)
 * records the step in curGuideStep, turns on that step's highlight object, sets or hides the
 * dimming background, points the finger animation and logs a running step count to PlayerPrefs and
 * an analytics event. Hide(step) turns off that step's object, the finger and the whole overlay.
 * The button handlers hide their step, pass the action on to the real panels and save a completion
 * flag in PlayerData. For the four swipe steps, Update reads mouse swipes through MouseInput and
 * releases the step only when the swipe matches its direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UIGuide : SingletonMonoBehaviour<UIGuide>
{
    /// <summary>
    /// Reconfigured with start and end positions, a rotation and a trailing value by each Show case
    /// before it is played.
    /// </summary>
    public FingerAnimation fingerAnimation;

    public GameObject GameUpOperationObj;
    public GameObject GameDownOperationObj;
    public GameObject GameLeftOperationObj;
    public GameObject GameRightOperationObj;

    public GameObject StartGameObj;
    public GameObject CharacterDetailObj;
    public GameObject EnterBuildObj;
    public GameObject BuildUpgradeObj;
    public GameObject EnterTreasureObj;
    public GameObject OpenTreasureObj;
    public GameObject GetTreasureObj;

    public GameObject PropUpgradeObj;
    public GameObject GoObj;

    public Image BgImage;
    public ParticleSystem shouzhiPs;

    /// <summary>
    /// Set by Show and read by Update and IEHide; Update only runs while this overlay is active, so
    /// it stops polling after Hide deactivates it.
    /// </summary>
    public GuideStep curGuideStep;
    private PlayerInputType guideInputType;
    GameObject curObj;

    /// <summary>
    /// Background tints: fully transparent, or white at 0.65 alpha. Only some steps set the colour,
    /// so the other steps keep whatever tint the last one left.
    /// </summary>
    readonly Color translucentZero = new Color(1, 1, 1, 0);
    readonly Color translucentHalf = new Color(1, 1, 1, 0.65f);

    /// <summary>
    /// Design height used to size the background; the width is derived from the device aspect ratio
    /// in MatchScree.
    /// </summary>
    const int referenceResolutionWidth = 720;
    const int referenceResolutionHeith = 1280;
    int origScreenWidth;
    int origScreenHeight;

    void Start()
    {
        MatchScree();
    }

    private void MatchScree()
    {
        // Dividing by 1.0f forces float division; integer division would give 0 on portrait
        // screens. For example, 1080x2340 gives about 0.4615, so the width is 1280 * 0.4615,
        // roughly 590, and the height is 1280.
        float nowMobileAspectRatio = (Screen.width / 1.0f) / Screen.height;
        origScreenWidth = (int)((float)referenceResolutionHeith * nowMobileAspectRatio);
        origScreenHeight = referenceResolutionHeith;
        BgImage.rectTransform.sizeDelta = new Vector2(origScreenWidth, referenceResolutionHeith);
    }

    public void Show(GuideStep step)
    {
        // Stored before activating the overlay so that Update and IEHide act on this step.
        curGuideStep = step;
        gameObject.SetActive(true);
        BgImage.gameObject.SetActive(true);

        switch (step)
        {
            case GuideStep.GameStartOperation:    //开始游戏提示
                GoObj.SetActive(true);
                // Starts at zero scale so the sequence grows it to 1 over 0.4 s with an OutBack
                // overshoot, then shakes it for 0.4 s; the 0.8 s total ends before IEHide's 1.5 s
                // wait.
                GoObj.transform.localScale = Vector3.zero;

                Sequence sequence = DOTween.Sequence();
                sequence.Append(GoObj.transform.DOScale(1, 0.4f).SetEase(Ease.OutBack));
                sequence.Append(GoObj.transform.DOShakeScale(0.4f, 0.4f));
                sequence.Play();
                curObj = GoObj;
                // Only this step closes itself after a delay; every other step waits for a click
                // or a matching swipe.
                StartCoroutine("IEHide");
                break;
            case GuideStep.GameUpOperation:       //上
                GameUpOperationObj.SetActive(true);
                // The finger moves straight up from y -125 to y 65 at a fixed x; the next three
                // cases mirror this for down, left and right.
                fingerAnimation.InitInfo(new Vector3(34, -125, 0), new Vector3(34, 65, 0), 1, Vector3.zero, 0);
                fingerAnimation.Show();
                break;
            case GuideStep.GameDownOperation:    //下
                GameDownOperationObj.SetActive(true);
                fingerAnimation.InitInfo(new Vector3(34, 45, 0), new Vector3(34, -135, 0), 1, Vector3.zero, 0);
                fingerAnimation.Show();
                break;
            case GuideStep.GameLeftOperation:    //左
                GameLeftOperationObj.SetActive(true);
                fingerAnimation.InitInfo(new Vector3(110, -38, 0), new Vector3(-70, -38, 0), 1, Vector3.zero, 0);
                fingerAnimation.Show();
                break;
            case GuideStep.GameRightOperation:    //右
                GameRightOperationObj.SetActive(true);
                fingerAnimation.InitInfo(new Vector3(-55, -38, 0), new Vector3(135, -38, 0), 1, Vector3.zero, 0);
                fingerAnimation.Show();
                break;
            case GuideStep.FirstEnterStartGame:
                BgImage.color = translucentZero;
                StartGameObj.SetActive(true);

                fingerAnimation.InitInfo(new Vector3(-140, -290, 0), new Vector3(-115, -380, 0), 1, Vector3.forward * 180, 0);
                break;
            case GuideStep.SecondStartGame:
                // This step, EnterCharacterUpgrade and Ranking disable the background entirely, so
                // nothing outside the highlight is dimmed.
                BgImage.gameObject.SetActive(false);
                fingerAnimation.InitInfo(new Vector3(-75, -340, 0), new Vector3(-36, -410, 0), 1, Vector3.forward * 180, 0.8f);
                shouzhiPs.gameObject.SetActive(true);
                fingerAnimation.Show();

                break;
            case GuideStep.EnterCharacterUpgrade:
                BgImage.gameObject.SetActive(false);

                CharacterDetailObj.SetActive(true);
                fingerAnimation.InitInfo(new Vector3(180, 75, 0), new Vector3(145, 30, 0), 1, Vector3.forward * 110, 0);
                fingerAnimation.Show();
                break;

            case GuideStep.EnterBuildUpgrade:
                BgImage.color = translucentHalf;
                EnterBuildObj.SetActive(true);

                fingerAnimation.InitInfo(new Vector3(180, -340, 0), new Vector3(215, -400, 0), 1, Vector3.forward * 180, 0);
                fingerAnimation.Show();

                // Blocks back navigation while the build guide runs. Hide leaves this step's block
                // in place; it is lifted when BuildItemUpgrade or PropUpgrade is hidden, or by
                // IEHide.
                UIManager.Instance.isCanBack = false;
                break;
            case GuideStep.BuildItemUpgrade:
                BgImage.color = translucentHalf;
                BuildUpgradeObj.SetActive(true);

                fingerAnimation.InitInfo(new Vector3(160, -195, 0), new Vector3(164, -238, 0), 1, Vector3.forward * 180, 0);
                fingerAnimation.Show();

                UIManager.Instance.isCanBack = false;
                break;

            case GuideStep.EnterTreasure:
                EnterTreasureObj.SetActive(true);

                BgImage.color = translucentHalf;

                fingerAnimation.InitInfo(new Vector3(-310, -450, 0), new Vector3(-290, -495, 0), 1, Vector3.forward * 180, 0);
                fingerAnimation.Show();
                break;
            case GuideStep.OpenTreasure:
                OpenTreasureObj.SetActive(true);
                fingerAnimation.InitInfo(new Vector3(-160, 160, 0), new Vector3(-140, 100, 0), 1, Vector3.forward * 180, 0);
                fingerAnimation.Show();
                break;
            case GuideStep.NowOpenTreasure:
                GetTreasureObj.SetActive(true);
                // Uses the same finger path as OpenTreasure, because OpenTreasureOnClick shows
                // this step right after hiding that one.
                fingerAnimation.InitInfo(new Vector3(-160, 160, 0), new Vector3(-140, 100, 0), 1, Vector3.forward * 180, 0);
                fingerAnimation.Show();
                break;
            case GuideStep.PropUpgrade:
                PropUpgradeObj.SetActive(true);

                fingerAnimation.InitInfo(new Vector3(156, -352, 0), new Vector3(180, -300, 0), 1, Vector3.forward * 290, 0);
                fingerAnimation.Show();
                curObj = PropUpgradeObj;

                UIManager.Instance.isCanBack = false;
                break;
            case GuideStep.Ranking:
                BgImage.gameObject.SetActive(false);
                fingerAnimation.InitInfo(new Vector3(200, 495, 0), new Vector3(182, 534, 0), 1, Vector3.zero, 0.8f);
                fingerAnimation.Show();
                break;
        }
        // Compares the step with the enum's zero value, so whichever GuideStep has value 0
        // restarts the counter, and that first step is logged as 1.
        if (step == 0)
        {
            PlayerPrefs.SetInt("guideStepCount", 0);
        }
        // The stored count is raised by one on every Show. For example, a stored 3 is sent and
        // saved as 4, but SecondStartGame always forces 11 whatever was stored.
        int stepCount = PlayerPrefs.GetInt("guideStepCount", 0);
        stepCount++;
        if (step == GuideStep.SecondStartGame)
        {
            stepCount = 11;
            PlayerPrefs.SetInt("guideStepCount", stepCount);
        }
        // Reports the step number and the step name together, so analytics can order the steps.
        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Guide, "stepCount", stepCount.ToString(), "type", step.ToString());
        PlayerPrefs.SetInt("guideStepCount", stepCount);
    }

    /// <summary>
    /// Runs only for GameStartOperation. It clears the first-entry flag, records the first start,
    /// saves, and gives back navigation and touch input to the player at once. Only after 1.5 s
    /// does it hide the overlay. Hide takes curGuideStep at that moment, so a Show during the wait
    /// changes which step gets hidden.
    /// </summary>
    IEnumerator IEHide()
    {
        SingletonBase<PlayerData>.Instance.SetIsFirstEnterGame(false);
        SingletonBase<PlayerData>.Instance.SetUIGuideFirstStarGameState(true);
        SingletonBase<PlayerData>.Instance.SaveData();
        UIManager.Instance.isCanBack = true;
        PlayerController.Instance.playerInputController.isCanTouch = true;
        PlayerController.Instance.playerInputController.isGuidePlayerInput = false;
        yield return new WaitForSeconds(1.5f);
        Hide(curGuideStep);
    }

    /// <summary>
    /// Steps with no case here, such as Ranking, only lose the finger and the overlay itself.
    /// </summary>
    public void Hide(GuideStep step)
    {
        switch (step)
        {
            case GuideStep.GameUpOperation:
                GameUpOperationObj.SetActive(false);
                break;
            case GuideStep.GameDownOperation:
                GameDownOperationObj.SetActive(false);
                break;
            case GuideStep.GameLeftOperation:
                GameLeftOperationObj.SetActive(false);
                break;
            case GuideStep.GameRightOperation:
                GameRightOperationObj.SetActive(false);
                break;
            case GuideStep.FirstEnterStartGame:
                StartGameObj.SetActive(false);
                break;
            case GuideStep.SecondStartGame:
                shouzhiPs.gameObject.SetActive(false);
                break;
            case GuideStep.EnterCharacterUpgrade:

                CharacterDetailObj.SetActive(false);
                break;
            case GuideStep.EnterBuildUpgrade:
                EnterBuildObj.SetActive(false);
                break;
            case GuideStep.BuildItemUpgrade:
                BuildUpgradeObj.SetActive(false);

                // Lifts the back-navigation block set by EnterBuildUpgrade and BuildItemUpgrade.
                UIManager.Instance.isCanBack = true;
                break;
            case GuideStep.EnterTreasure:
                EnterTreasureObj.SetActive(false);
                break;
            case GuideStep.OpenTreasure:
                OpenTreasureObj.SetActive(false);
                break;
            case GuideStep.NowOpenTreasure:
                GetTreasureObj.SetActive(false);
                break;
            case GuideStep.PropUpgrade:
                PropUpgradeObj.SetActive(false);

                UIManager.Instance.isCanBack = true;
                break;
            case GuideStep.GameStartOperation:
                GoObj.SetActive(false);
                break;
        }

        fingerAnimation.Hide();

        // Deactivating the overlay also stops Update and any coroutine still running on this
        // object.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 开始游戏 按钮点击事件
    /// </summary>
    public void StartGameOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // The overlay is hidden first, then the run starts with the scene chosen on the main
        // interface, and the panels are switched to the in-game UI.
        Hide(GuideStep.FirstEnterStartGame);
        SingletonBase<PlayerData>.Instance.SetSelectScene(MaininterfacePanel.Instance.SelectSceneIndex);
        BottomParts.Instance.HidePanel();
        GameController.Instance.StartRun();
        UIManager.Instance.HidePanel(PanelType.MaininterfacePanel);
        UIManager.Instance.ShowPanel(PanelType.GameUIPanel);
        UIManager.Instance.HideOthersWithoutGameUIPanel();


    }
    /// <summary>   角色 
    /// 当前角色右下角详情按钮 点击事件
    /// </summary>
    public void CharacterDetailOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        // Same pattern as the start button: close the guide step, then open the character detail
        // panel in place of the main interface.
        Hide(GuideStep.EnterCharacterUpgrade);
        CharacterShowManager.Instance.ShowCurRoleJumpIn();
        UIManager.Instance.HidePanel(PanelType.MaininterfacePanel);
        UIManager.Instance.ShowPanel(PanelType.CharacterDetailPanel);
    }
    public void PropUpgradeOnClick()
    {
        Hide(GuideStep.PropUpgrade);

        // Forwards the guided tap to the first prop level item, then stores the character-upgrade
        // guide as done so it is not shown again.
        CharacterDetailPanel.Instance.propLevelItemArray[0].OnClick();
        SingletonBase<PlayerData>.Instance.SetUIGuideCharacterUpgradeState(true);
        SingletonBase<PlayerData>.Instance.SaveData();
    }

    /// <summary>
    /// 建筑 点击
    /// </summary>
    public void EnterBuildPanelOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        Hide(GuideStep.EnterBuildUpgrade);
        // Leaves the score panel for the main background and the building panel, with the camera
        // switched to scene-show mode.
        UIManager.Instance.HidePanel(PanelType.GameEndingScorePanel);
        MainBgController.Instance.ShowInMainPanel();
        PlayerCamera.Instance.SetCameraType(PlayerCamera.CameraType.SceneShow);
        UIManager.Instance.ShowPanel(PanelType.BuildingDetailPanel);
        CharacterShowManager.Instance.ShowCurRoleJumpIn();
    }

    public void BuildUpradeOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        Hide(GuideStep.BuildItemUpgrade);
        // Triggers the upgrade on the item stored under keys [1][1] of the panel's dictionary,
        // then saves that the build guide is done.
        BuildingDetailPanel.Instance.buildingUpgradItemDic[1][1].SuccessUpgrade();
        SingletonBase<PlayerData>.Instance.SetUIGuideBuildUpgradeState(true);
        SingletonBase<PlayerData>.Instance.SaveData();
    }

    public void EnterTreasureOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.HidePanel(PanelType.GameEndingScorePanel);
        Hide(GuideStep.EnterTreasure);
        // The flag is set before the treasure panel opens but written to disk only after it is
        // shown.
        SingletonBase<PlayerData>.Instance.SetUIGuideEnterTreasureState(true);
        MainBgController.Instance.ShowInMainPanel();
        UIManager.Instance.ShowPanel(PanelType.TreasurePanel);
        SingletonBase<PlayerData>.Instance.SaveData();
    }
    public void OpenTreasureOnClick()
    {
        Hide(GuideStep.OpenTreasure);
        TreasurePanel.Instance.NormalTreasureBtn();
        // Chains straight into the next guide step; Show reactivates the overlay in the same call
        // and advances the step counter again.
        Show(GuideStep.NowOpenTreasure);

        SingletonBase<PlayerData>.Instance.SetUIGuideOpenTreasureState(true);
        SingletonBase<PlayerData>.Instance.SaveData();
    }

    public void GetTreasureOnClick()
    {
        Hide(GuideStep.NowOpenTreasure);
        // Tops up keys only when the player holds fewer than 36, and then adds a full 36, so 10
        // keys become 46.
        if (SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key) < 36)
        {
            SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Key, 36);
        }
        TreasurePanel.Instance.NormalTreasureBtn();


        SingletonBase<PlayerData>.Instance.SetUIGuideNowOpenTreasureState(true);
        SingletonBase<PlayerData>.Instance.SaveData();
    }

    /// <summary>
    /// Maps the current swipe step to the direction it expects. Non-swipe steps return before
    /// MouseInput runs, so no swipe state is tracked for them.
    /// </summary>
    void Update()
    {
        switch (curGuideStep)
        {
            case GuideStep.GameLeftOperation:
                guideInputType = PlayerInputType.Left;
                break;
            case GuideStep.GameRightOperation:
                guideInputType = PlayerInputType.Right;
                break;
            case GuideStep.GameUpOperation:
                guideInputType = PlayerInputType.Up;
                break;
            case GuideStep.GameDownOperation:
                guideInputType = PlayerInputType.Down;
                break;
            default:
                return;
        }

        PlayerInputType playerInputType = MouseInput();
        if (playerInputType == PlayerInputType.Null)
        {
            return;
        }

        // A swipe in the wrong direction is ignored and the step keeps waiting. A matching one
        // sets the game time scale to 1, clears the pause flag, hands the swipe to the player
        // controller and closes the step.
        if (guideInputType == playerInputType)
        {
            SingletonBase<GameTime>.Instance.TimeScale = 1;
            SingletonBase<GameData>.Instance.IsPause = false;

            PlayerController.Instance.playerInputController.GuidePlayerInput = playerInputType;
            Hide(curGuideStep);
        }
    }

    /// <summary>
    /// Swipe-tracking state that persists across frames for the press currently in progress.
    /// </summary>
    private PlayerInputType inputType;
    private bool activeInput;
    private Vector3 currentPos;
    private Vector3 moveDeltaPos = Vector3.zero;
    /// <summary>
    /// Minimum drag in screen pixels before a held press counts as a swipe; it is compared squared
    /// to avoid a square root.
    /// </summary>
    float minTouch = 2.0f;

    /// <summary>
    /// Returns at most one direction per press. The press position is recorded on button down, and
    /// a swipe is read from later frames while the button is held. A press released without ever
    /// passing the threshold returns Click; every other frame returns Null.
    /// </summary>
    private PlayerInputType MouseInput()
    {
        inputType = PlayerInputType.Null;

        if (Input.GetMouseButtonDown(0))
        {
            currentPos = Input.mousePosition;
            activeInput = true;

        }

        if (Input.GetMouseButton(0) && activeInput)
        {
            moveDeltaPos = Input.mousePosition - currentPos;

            // Below 2 px of drag the press stays undecided and is checked again next frame.
            if (moveDeltaPos.sqrMagnitude < minTouch * minTouch)
            {
                inputType = PlayerInputType.Null;
                return inputType;
            }

            // Each axis wins only if its dot product is strictly greater than the best so far. For
            // a delta of (30, -50), Down wins with 50. On a tie such as (10, 10), Up keeps the win
            // because Right's 10 is not greater.
            float max = 0.0f;
            float dot = Vector3.Dot(moveDeltaPos, Vector3.up);

            if (dot > max)
            {
                max = dot;
                inputType = PlayerInputType.Up;
                // Clearing activeInput ends the press, so later frames of the same drag return
                // Null and the release does not count as a click.
                activeInput = false;
            }

            dot = Vector3.Dot(moveDeltaPos, Vector3.down);
            if (dot > max)
            {
                max = dot;
                inputType = PlayerInputType.Down;
                activeInput = false;
            }

            dot = Vector3.Dot(moveDeltaPos, Vector3.left);
            if (dot > max)
            {
                max = dot;
                inputType = PlayerInputType.Left;
                activeInput = false;
            }

            dot = Vector3.Dot(moveDeltaPos, Vector3.right);
            if (dot > max)
            {
                max = dot;
                inputType = PlayerInputType.Right;
                activeInput = false;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Still active on release means no swipe was recognised, so the press is reported as a
            // click.
            if (activeInput)
            {
                inputType = PlayerInputType.Click;
            }

            activeInput = false;
        }

        return inputType;
    }
}
