/*
 * Asks the player to buy a map with coins. ShowUnLockMap stores the map id and callback, then
 * reads the price from column 4 of that map's scene config row and displays it. It styles the
 * unlock button green or grey depending on whether the balance covers the price, then calls Show,
 * which builds the question text from the map id. Unlocking deducts the price, adds the city,
 * saves through SceneMgr.Record, runs the callback and hides the panel. With too few coins the
 * click only logs.
 */
using SoulEngine.UI;
using PanelLayer = SoulEngine.UI.PanelLayer;
using UnityEngine;
using System;
using BlackHole;
using UnityEngine.UI;
using SoulEngine;
using DG.Tweening;

public class UiUnlockMapPanel : UiPanel
{
    public GameObject Obj_bg;

    public Text Label_Coin;
    public Text Lab_desc;
    public Text Lab_unlock;

    public GameObject Obj_green;
    public GameObject Obj_grey;
    /// <summary>
    /// Price parsed in ShowUnLockMap. The click handler compares against this stored value, not the
    /// config.
    /// </summary>
    int costCoin;
    /// <summary>
    /// Map id from ShowUnLockMap, also used as the offset for text id 11001+index and for analytics
    /// event 70000+index.
    /// </summary>
    int index;
    Action callback;
    protected override void Awake()
    {
        base.Awake();

        Label_Coin = transform.GetTextByName("Label_Coin");
        Lab_desc = transform.GetTextByName("Lab_desc");

        Obj_bg = UIComponents["Obj_bg"];
              
        Obj_green = UIComponents["Obj_green"];
        Obj_grey = UIComponents["Obj_grey"];

        Lab_unlock = UIComponents["Lab_unlock"];
    }
    
    public override void Show()
    {
        base.Show();

        Obj_bg.transform.localScale = new Vector3(0, 0, 0);
        Obj_bg.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack);

        // Example: index 3 joins text 11201, text 11004 and a question mark.
        Lab_desc.text = MultiLanguageMgr.GetText(11201) + MultiLanguageMgr.GetText(11001 + index) + "？";
    }

    public void ShowUnLockMap(int id, Action _callback = null)
    {
        index = id;
        callback = _callback;
        // int.Parse throws if column 4 is not an integer.
        costCoin = int.Parse(ConfigMgr.ScenesConfig[id.ToString()][4]);
        Label_Coin.text = costCoin.ToString();

        // Only the look changes here and the button stays clickable, so the click handler checks
        // the balance again.
        if (HoleDataMgr.UserData.CurCoin < costCoin)
        {
            Obj_green.SetActive(false);
            Obj_grey.SetActive(true);
            Lab_unlock.GetComponent<Outline>().enabled = false;
        }
        else
        {
            Obj_green.SetActive(true);
            Obj_grey.SetActive(false);
            Lab_unlock.GetComponent<Outline>().enabled = true;
        }
        Show();
    }

    public override void BtnClick(GameObject btn)
    {
        base.BtnClick(btn);
        if (btn.name == "Btn_Close" || btn.name == "Btn_Bg0")
        {
            Close();
        }
        if (btn.name == "Btn_Unlock")
        {
            // Record runs after the coin deduction and AddCity, so the save includes both, and the
            // callback runs before Hide.
            if(HoleDataMgr.UserData.CurCoin >= costCoin)
            {
                Singleton<SDKManager>.Instance.EventID(70000 + index);
                HoleDataMgr.UserData.CurCoin -=  costCoin;
                EventControl.Dispatch(this, "CoinUpdate");

                HoleDataMgr.UserData.AddCity(index, true);

                UnitySingleton<BlackHole.SceneMgr>.Instance.Record();
                
                if (callback != null)
                    callback();
                Hide();
              
            }
            else
            {
                Debug.LogError("金币不足 == " + index);
            }
        }
    }
    #region needWrite functions

    protected override void OnDestroy()
    {
        base.OnDestroy();
        EventControl.RemoveListener(this);
    }
    #endregion
}
