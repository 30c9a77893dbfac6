/*
 * Offers an option for 100 coins, with an ad that grants 100 coins when the balance is short.
 * ShowHoleAds stores an optional callback and calls Show. Show displays the current skin and sets
 * the pay and ad buttons from the coin balance, the ad award count and ad readiness. Closing or
 * paying hides the panel and then invokes the callback, and paying also sets
 * CommonData.ChangeHoleInit. The ad result arrives on "Ads_BigHole", adds coins and re-enables
 * paying, but leaves the panel open without calling the callback.
 */
using SoulEngine.UI;
using PanelLayer = SoulEngine.UI.PanelLayer;
using UnityEngine;
using System;
using BlackHole;
using UnityEngine.UI;
using SoulEngine;
using DG.Tweening;

public class UiHoleAdsPanel : UiPanel
{
    #region Fields
    
    public Image Img_Skin;
    public Transform Tr_bg;
    public Button Btn_Using;
    public Button Btn_Pay;

    /// <summary>
    /// Supplied by ShowHoleAds and invoked after Hide on close or pay. A null value is skipped.
    /// </summary>
    Action callback;
    #endregion

    #region MonoBehaviour
    protected override void Awake()
    {
        base.Awake();

        Img_Skin = UIComponents["Img_Skin"];
        Tr_bg = UIComponents["Tr_bg"];
        Btn_Using = UIComponents["Btn_Using"];
        Btn_Pay = UIComponents["Btn_Pay"];

        EventControl.AddListener<string, bool>(this, "Ads_BigHole", AdsDone);
    }
    public void ShowHoleAds(Action _callback = null)
    {        
        callback = _callback;
        Show();
    }

    public override void Show()
    {
        base.Show();
        Tr_bg.localScale = new Vector3(0, 0, 0);
        Tr_bg.DOScale(1, 0.3f).SetEase(Ease.OutBack);

        GameObject skinRes;
        // Skin ids below 6 load a prefab named by the id itself. Higher ids take the prefab name
        // from column 7 of their skin config row.
        if (HoleDataMgr.UserData.CurSkin < 6)
        {
            skinRes = Resources.Load<GameObject>("Prefabs/UiSkins/" + HoleDataMgr.UserData.CurSkin);
        }
        else
        {
            string[] temp = ConfigMgr.SkinConfig[HoleDataMgr.UserData.CurSkin.ToString()];
            skinRes = Resources.Load<GameObject>("Prefabs/UiSkins/" + temp[7]);
        }

        Img_Skin.sprite = skinRes.GetComponent<Image>().sprite;
        Img_Skin.SetNativeSize();

        // The buttons are first reset to the payable state, so nothing carries over from an
        // earlier Show, and the checks below then turn off what does not apply.
        Btn_Pay.enabled = true;
        Btn_Pay.transform.Find("Obj_PayDisable").gameObject.SetActive(false);
        Btn_Pay.transform.Find("Obj_pay").gameObject.SetActive(true);
        Btn_Using.gameObject.SetActive(true);

        // Under 100 coins, paying is blocked by disabling the Button component and swapping the
        // visible child objects.
        if (HoleDataMgr.UserData.CurCoin < 100)
        {
            Btn_Pay.enabled = false;
            Btn_Pay.transform.Find("Obj_PayDisable").gameObject.SetActive(true);
            Btn_Pay.transform.Find("Obj_pay").gameObject.SetActive(false);
        }

        // The ad button stays only when coins are below 100, fewer than 2 awards have been taken
        // and the kaijubianda ad is ready. Example: 80 coins with 1 award and a ready ad keeps it,
        // while 80 coins with 2 awards hides it.
        if (HoleDataMgr.UserData.CurCoin >= 100 || HoleDataMgr.UserData.HoleBigAwardCount >= 2 
            || !AdsManager.Instance.AdsReady(AdsManager.Instance.kaijubianda))
        {
            Btn_Using.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Public
    public override void BtnClick(GameObject btn)
    {
        base.BtnClick(btn);
        if (btn.name == "Btn_Close" || btn.name == "Btn_Bg0")
        {
            CommonData.HoleBigClose++;
            Log.Info(" Btn_Close ============= " + CommonData.HoleBigClose);
            Singleton<SDKManager>.Instance.Event("sizeup_close");
            Hide();
            if(callback != null)
                callback();
            
        }

        if (btn.name == "Btn_Using")//广告看完奖励100
        {
            // Readiness is checked again on click, since it can change after Show. If the ad is
            // not ready, the network tip opens instead.
            if (!AdsManager.Instance.AdsReady(AdsManager.Instance.kaijubianda))
            {
                PanelRoot.TipsPanel.NewChildPanel<UiTipsNetPanel>("UI/UiTips/UiTipsNetPanel").Show();
                return;
            }

            AdsManager.Instance.ShowAds(AdsManager.Instance.kaijubianda);
        }
        if (btn.name == "Btn_Pay")
        {
            CommonData.ChangeHoleInit = true;
            // The only thing stopping a purchase under 100 coins is Btn_Pay being disabled in
            // Show.
            HoleDataMgr.UserData.CurCoin -= 100;
            EventControl.Dispatch(this, "CoinUpdate");

            Singleton<SDKManager>.Instance.Event("sizeup_show");
            Singleton<SDKManager>.Instance.Event("sizeup_coins");
            Hide();
            if (callback != null)
                callback();
        }
    }


    #endregion

    #region Private
    /// <summary>
    /// On success this counts the award, adds 100 coins, hides the ad button and switches the pay
    /// button back on. On failure nothing changes and the panel stays open.
    /// </summary>
    void AdsDone(string name, bool state)
    {
        if (state)
        {
            Singleton<SDKManager>.Instance.Event("sizeup_show");
            Singleton<SDKManager>.Instance.Event("sizeup_video");

            HoleDataMgr.UserData.HoleBigAwardCount += 1;
            HoleDataMgr.UserData.CurCoin += 100;
            PanelRoot.TipsPanel.NewChildPanel<UiTipsCoinPanel>("UI/UiTips/UiTipsCoinPanel").Init("+100");
            EventControl.Dispatch(this, "CoinUpdate");
            Btn_Using.gameObject.SetActive(false);

            Btn_Pay.enabled = true;
            Btn_Pay.transform.Find("Obj_PayDisable").gameObject.SetActive(false);
            Btn_Pay.transform.Find("Obj_pay").gameObject.SetActive(true);
        }
    }
    #endregion

    #region needWrite functions

    #endregion
}
