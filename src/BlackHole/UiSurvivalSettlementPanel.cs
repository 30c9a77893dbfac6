/*
 * Shows the result of a survival match for a rank given by the caller and pays that rank's coins
 * and experience from the RewardXing config. When a player is passed in, it names the player who
 * ate the local player. Awake only sets up buttons and ad listeners and pays nothing; ShowResult
 * must run afterwards to show the panel and set coinAward. A later successful Ads_DoubleCoinAward
 * event pays coinAward once more, while Ads_ContinueGame restarts play on the current scene.
 */
using SoulEngine;
using SoulEngine.UI;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace BlackHole
{
    public class UiSurvivalSettlementPanel : UiPanel
    {
        public Text TitleLab;
        public Text BeEatLab;
        public Text RankLab;
        public Text RewardLab;
        public Text Lab_Glod;
        public Button Btn_Continue;
        public Button Btn_LookAt;
        public Button Btn_Return;

        /// <summary>
        /// Coins paid by ShowResult; the double ad repays this amount. It stays 0 until ShowResult
        /// runs, or when the rank has no config row, so an earlier ad success adds nothing.
        /// </summary>
        public int coinAward;
        bool adsDoneState;

        protected override void Awake()
        {
            base.Awake();
            TitleLab = UIComponents["Lab_Title"] as Text;
            BeEatLab = UIComponents["Lab_BeEat"] as Text;
            RankLab = UIComponents["Lab_Rank"] as Text;
            RewardLab = UIComponents["Lab_Xing"] as Text;
            Lab_Glod = UIComponents["Lab_Glod"] as Text;
            Btn_LookAt = UIComponents["Btn_LookAt"] as Button;
            Btn_Continue = UIComponents["Btn_Continue"] as Button;
            Btn_Return = UIComponents["Btn_Return"] as Button;

            // Grouped as (ad not ready on one of the three listed channels) or ads config 0.
            // Either case hides the double button and pulls continue up to -351.
            if (!Singleton<AdsManager>.Instance.AdsReady(Singleton<AdsManager>.Instance.jiagnlifanbei) && (Singleton<SDKManager>.Instance.GetChannelName() == "tencent1" || Singleton<SDKManager>.Instance.GetChannelName() == "huawei" || Singleton<SDKManager>.Instance.GetChannelName() == "vivo")
                || (Singleton<SDKManager>.Instance.GetAdsConfig() == 0))
            {
                Btn_LookAt.gameObject.SetActive(false);
                Btn_Continue.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -351);
            }
            else
            {
                Singleton<SDKManager>.Instance.Event("show_double");
                Btn_LookAt.gameObject.SetActive(true);
                AnimMgr.Enlarge(Btn_LookAt.transform, 1.2f, 0.5f);
                Btn_Continue.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -473);
            }

            // Hidden after the position is set; the 1.5 second delayed call below reveals continue
            // with its animation, while return stays hidden.
            Btn_Continue.gameObject.SetActive(false);
            Btn_Return.gameObject.SetActive(false);

            this.gameObject.Invoke(1.5f, () => {
                Btn_Continue.gameObject.SetActive(true);
                AnimMgr.Enlarge(Btn_Continue.transform, 1, 0.5f);
            });

            EventControl.AddListener<string, bool>(this, "Ads_DoubleCoinAward", AdsDone);
            EventControl.AddListener<string, bool>(this, "Ads_ContinueGame", AdsContinueDone);

            Singleton<SDKManager>.Instance.Event("show_champian");
            HoleDataMgr.UserData.lastOperate = "last_gameover";
        }

        public override void BtnClick(GameObject btn)
        {
            base.BtnClick(btn);
            // With no ready ad, the network tip shows and the click ends here; otherwise the
            // result comes back later through Ads_DoubleCoinAward.
            if (btn.name == "Btn_LookAt")
            {
                Singleton<SDKManager>.Instance.Event("tap_double");
                if (!Singleton<AdsManager>.Instance.AdsReady(Singleton<AdsManager>.Instance.jiagnlifanbei))
                {
                    PanelRoot.TipsPanel.NewChildPanel<UiTipsNetPanel>("UI/UiTips/UiTipsNetPanel").Show();
                    return;
                }
                Singleton<AdsManager>.Instance.ShowAds(Singleton<AdsManager>.Instance.jiagnlifanbei);
            }

            if (btn.name == "Btn_Continue")
            {
                Singleton<SDKManager>.Instance.EventID(30000);
                // Inside the loading callback this panel is closed first. The menu view is then
                // shown, and the interstitial ad plays once PlayGameCount exceeds 1.
                PanelRoot.PopPanel.GetChildPanel<UiLoadingPanel>().Set(CommonData.CurMapId, CommonData.GameMode, 10, () =>
                {
                    Close(false);
                    CommonData.ResultBackToMain = true;
                    PanelRoot.WinPanel.GetChildPanel<UIMenuView>().Show();
                    if (HoleDataMgr.UserData.PlayGameCount > 1)
                    {
                        Singleton<AdsManager>.Instance.ShowAds(Singleton<AdsManager>.Instance.shipinchaping);
                    } });
                SceneManager.LoadScene("game");
            }
        }

        void AdsDone(string name, bool state)
        {
            // Pays at most once per panel, and only when the ad reports success.
            if (!adsDoneState && state)
            {
                adsDoneState = true;
                CommonData.ClickDoubleAward = true;
                Btn_LookAt.gameObject.SetActive(false);
                Btn_Continue.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -351);
                HoleDataMgr.UserData.DoubleCoinAwardCount++;
                HoleDataMgr.UserData.CurCoin += coinAward;
                PanelRoot.TipsPanel.NewChildPanel<UiTipsCoinPanel>("UI/UiTips/UiTipsCoinPanel").Init("+" + coinAward);
            }
        }
        void AdsContinueDone(string name, bool state)
        {
            if (!state)
            {
                return;
            }
            CommonData.SetGameOver(false);
            UnitySingleton<SceneMgr>.Instance.ResetScene();
            UnitySingleton<SceneMgr>.Instance.FollowCamera.ActiveGrey(false);
            CloseImmediate();
            CommonData.IsTryLockMap = false;
            CommonData.IsTryUsingSkin = false;
            CommonData.ResultBackToMain = false;
            CommonData.ClickDoubleAward = false;
            SceneManager.LoadScene(CommonData.SceneName);
            // A new loading panel is created from its prefab path. Its callback opens the play
            // panel and dispatches GameStart.
            PanelRoot.PopPanel.NewChildPanel<UiLoadingPanel>("UI/UiLoading/UiLoadingPanel").Set(CommonData.CurMapId, CommonData.GameMode, 2, () =>
            {
                PanelRoot.WinPanel.NewChildPanel<UiPlayPanel>("UI/UiPlay/UiPlayPanel").Show();
                EventControl.Dispatch(this, "GameStart", 2);
            }); 
        }

        /// <summary>
        /// rank is one-based. For rank 3 with a player, WinCount resets, RewardXing["3"] is read,
        /// title text 51003 is used and the eaten message shows. For rank 1, WinCount grows, 51004
        /// is used and the message is hidden.
        /// </summary>
        public void ShowResult(int rank,BasePlayer player = null)
        {
            Singleton<SDKManager>.Instance.RankResult(rank.ToString());
            Show();
            coinAward = 0;
            CommonData.PlayMapGameCount++;
            if (!CommonData.IsTryLockMap)
            {
                CommonData.PlaySkinGameCount++;
            }
            HoleDataMgr.UserData.PlayGameCount++;
            HoleDataMgr.UserData.LastRank = rank;

            if (rank > 1)
                HoleDataMgr.UserData.WinCount = 0;
            else
                HoleDataMgr.UserData.WinCount++;

            RankLab.text = rank.ToString();
            string rankStr = rank.ToString();
            // Column 1 is experience and column 2 is coins. A rank with no row leaves the reward
            // labels unchanged and coinAward at 0.
            if (ConfigMgr.RewardXing.ContainsKey(rankStr))
            {
                coinAward = int.Parse(ConfigMgr.RewardXing[rankStr][2]);
                RewardLab.text = string.Format("+{0}{1}", ConfigMgr.RewardXing[rankStr][1], MultiLanguageMgr.GetText(51001));
                Lab_Glod.text = string.Format("+{0}{1}", coinAward, MultiLanguageMgr.GetText(51002));
                HoleDataMgr.UserData.CurCoin += coinAward;
                HoleDataMgr.UserData.CurExp += int.Parse(ConfigMgr.RewardXing[rankStr][1]);
            }

            if (rank > 1)
            {
                TitleLab.text = MultiLanguageMgr.GetText(51003);

                if (player != null)
                {
                    // Rich text: the player's name is drawn at size 60 in their hole color,
                    // trimmed and prefixed with # inside the color tag, between text ids 20010 and
                    // 20011.
                    string eatMsg = string.Format("{0}<color=#{1}><size=60>{2}</size></color>{3}", MultiLanguageMgr.GetText(20010), player.HoleColor.Trim(), player.PlayerName, MultiLanguageMgr.GetText(20011));
                    BeEatLab.text = eatMsg;
                }
                else
                {
                    BeEatLab.gameObject.SetActive(false);
                }
            }
            else
            {
                TitleLab.text = MultiLanguageMgr.GetText(51004);
                BeEatLab.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Removes the ad listeners registered in Awake with this panel as owner.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            EventControl.RemoveListener(this);
        }
    }
}
