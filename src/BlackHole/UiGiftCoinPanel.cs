/*
 * Free coins for a rewarded ad ("jinbi"): each view gives 100 coins, at most
 * CommonData.FreeCoinCount a day; the menu's button then rests for a while (ResetCoin).
 */
namespace BlackHole
{
    using DG.Tweening;
    using SoulEngine;
    using SoulEngine.UI;
    using UnityEngine;

    public class UiGiftCoinPanel : UiPanel
    {
        private const int Award = 100;

        public Transform Tr_bg;

        protected override void Awake()
        {
            base.Awake();
            Tr_bg = UIComponents["Tr_bg"] as Transform;
            // This listens for the rewarded-ad result that AdsController dispatches as
            // Ads_FreeCoin. OnDestroy removes this panel's listeners.
            EventControl.AddListener<string, bool>(this, "Ads_FreeCoin", AdsFreeCoinDone);
        }

        public override void Show()
        {
            base.Show();
            // Each time the panel is shown, it starts from zero scale and grows to 1 in 0.3 s with
            // an overshoot (OutBack).
            Tr_bg.localScale = Vector3.zero;
            Tr_bg.DOScale(1, 0.3f).SetEase(Ease.OutBack);
        }

        public override void BtnClick(GameObject btn)
        {
            base.BtnClick(btn);
            if (btn.name == "Btn_Close" || btn.name == "Btn_Bg0")
            {
                Close();
            }
            if (btn.name == "Btn_Watch")
            {
                // When no ad is ready, the network tip is shown and the panel stays open.
                // Otherwise the reward comes later through AdsFreeCoinDone.
                if (!AdsManager.Instance.AdsReady(AdsManager.Instance.jinbi))
                {
                    PanelRoot.TipsPanel.NewChildPanel<UiTipsNetPanel>("UI/UiTips/UiTipsNetPanel").Show();
                    return;
                }
                AdsManager.Instance.ShowAds(AdsManager.Instance.jinbi);
            }
        }

        private void AdsFreeCoinDone(string name, bool state)
        {
            // Only an ad watched to the end, while under the daily cap, pays. For example, with a
            // cap of 3 and GiftCoinCount at 2, it pays and the count becomes 3; after that, views
            // give nothing. The panel closes either way.
            if (state && HoleDataMgr.UserData.GiftCoinCount < CommonData.FreeCoinCount)
            {
                HoleDataMgr.UserData.GiftCoinCount++;
                HoleDataMgr.UserData.CurCoin += Award;
                UnitySingleton<SceneMgr>.Instance.Record();
                PanelRoot.TipsPanel.NewChildPanel<UiTipsCoinPanel>("UI/UiTips/UiTipsCoinPanel").Init("+" + Award);
                EventControl.Dispatch(this, "CoinUpdate");
                EventControl.Dispatch(this, "ResetCoin");
            }
            Close();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            EventControl.RemoveListener(this);
        }
    }
}
