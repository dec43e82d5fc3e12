/*
 * Owns every UI panel and a back-navigation stack of panel types. Init maps the eight scene
 * canvases and places the loading page. LoadPanel then runs a coroutine that initializes shared
 * managers and loads each panel prefab under its canvas into m_PanelDict, setting isLoadComplete
 * only at the end. ShowPanel and HidePanel push or pop stacked types and keep CurrentPanelType,
 * the background mask, the 3D background and the shared top and bottom bars aimed at the top of
 * the stack. Escape routes through Back, which handles a few top panels itself and otherwise
 * delegates to the top panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面管理器
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// 画布类型枚举
    /// </summary>
    public enum CanvasType
    {
        /// <summary>
        /// These values double as indexes into canvasList, so the inspector array must hold the
        /// eight canvases in this order.
        /// </summary>
        FirstCanvas=0,
        SecondCanvas=1,
        ThirdCanvas,
        FourthCanvas,
        FifthCanvas,
        LoadingCanvas,
        BackGroundCanvas,
        WaitForCanvas,
    }
    /// <summary>
    /// 是否加载完毕
    /// </summary>
    [HideInInspector]
    public bool isLoadComplete = false;
    /// <summary>
    /// When false, Update ignores Escape, so Back is never triggered from the keyboard.
    /// </summary>
    public bool isCanBack = true;
    /// <summary>
    /// 画布对象列表
    /// </summary>
    public Transform[] canvasList;
    /// <summary>
    /// 界面字段
    /// </summary>
    public Dictionary<PanelType, PanelBase> m_PanelDict = new Dictionary<PanelType, PanelBase>();
    /// <summary>
    /// 画布字段
    /// </summary>
    public Dictionary<CanvasType, Transform> m_CanvasList = new Dictionary<CanvasType, Transform>();
    /// <summary>
    /// 要显示UI栈
    /// </summary>
    public Stack<PanelType> panelStack = new Stack<PanelType>();
    /// <summary>
    /// Type of the stacked panel on top; a non-stacked panel shown over it never replaces it.
    /// </summary>
    public PanelType CurrentPanelType;
    /// <summary>
    /// ShowPanel sets this to the previous current type, and HidePanel sets it to the type just
    /// hidden.
    /// </summary>
    public PanelType PrePanelType;
    /// <summary>
    /// A single shared wait object, reused for every 0.05 second pause between panel loads.
    /// </summary>
    public WaitForSeconds delayLoadSeconds=new WaitForSeconds(0.05f);
    public static UIManager Instance;

    private void Awake()
    {
        // Set in Awake so that other objects can reach the instance from their Start.
        Instance = this;
    }
    private void Start()
    {
        Init();
    }
    /// <summary>
    /// 初始化界面 加载中界面为特殊界面，后续作为prefab加载
    /// </summary>
    public void Init()
    {
        // Init cannot be repeated: a second call makes the Add calls below throw because the
        // canvas keys already exist. canvasList needs at least eight entries.
        panelStack.Clear();

        //初始化画布字典
        m_CanvasList.Add(CanvasType.FirstCanvas, canvasList[0]);
        m_CanvasList.Add(CanvasType.SecondCanvas, canvasList[1]);
        m_CanvasList.Add(CanvasType.ThirdCanvas, canvasList[2]);
        m_CanvasList.Add(CanvasType.FourthCanvas, canvasList[3]);
        m_CanvasList.Add(CanvasType.FifthCanvas, canvasList[4]);
        m_CanvasList.Add(CanvasType.LoadingCanvas, canvasList[5]);
        m_CanvasList.Add(CanvasType.BackGroundCanvas, canvasList[6]);
        m_CanvasList.Add(CanvasType.WaitForCanvas, canvasList[7]);

        // The platform settings object is created from Resources only when no object with that
        // name exists in the scene.
        if (GameObject.Find("PlatformSetting") == null)
        {
            GameObject plagform = Instantiate(Resources.Load("PlatformSetting")) as GameObject;
            plagform.SetActive(true);
        }

        GameObject loading = ResourcesLoadManager.Instance.LoadUINormalPrefab("LoadingPage");
        // Local position and scale are reset after SetParent, which by default keeps the world
        // transform.
        loading.transform.SetParent(canvasList[(int)CanvasType.LoadingCanvas]);
        RectTransform loadingtran = loading.GetComponent<RectTransform>();
        loadingtran.localPosition = Vector3.zero;
        loadingtran.localScale = Vector3.one;
        loading.GetComponent<LoadingPage>().Init();
        // Stays false until IELoadPanel finishes, so callers can poll it to detect the end of
        // loading.
        isLoadComplete = false;
        CurrentPanelType = PanelType.MaininterfacePanel;
        PrePanelType = PanelType.MaininterfacePanel;
    }
    public void LoadPanel()
    {
        // The coroutine is started by name, so renaming the method breaks this without a compile
        // error.
        StartCoroutine("IELoadPanel");
    }
    IEnumerator IELoadPanel()
    {

        // Shared managers and then the game controller are set up before the first panel loads.
        MainBgController.Instance.Init();
        SpriteManager.Instance.InitSpriteInfoList();
        UIBackgroundMask.Instance.Init();
        SingletonBase<TaskManager>.Instance.Init();

        //下面是载入各个界面
        yield return delayLoadSeconds;
        yield return delayLoadSeconds;
        //游戏控制器
        GameController.Instance.Init();
        yield return delayLoadSeconds;
        // Panels load one at a time with a pause of at least 0.05 seconds before most of them, so
        // the whole list takes well over a second; each panel goes under the canvas given here.
        LoadAndInitPanel(PanelType.MaininterfacePanel, CanvasType.FirstCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.GameUIPanel, CanvasType.FirstCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.BottomPartsPanel, CanvasType.FirstCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.CharacterDetailPanel, CanvasType.SecondCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.BuildingDetailPanel, CanvasType.SecondCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.TreasurePanel, CanvasType.SecondCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.TaskPanel, CanvasType.SecondCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.SettingPanel, CanvasType.SecondCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.PausePanel, CanvasType.SecondCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.ResurreecPanel, CanvasType.SecondCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.GameEndingScorePanel, CanvasType.SecondCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.RankingPanel, CanvasType.ThirdCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.ShopPanel, CanvasType.ThirdCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.UnlockBuildingPanel, CanvasType.ThirdCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.ExchangeCodeRewardPanel, CanvasType.ThirdCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.NickNameSettingPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.RankingRulePanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.RankingRewardPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.PropNotEnoughPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.ShopSecondSurePanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.NewPlayerGiftPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.UpgradeGiftPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.LimitTimeGiftPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.PropertyDisplayPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.FreeCheckPointGift, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.MonthCardGiftPanel, CanvasType.FourthCanvas);
        // Loaded right after the month card gift panel, with no pause between the two.
        LoadAndInitPanel(PanelType.MonthCardGiftRewardPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.SignPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.QuitGamePanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.ChangXiangGiftPanel, CanvasType.FourthCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.TreasureWinningPanel, CanvasType.FifthCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.VersionInfoPanel, CanvasType.FifthCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.MonthCardInfoPanel, CanvasType.FifthCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.AdvertisementRewardPanel, CanvasType.FifthCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.OrderReissueRewardPanel, CanvasType.FifthCanvas);
        yield return delayLoadSeconds;
        LoadAndInitPanel(PanelType.WaitForPanel, CanvasType.WaitForCanvas);
        // The guide object goes under canvasList[2], the third canvas, and starts hidden.
        GameObject uiGuideObj = ResourcesLoadManager.Instance.LoadUINormalPrefab("UIGuide");
        uiGuideObj.transform.SetParent(canvasList[2]);
        RectTransform uiGuideTran = uiGuideObj.GetComponent<RectTransform>();
        uiGuideTran.localPosition = Vector3.zero;
        uiGuideTran.localScale = Vector3.one;
        uiGuideObj.SetActive(false);
        //此处仅进行声音的初始化
        AudioManager.Instance.JustInit();
        // Set only after every panel is registered; a ShowPanel call made earlier may find no
        // dictionary entry and throw.
        isLoadComplete = true;
    }
    /// <summary>
    /// 加载界面预设体，设置本地位置，获取PanelBase之派生类并且调用其Init方法，最后放在字典里面并隐藏
    /// </summary>
    /// <param name="paneltype">界面预设体的名字</param>
    /// <param name="canvas">父亲枚举</param>
    private void LoadAndInitPanel(PanelType paneltype, CanvasType canvas)
    {
        // InitPanel runs while the object is still active, and the panel is hidden only
        // afterwards. Loading the same type twice throws in the dictionary Add.
        GameObject obj = ResourcesLoadManager.Instance.LoadUIPanelPrefab(paneltype);
        obj.transform.SetParent(m_CanvasList[canvas]);
        obj.transform.localPosition = Vector3.zero;
        // World rotation is reset, unlike position and scale, which are set locally on the
        // RectTransform.
        obj.transform.rotation = Quaternion.identity;
        obj.GetComponent<RectTransform>().localPosition = Vector3.zero;
        obj.GetComponent<RectTransform>().localScale = Vector3.one;
        PanelBase panelbase = obj.GetComponent<PanelBase>();
        panelbase.InitPanel();
        m_PanelDict.Add(paneltype, panelbase);
        obj.SetActive(false);
    }
    /// <summary>
    /// 显示界面，调用界面的基类里的显示方法 并且判断 是否需要压栈
    /// </summary>
    /// <param name="paneltype">ui类型</param>
    public void ShowPanel(PanelType paneltype)
    {
        // The panel's own ShowPanel runs first, and PrePanelType is captured before
        // CurrentPanelType changes.
        m_PanelDict[paneltype].ShowPanel();
        PrePanelType = CurrentPanelType;
        UIBackgroundMask.Instance.Show(paneltype);
        MainBgController.Instance.Show3DPanel(paneltype);

        if (IsNeedToPushStack(paneltype))
        {
            // Re-showing the type already on top returns here and skips the bar reparenting, focus
            // call and gift event below, although the panel itself has already been shown.
            if(panelStack.Count>0&& panelStack.Peek()==paneltype)
            {
                return;
            }
            panelStack.Push(paneltype);
        }
        // For a panel that is not stacked, the current type stays the top of the stack; with an
        // empty stack, Peek throws InvalidOperationException.
        CurrentPanelType = panelStack.Peek();
        //传递进入要显示的窗口类型方便UI顶部面板缩放至指定窗口背后
        ProppertyDisplayPanel.Instance.ChangeParent(paneltype);
        BottomParts.Instance.ChangeParent(paneltype);
        // Focus goes to the panel just shown, even when it was not pushed.
        m_PanelDict[paneltype].CurrentFocusPanel();
        switch (paneltype)
        {
            // Gift and purchase-confirm panels report a gift start to the ad interface; HidePanel
            // sends the matching end event.
            case PanelType.NewPlayerGiftPanel:
            case PanelType.LimitTimeGiftPanel:
            case PanelType.UpgradeGiftPanel:
            case PanelType.ChangXiangGiftPanel:
            case PanelType.ShopSecondSurePanel:
            case PanelType.MonthCardGiftPanel:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.GiftStart, null);
                break;
        }
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <param name="paneltype">要关闭的界面类型</param>
    public void HidePanel(PanelType paneltype)
    {
        m_PanelDict[paneltype].HidePanel();
        // Only a panel on top of the stack is popped; hiding one lower down leaves its type in the
        // stack. Peek throws on an empty stack.
        if (panelStack.Peek() == paneltype)
        {
            panelStack.Pop();
        }
        // Example: with Main, Shop and ShopSecondSure stacked, hiding ShopSecondSure pops it and
        // makes Shop current. It moves the mask, bars and 3D background to Shop, focuses Shop,
        // then sends the gift end event.
        if (panelStack.Count > 0)
        {
            PrePanelType = paneltype;
            CurrentPanelType = panelStack.Peek();
            UIBackgroundMask.Instance.Show(CurrentPanelType);
            //传递进入要显示的窗口类型方便UI顶部面板缩放至指定窗口背后
            ProppertyDisplayPanel.Instance.ChangeParent(CurrentPanelType);
            BottomParts.Instance.ChangeParent(CurrentPanelType);
            MainBgController.Instance.Show3DPanel(CurrentPanelType);
            m_PanelDict[CurrentPanelType].CurrentFocusPanel();
        }
        // The gift end event is sent whether or not the panel was popped.
        switch (paneltype)
        {
            case PanelType.NewPlayerGiftPanel:
            case PanelType.LimitTimeGiftPanel:
            case PanelType.UpgradeGiftPanel:
            case PanelType.ChangXiangGiftPanel:
            case PanelType.ShopSecondSurePanel:
            case PanelType.MonthCardGiftPanel:
                MonoSingletonBase<ADInterface>.Instance.SendPointType(ADPointType.GiftEnd, null);
                break;
        }
    }

    /// <summary>
    /// 是否需要压栈判断
    /// </summary>
    private bool IsNeedToPushStack(PanelType paneltype)
    {
        // Types not listed here, such as BottomPartsPanel, PropertyDisplayPanel and WaitForPanel,
        // are shown without being pushed, so they never become CurrentPanelType or a target of
        // Back.
        switch (paneltype)
        {
            case PanelType.MaininterfacePanel:
            case PanelType.CharacterDetailPanel:
            case PanelType.BuildingDetailPanel:
            case PanelType.TreasurePanel:
            case PanelType.GameUIPanel:
            case PanelType.SettingPanel:
            case PanelType.TaskPanel:
            case PanelType.PausePanel:
            case PanelType.ResurreecPanel:
            case PanelType.GameEndingScorePanel:
            case PanelType.NewPlayerGiftPanel:
            case PanelType.LimitTimeGiftPanel:
            case PanelType.UpgradeGiftPanel:
            case PanelType.UnlockBuildingPanel:
            case PanelType.RankingPanel:
            case PanelType.ChangXiangGiftPanel:
            case PanelType.PropNotEnoughPanel:
            case PanelType.NickNameSettingPanel:
            case PanelType.RankingRulePanel:
            case PanelType.RankingRewardPanel:
            case PanelType.ExchangeCodeRewardPanel:
            case PanelType.ShopPanel:
            case PanelType.TreasureWinningPanel:
            case PanelType.ShopSecondSurePanel:
            case PanelType.QuitGamePanel:
            case PanelType.FreeCheckPointGift:
            case PanelType.MonthCardGiftPanel:
            case PanelType.MonthCardGiftRewardPanel:
            case PanelType.SignPanel:
            case PanelType.VersionInfoPanel:
            case PanelType.MonthCardInfoPanel:
            case PanelType.AdvertisementRewardPanel:
            case PanelType.OrderReissueRewardPanel:
                return true;
            default:
                return false;
        }

    }
    /// <summary>
    /// 用于进入游戏时隐藏界面
    /// </summary>
    public void HideOthersWithoutGameUIPanel()
    {
        // Runs after 0.4 seconds through Invoke by method name.
        Invoke("IEDelayHideOthersWithoutGameUIPanel", 0.4f);
    }
    void IEDelayHideOthersWithoutGameUIPanel()
    {
        // Deactivates objects directly rather than through HidePanel, so the stack, the current
        // type and the ad events stay unchanged.
        foreach (PanelType paneltype in m_PanelDict.Keys)
        {
            if (paneltype != PanelType.GameUIPanel)
            {
                m_PanelDict[paneltype].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 显示所有界面
    /// </summary>
    public void ShowAllPanel()
    {
        foreach (PanelType paneltype in m_PanelDict.Keys)
        {
            // Activates every panel object directly, bypassing ShowPanel, so there are no stack,
            // mask or focus changes.
            m_PanelDict[paneltype].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 虚拟机后退一次
    /// </summary>
    public void Back()
    {
        // Back dispatches on the top of the stack and throws when the stack is empty. During play,
        // the game panel is answered by opening the pause panel.
        if (panelStack.Peek() == PanelType.GameUIPanel)
        {
            Instance.ShowPanel(PanelType.PausePanel);
        }
        else if (panelStack.Peek() == PanelType.UnlockBuildingPanel)
        {
            // The unlock panel is popped first, so the main interface is shown onto the stack
            // beneath it.
            Instance.HidePanel(PanelType.UnlockBuildingPanel);
            Instance.ShowPanel(PanelType.MaininterfacePanel);
        }
        else if (panelStack.Peek() == PanelType.MaininterfacePanel)
        {
            // Without an SDK channel, data is saved and the game exits at once; with a channel,
            // the quit confirmation panel is shown instead.
            if (PlatformSetting.Instance.ChannelType == SDKChannelName.None)
            {
                SingletonBase<PlayerData>.Instance.SaveData();
                PlatformSetting.Instance.ExitGame();
            }
            else
            {
                Instance.ShowPanel(PanelType.QuitGamePanel);
            }
        }
        else if (panelStack.Peek() == PanelType.GameEndingScorePanel)
        {
            Instance.HidePanel(PanelType.GameEndingScorePanel);
            Instance.ShowPanel(PanelType.MaininterfacePanel);
        }
        else
        {
            // Every other stacked panel handles back itself; QuitGamePanel, for example, hides
            // itself through HidePanel.
            m_PanelDict[panelStack.Peek()].Back();
        }
    }
    private void Update()
    {
        // Unity also reports the Android back button as Escape; isCanBack can suppress it.
        if (Input.GetKeyDown(KeyCode.Escape)&&isCanBack)
        {
            Back();
        }
        if (Input.GetKeyDown(KeyCode.Pause))
        {
        }
    }

}
