/*
 * Settings screen that restores saved sound, music and graphics quality into its toggles, and lays
 * out only the setting rows that player data marks visible. It shows about and more-games buttons
 * according to platform flags. Toggle callbacks write volume straight to AudioManager and quality
 * to PlayerData. The quality is copied to QualitySetting and player data saved only when the panel
 * closes through Back or CloseOnClick. It also redeems exchange codes: after removing dashes and
 * spaces and lowercasing, a code is accepted only if it is 14 letters or digits, passes
 * ExchangeCodeTool.CheckExchangeCode and fails the player-has-code check.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SettingPanel : PanelBase
{
    //窗口其他组件
    public GameObject goCloseBtn;
    public GameObject goMoreBtn;
    public GameObject goAboutBtn;

    public Text gameNameText;
    public Text companyNameText;
    public Text teleText;
    public Toggle musicToggle;
    public Toggle soundToggle;
    public Toggle qualityLowToggle;
    public Toggle qualityMidToggle;
    public Toggle qualityHighToggle;
    public Transform[] itemArray;
    /// <summary>
    /// Quality level read from PlayerData, or the device default from QualitySetting when none is
    /// saved.
    /// </summary>
    DeviceQualityLevel curQualityLevel;
    public InputField exchangeInputField;
    public Text HintText;
    /// <summary>
    /// 初始化
    /// </summary>
    public override void InitPanel()
    {
        base.InitPanel();
        InitData();

    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    void InitData()
    {
        InitQualityLevel();
        // SoundOnCLick and MusicOnCLick use 0.001 for off, so a volume at or below 0.001 shows its
        // toggle as off.
        float tempSoundVolume = SingletonBase<PlayerData>.Instance.GetSoundVolume();
        AudioManager.Instance.SoundVolume = tempSoundVolume;
        soundToggle.isOn = tempSoundVolume > 0.001f ? true : false;
        float tempMusicVolume = SingletonBase<PlayerData>.Instance.GetMusicVolume();
        AudioManager.Instance.MusicVolume = tempMusicVolume;
        musicToggle.isOn = tempMusicVolume > 0.001f ? true : false;

        // Rows are laid out after the toggles are set.
        InitPanelIten();


        gameNameText.text = PlatformSetting.Instance.AppName;
        // The phone and company lines are hidden whatever the platform flags say.
        teleText.gameObject.SetActive(false);
        companyNameText.gameObject.SetActive(false);
        goAboutBtn.SetActive(PlatformSetting.Instance.ShowAboutInfo);
        goMoreBtn.SetActive(PlatformSetting.Instance.ShowMoreGame);

        // With both buttons shown they sit 120 units either side of centre; when only one is shown
        // it is centred.
        if(PlatformSetting.Instance.ShowAboutInfo && PlatformSetting.Instance.ShowMoreGame)
        {

            goAboutBtn.transform.localPosition = new Vector3(-120, 0, 0);
            goMoreBtn.transform.localPosition = new Vector3(120, 0, 0);

        }else if (PlatformSetting.Instance.ShowAboutInfo)
        {

            goAboutBtn.transform.localPosition = Vector3.zero;

        }else if (PlatformSetting.Instance.ShowMoreGame)
        {

            goMoreBtn.transform.localPosition = Vector3.zero;

        }
    }

    /// <summary>
    /// 初始化设置条目
    /// </summary>
    void InitPanelIten()
    {
        // Each state entry maps by index to itemArray, and 0 hides that row; itemArray needs at
        // least as many entries as the state array.
        int[] isShowArray = SingletonBase<PlayerData>.Instance.GetSettingItemState();
        int index = 0;
        for(int i = 0; i < isShowArray.Length; i++)
        {
            if(isShowArray[i] == 0)
            {
                itemArray[i].gameObject.SetActive(false);
            }
            else
            {
                itemArray[i].gameObject.SetActive(true);
                // Visible rows stack down from y 350 in steps of 135, counting only shown rows, so
                // hidden rows leave no gap; states {1,0,1} place rows 0 and 2 at 350 and 215.
                itemArray[i].localPosition = Vector3.up * (350 - index * 135);
                // The animation delay uses the raw index i, so a hidden row still pushes later
                // rows back by 0.05 s.
                itemArray[i].GetComponent<UIDotweenEffect>().delayTime = 0.4f + 0.05f*i;
                index++;
            }
        }
    }

    void InitQualityLevel()
    {
        curQualityLevel = SingletonBase<PlayerData>.Instance.GetQualityLevel();
        // Null means no saved choice; the device default is saved so later opens reuse it.
        if (curQualityLevel == DeviceQualityLevel.Null)
        {
            curQualityLevel = SingletonBase<QualitySetting>.Instance.GetQualityLevel();
            SingletonBase<PlayerData>.Instance.SetQualityLevel(curQualityLevel);
        }
        // Only the toggle matching the level is switched on; any other level leaves all three
        // toggles untouched.
        if (curQualityLevel == DeviceQualityLevel.Low)
        {
            qualityLowToggle.isOn = true;
        }
        else if(curQualityLevel == DeviceQualityLevel.Middle)
        {
            qualityMidToggle.isOn = true;
        }
        else if (curQualityLevel == DeviceQualityLevel.High)
        {
            qualityHighToggle.isOn = true;
        }

    }

    /// <summary>
    /// 音效开关按钮，
    /// </summary>
    public void SoundOnCLick()
    {
        // On maps to volume 100 and off to 0.001, the same near-zero value InitData reads as off.
        if (soundToggle.isOn)
        {
            AudioManager.Instance.SoundVolume = 100f;
        }
        else
        {
            AudioManager.Instance.SoundVolume = 0.001f;
        }
    }

    /// <summary>
    /// 音乐开关按钮，
    /// </summary>
    public void MusicOnCLick()
    {
        if (musicToggle.isOn)
            AudioManager.Instance.MusicVolume = 100f;
        else
            AudioManager.Instance.MusicVolume = 0.001f;
    }
    /// <summary>
    /// 画面质量设置
    /// </summary>
    public void QualityLowOnCLick()
    {
        // Writes only while this toggle is on; turning it off stores nothing.
        if (qualityLowToggle.isOn)
        {
            SingletonBase<PlayerData>.Instance.SetQualityLevel(DeviceQualityLevel.Low);

        }
    }

    /// <summary>
    /// 画面质量设置
    /// </summary>
    public void QualityMidCLick()
    {
        if (qualityMidToggle.isOn)
        {
            SingletonBase<PlayerData>.Instance.SetQualityLevel(DeviceQualityLevel.Middle);

        }
    }

    /// <summary>
    /// 画面质量设置
    /// </summary>
    public void QualityHighOnCLick()
    {
        if (qualityHighToggle.isOn)
        {
            SingletonBase<PlayerData>.Instance.SetQualityLevel(DeviceQualityLevel.High);
        }
    }

    /// <summary>
    /// Stores the language choice in PlayerData.
    /// </summary>
    public void ChoseChinese()
    {
        SingletonBase<PlayerData>.Instance.SetLanguageType(LanguageType.Chinese);
    }
    public void ChoseEnglish()
    {
        SingletonBase<PlayerData>.Instance.SetLanguageType(LanguageType.English);
    }

    /// <summary>
    /// 显示
    /// </summary>
    public override void ShowPanel()
    {
        base.ShowPanel();
        ADInterface.Instance.SendPointType(ADPointType.SettingStart);
    }

    public override void HidePanel()
    {
        base.HidePanel();
        ADInterface.Instance.SendPointType(ADPointType.SettingEnd);
    }

    /// <summary>
    /// 重写返回方法
    /// </summary>
    public override void Back()
    {
        // After base.Back it repeats CloseOnClick's steps: it copies the chosen quality into
        // QualitySetting, saves, plays the close sound and returns to the main screen.
        base.Back();
        curQualityLevel = SingletonBase<PlayerData>.Instance.GetQualityLevel();
        SingletonBase<QualitySetting>.Instance.CurDeviceQualityLevel = curQualityLevel;
        SingletonBase<PlayerData>.Instance.SaveData();
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.SettingPanel);
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
    }

    /// <summary>
    /// 关闭按钮方法
    /// </summary>
    public void CloseOnClick()
    {
        // Quality chosen through the toggles reaches QualitySetting only here and in Back.
        curQualityLevel = SingletonBase<PlayerData>.Instance.GetQualityLevel();
        SingletonBase<QualitySetting>.Instance.CurDeviceQualityLevel = curQualityLevel;
        SingletonBase<PlayerData>.Instance.SaveData();
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.SettingPanel);
        UIManager.Instance.ShowPanel(PanelType.MaininterfacePanel);
    }
    /// <summary>
    /// 更多游戏按钮方法
    /// </summary>
    public void MoreOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        PlatformSetting.Instance.MoreGame();
    }

    /// <summary>
    /// 关于按钮方法
    /// </summary>
    public void AboutOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        PlatformSetting.Instance.AboutInfo();
    }


    /// <summary>
    /// Accepts only lowercase ASCII letters and digits; ExchangeEvent lowercases first, so
    /// uppercase input still passes.
    /// </summary>
    bool CheckInputWordIsOK(char word)
    {
        if (word >= 'a' && word <= 'z')
            return true;
        if(word >= '0' && word <= '9')
            return true;
        return false;
    }

    void ShowDisableKeyHint()
    {
        HintText.text = "兑换码无效或已被使用";
        HintText.gameObject.SetActive(true);
        // Restarting the coroutine keeps the hint visible for 0.8 s after the latest failure
        // rather than the first.
        StopCoroutine("HideDisableKeyHintIE");
        StartCoroutine("HideDisableKeyHintIE");
    }

    void HideDisableKeyHint()
    {
        HintText.gameObject.SetActive(false);
    }

    IEnumerator HideDisableKeyHintIE()
    {
        yield return new WaitForSeconds(0.8f);
        HideDisableKeyHint();
    }

    void ExchangeEvent()
    {
        string exchangeCode = exchangeInputField.text;
        // Dashes and spaces are removed before checking, so a code typed in groups like abcd-efgh
        // is checked as abcdefgh.
        exchangeCode = exchangeCode.Replace("-", string.Empty);
        exchangeCode = exchangeCode.Replace(" ", string.Empty);
        exchangeCode = exchangeCode.ToLower();
        // The first character outside a-z and 0-9 shows the hint and stops.
        for (int i = 0; i < exchangeCode.Length; i++)
        {
            if(!CheckInputWordIsOK(exchangeCode[i]))
            {
                ShowDisableKeyHint();
                return;
            }
        }

        // These defaults make any length other than 14, including an empty code, fail because
        // typeResult stays false.
        bool typeResult = false;
        bool playerHasCode = true;
        if (exchangeCode.Length == 14)
        {
            typeResult = ExchangeCodeTool.CheckExchangeCode(exchangeCode);
            playerHasCode = ExchangeCodeTool.CheckPlayerHasGetOneTypeCode(exchangeCode);
        }

        // Success needs a valid code and a false result from the player-has-code check.
        if (typeResult == false || playerHasCode == true)
        {
            ShowDisableKeyHint();
        }else
        {
            // Clears the field and hint, opens the reward panel, then records the code in
            // PlayerData and saves.
            exchangeInputField.text = string.Empty;
            HideDisableKeyHint();
            UIManager.Instance.ShowPanel(PanelType.ExchangeCodeRewardPanel);
            SingletonBase<PlayerData>.Instance.AddExchangeCode(exchangeCode);
            SingletonBase<PlayerData>.Instance.SaveData();
        }

    }

    public void ExchangeOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        ExchangeEvent();
    }

}
