/*
 * Skin selection panel. On Show it records the last operation, dispatches an ads event, pops
 * Tr_Skin open, resets the scroll content to its top, and refreshes the items. The first refresh
 * builds one item per skin config entry. Later refreshes update every item and dispatch "Skin_Tag"
 * saying whether any unowned skin is affordable. Closing dispatches "ModelChoose" with true.
 */
using BlackHole;
using DG.Tweening;
using SoulEngine;
using SoulEngine.UI;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang;

public class UiSkinPanel : UiPanel
{
    public Transform Tr_Skin;
    public GameObject Obj_ballItem;
    public GameObject Obj_OwnlGrid;
    public GameObject Obj_locklGrid;

    private RectTransform RectTr_Content;
    private ScrollRect ScrlRect_skin;

    private bool adsCanOpen;
    private List<UiSkinItem> skinItemList = new List<UiSkinItem>();

    protected override void Awake()
    {
        base.Awake();
        adsCanOpen = true;

        Tr_Skin = UIComponents["Tr_Skin"] as Transform;
        Obj_ballItem = UIComponents["Obj_ballItem"] as GameObject;
        Obj_OwnlGrid = UIComponents["Obj_OwnlGrid"] as GameObject;
        Obj_locklGrid = UIComponents["Obj_locklGrid"] as GameObject;
        RectTr_Content = transform.GetChildByName("RectTr_Content").GetComponent<RectTransform>();
        ScrlRect_skin = transform.GetChildByName("ScrlRect_skin").GetComponent<ScrollRect>();
    }

    public override void Show()
    {
        base.Show();

        HoleDataMgr.UserData.lastOperate = "last_skin";

        EventControl.Dispatch(this, "AdsBtn", Singleton<AdsManager>.Instance.dianjipifu);

        Tr_Skin.localScale = new Vector3(0, 0, 0);
        Tr_Skin.DOScale(1, 0.3f).SetEase(Ease.OutExpo);

        // Forcing a canvas update brings the layout up to date before the content position is
        // reset to the top.
        Canvas.ForceUpdateCanvases();
        RectTr_Content.anchoredPosition = new Vector2(0, 0);
        RefreshItem();
    }


    public void RefreshItem()
    {
        // The first refresh only builds items and does not dispatch "Skin_Tag". That dispatch
        // happens on later calls.
        if (skinItemList == null || skinItemList.Count <= 0)
        {
            // Rows are looked up by the keys "0" through Count - 1, so config keys must run
            // consecutively from 0. The first six items go into the owned grid and the rest into
            // the locked grid.
            for (int i = 0; i < ConfigMgr.SkinConfig.Count; i++)
            {
                GameObject parentObj;
                if (i < 6)
                {
                    parentObj = Obj_OwnlGrid;
                }
                else
                {
                    parentObj = Obj_locklGrid;
                }
                GameObject itemObj = parentObj.CreateLocalChild(Obj_ballItem);
                itemObj.SetActive(true);
                UiSkinItem itemScript = itemObj.AddComponent<UiSkinItem>();
                itemScript.enabled = true;
                // The item's id comes from column 0 of the row, so it need not equal i.
                itemScript.id = int.Parse(ConfigMgr.SkinConfig[i.ToString()][0]);
                itemScript.Init(this);
                skinItemList.Add(itemScript);
            }
            // The content height is fixed at 1600 whatever the number of items.
            SetScrollGrid();
        }
        else
        {
            var isSkinRedPoint = false;
            foreach (UiSkinItem itemScript in skinItemList)
            {
                itemScript.RefreshItem();
                int price = int.Parse(ConfigMgr.SkinConfig[itemScript.id.ToString()][4]);
                // A skin raises the red point when it is not owned and the player's coins reach
                // its price in column 4. For example, a price of 500 with 600 coins sets the flag.
                if (!HoleDataMgr.UserData.IsGetSkin(itemScript.id) && HoleDataMgr.UserData.CurCoin >= price)
                {
                    isSkinRedPoint = true;
                }
            }
            EventControl.Dispatch(this, "Skin_Tag", isSkinRedPoint);
        }
    }

    /// <summary>
    /// Forwards the switch to each built item, and does nothing before the first refresh has
    /// created them.
    /// </summary>
    public void SwitchSkin()
    {
        if (skinItemList != null && skinItemList.Count > 0)
        {
            foreach (var skinItem in skinItemList)
            {
                skinItem.SwitchSkin();
            }
        }
    }

    private void SetScrollGrid()
    {
        RectTr_Content.sizeDelta = new Vector2(0, 1600);
    }

    public override void BtnClick(GameObject btn)
    {
        base.BtnClick(btn);

        if (btn.name == "Btn_Bg0" || btn.name == "Btn_Close")
        {
            Close(false);
            EventControl.Dispatch(this, "ModelChoose", true);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Drops every event listener registered with this panel as owner, so events no longer
        // reach a destroyed object.
        EventControl.RemoveListener(this);
    }
}
