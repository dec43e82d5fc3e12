/*
 * Builds the shop grid once at init from the AndroidShopData row count, creating one ShopItem per
 * row with ids starting at 1. It hides the new-player gift tile when that gift state is set.
 * Showing and hiding the panel toggles the property bar's shop button and sends analytics points.
 */
using UnityEngine;
using PayBuild;

public class ShopPanel : PanelBase
{
    public static ShopPanel Instance;
    public Transform shopItemList;
    public GameObject newPlayerGiftItem;

    public override void InitPanel()
    {
        Instance = this;
        base.InitPanel();
        InitItem();
    }

    void InitItem()
    {
        // The 7 is overwritten at once by the table's row count.
        int count = 7;
        count = SingletonBase<AndroidShopData>.Instance.GetDataRow();
        for (int i = 0; i < count; i++)
        {
            GameObject go = ResourcesLoadManager.Instance.LoadUIItemPrefab("ShopItem");
            // Ids are 1-based, so loop index i becomes row i+1.
            go.GetComponent<ShopItem>().Init(i + 1);
            go.transform.SetParent(shopItemList);
            // Three tiles per row, 230 apart around x 0, in rows at y 245, -115 and -475; i 4
            // lands at (0, -115). Index 9 and above get no position.
            if (i < 3)
                go.transform.localPosition = new Vector3((i - 1) * 230, 245, 0);
            else if (i < 6)
                go.transform.localPosition = new Vector3((i - 4) * 230, -115, 0);
            else if (i < 9)
            {
                go.transform.localPosition = new Vector3((i - 7) * 230, -475, 0);
                // Index 8 is row 9, which ShopItem opens as the new-player gift panel; it is
                // stored in newPlayerGiftItem and hidden when the gift state is true.
                if(i == 8)
                {
                    if (SingletonBase<PlayerData>.Instance.GetNewPlayerGiftState())
                        go.SetActive(false);
                    newPlayerGiftItem = go;
                }
            }
            UIDotweenEffect uiDotweenItem = go.GetComponent<UIDotweenEffect>();
            // Staggers each tile's entrance animation by 0.05 s per index.
            uiDotweenItem.delayTime = 0.05f * i;
        }
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        ProppertyDisplayPanel.Instance.shopBtnObj.SetActive(false);
        ADInterface.Instance.SendPointType(ADPointType.ShopStart);
    }

    public override void HidePanel()
    {
        base.HidePanel();
        ProppertyDisplayPanel.Instance.shopBtnObj.SetActive(true);
        ADInterface.Instance.SendPointType(ADPointType.ShopEnd);
    }

    /// <summary>
    /// Back closes the panel the same way as the close button.
    /// </summary>
    public override void Back()
    {
        base.Back();
        CloseOnClick();
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.CloseBtClick);
        UIManager.Instance.HidePanel(PanelType.ShopPanel);
    }
}
