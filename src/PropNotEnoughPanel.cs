/*
 * Handles a shortage of a prop: ReduceOrShow spends the prop when there is enough and otherwise
 * opens this panel for the missing amount, and InitData sets the title, icon and buttons for that
 * shortage. An Energy shortage offers an exchange for keys through ExchangeOnClick, which adds
 * exactly the missing amount and then runs the optional callback; other types may offer a treasure
 * button instead. InitData must run before ExchangeOnClick, since the exchange reads the type,
 * amount and key cost that InitData stores.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PropNotEnoughPanel : PanelBase {
    public static PropNotEnoughPanel Instance;

    public GameObject openTreasureBtn;
    public GameObject exchangeBtn;
    public Text titleText;
    public Text propCountText;
    public Text keyCountText;
    public Image propIconImage;
    private int keyCount;
    private int lackPropCount;
    private PropType lackPropType;
    /// <summary>
    /// Runs only after a successful key exchange; ReduceOrShow never passes one, so it is null on
    /// that path.
    /// </summary>
    private System.Action Callback;
    private int exchangeRate1 = 40;
    private int exchangeRate2 = 500;

    public override void InitPanel() {
        Instance = this;
        base.InitPanel();
    }

    public void InitData(int propCount, PropType type, System.Action e = null) {
        Callback = e;
        lackPropType = type;
        lackPropCount = propCount;
        titleText.text = GetTitleName();
        propCountText.text = propCount.ToString();
        propIconImage.sprite = SpriteManager.Instance.GetSpriteByName(SingletonBase<PropTypeData>.Instance.GetPropIconName((int)type));
        if(type == PropType.Energy) {
            openTreasureBtn.SetActive(false);
            exchangeBtn.SetActive(true);
            // Key cost uses integer division: up to 40 costs 1 key, while 1000 costs 1000/40 −
            // 1000/500 = 25 − 2 = 23.
            if(propCount <= exchangeRate1) {
                keyCount = 1;
            } else {
                keyCount = propCount / exchangeRate1 - propCount / exchangeRate2;
            }
            keyCountText.text = keyCount.ToString();
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Coin_Less, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
        } else {
            // Non-energy shortages show the treasure button only once the enter-treasure guide
            // state is set; their exchange button is hidden, and keyCount keeps its previous
            // value.
            if(SingletonBase<PlayerData>.Instance.GetUIGuideEnterTreasureState()) {
                openTreasureBtn.SetActive(true);
            } else {
                openTreasureBtn.SetActive(false);
            }
            exchangeBtn.SetActive(false);
            if(type == PropType.Crystal) {
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Power_Less, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
            }
        }
    }

    /// <summary>
    /// 花费道具：够则扣除并返回 true；不够则打开本界面（差多少补多少）并返回 false
    /// </summary>
    public static bool ReduceOrShow(PropType type, int needCount) {
        // Example: having 30 and needing 100 opens the panel for 70 and deducts nothing, while
        // equal counts are deducted; Instance must already be set by InitPanel.
        int haveCount = SingletonBase<PlayerData>.Instance.GetPropNum(type);
        if(haveCount < needCount) {
            Instance.InitData(needCount - haveCount, type);
            UIManager.Instance.ShowPanel(PanelType.PropNotEnoughPanel);
            return false;
        }
        SingletonBase<PlayerData>.Instance.ReducePropNum(type, needCount);
        return true;
    }

    private string GetTitleName() {
        switch(lackPropType) {
            // These four upgrade props share one fixed title; any other type uses its name from
            // PropTypeData.
            case PropType.Magnet:
            case PropType.Shield:
            case PropType.Aircraft:
            case PropType.DoubleEnergy:
                return "升级道具不足";
            default:
                return SingletonBase<PropTypeData>.Instance.GetName((int)lackPropType) + "不够";
        }
    }

    public override void ShowPanel() {
        base.ShowPanel();
    }

    public override void HidePanel() {
        base.HidePanel();
    }

    public override void Back() {
        base.Back();
        CloseOnClick();
    }

    public void CloseOnClick() {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.PropNotEnoughPanel);
    }

    public void OpenTreasureOnClick() {
        AudioManager.Instance.PlaySound(SoundName.ButtonClick);
        UIManager.Instance.HidePanel(PanelType.PropNotEnoughPanel);
        UIManager.Instance.ShowPanel(PanelType.TreasurePanel);
    }

    public void ExchangeOnClick() {
        // The panel is hidden first, so when keys fall short the shop opens in its place and no
        // props or callback are given.
        UIManager.Instance.HidePanel(PanelType.PropNotEnoughPanel);
        if(SingletonBase<PlayerData>.Instance.GetPropNum(PropType.Key) < keyCount) {
            UIManager.Instance.ShowPanel(PanelType.ShopPanel);
        } else {
            SingletonBase<PlayerData>.Instance.ReducePropNum(PropType.Key, keyCount);
            SingletonBase<PlayerData>.Instance.AddPropNum(lackPropType, lackPropCount);
            if(Callback != null) {
                Callback();
            }
            if(lackPropType == PropType.Energy) {
                CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Coin_LessBuy, "Level", SingletonBase<PlayerData>.Instance.GetScoreMultiple().ToString());
            }
        }
    }
}
