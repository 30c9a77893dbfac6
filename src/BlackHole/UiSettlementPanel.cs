/*
 * Shows the end-of-round ranking: it fills up to seven rows from the player pool, finds the local
 * player by name, and pays that rank's coins and experience into saved user data as soon as the
 * panel wakes. A rewarded ad can then pay the same coin amount a second time through the
 * Ads_DoubleCoinAward event, at most once per panel. The continue button appears after a delay and
 * loads the game scene, then returns to the menu. An Ads_ContinueGame event instead restarts play
 * on the current scene. Listeners added in Awake are removed in OnDestroy.
 */
using SoulEngine;
using SoulEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace BlackHole
{
    public class UiSettlementPanel : UiPanel
    {
        public Button Btn_LookAt;
        public Button Btn_Continue;
        public Button Btn_Return;
        /// <summary>
        /// Coins paid for the local player's rank in ShowPlayersRank; the double-reward ad adds
        /// this same amount again. It stays 0 when the local player is not among the first seven
        /// rows.
        /// </summary>
        int coinAward;
        /// <summary>
        /// Set once a double reward has been paid, so repeated successful ad callbacks cannot add
        /// coins again.
        /// </summary>
        bool adsDoneState;
        /// <summary>
        /// Experience per rank, indexed by zero-based row: first place gets 20 and seventh gets 1.
        /// The seven entries match the seven-row limit in ShowPlayersRank.
        /// </summary>
        int[] xingArray = new int[] { 20, 10, 5, 2, 2, 1, 1 };

        protected override void Awake()
        {
            base.Awake();
            Btn_LookAt = UIComponents["Btn_LookAt"] as Button;
            Btn_Continue = UIComponents["Btn_Continue"] as Button;
            // Continue and return start hidden; only continue is revealed later, by the delayed
            // call below.
            Btn_Continue.gameObject.SetActive(false);
            Btn_Return = UIComponents["Btn_Return"] as Button;
            Btn_Return.gameObject.SetActive(false);

            // By operator precedence this reads as (ad not ready and channel is one of the three
            // listed) or ads config is 0, and either case hides the double button. Otherwise the
            // button shows, is animated and reported as shown.
            if(!Singleton<AdsManager>.Instance.AdsReady(Singleton<AdsManager>.Instance.jiagnlifanbei) && (Singleton<SDKManager>.Instance.GetChannelName()=="tencent1" || Singleton<SDKManager>.Instance.GetChannelName() == "huawei" || Singleton<SDKManager>.Instance.GetChannelName() == "vivo")
                || (Singleton<SDKManager>.Instance.GetAdsConfig() == 0))
            {
                Btn_LookAt.gameObject.SetActive(false);
                // Moves continue up into the slot the hidden double button leaves; AdsDone uses
                // the same -390 position after the reward is paid.
                Btn_Continue.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -390);
            }
            else
            {
                Singleton<SDKManager>.Instance.Event("show_double");
                Btn_LookAt.gameObject.SetActive(true);
                AnimMgr.Enlarge(Btn_LookAt.transform, 1.2f, 0.5f);
                Btn_Continue.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -518.7f);                
            }

            // Continue stays hidden for 1.5 seconds after the panel wakes, then appears with an
            // enlarge animation.
            this.gameObject.Invoke(1.5f, () => {
                Btn_Continue.gameObject.SetActive(true);
                AnimMgr.Enlarge(Btn_Continue.transform, 1, 0.5f);
            });

            // Rank rewards are paid here, right away and before any ad; the listeners below only
            // handle later ad results.
            ShowPlayersRank();
            EventControl.AddListener<string, bool>(this, "Ads_DoubleCoinAward", AdsDone);
            EventControl.AddListener<string, bool>(this, "Ads_ContinueGame", AdsContinueDone);

            Singleton<SDKManager>.Instance.Event("show_classic");
            HoleDataMgr.UserData.lastOperate = "last_gameover";
        }

        /// <summary>
        /// Branches on the clicked object's name, and no two branches test the same name, so at
        /// most one action runs per click.
        /// </summary>
        public override void BtnClick(GameObject btn)
        {
            base.BtnClick(btn);
            if (btn.name == "Btn_Share")
                Log.Debug("分享奖励翻倍");
            if (btn.name == "Btn_LookAt")
            {
                Singleton<SDKManager>.Instance.Event("tap_double");
                // If the double ad is not ready at tap time, the network tip panel opens and
                // nothing else happens. The coins themselves arrive only through the
                // Ads_DoubleCoinAward event.
                if (!Singleton<AdsManager>.Instance.AdsReady(Singleton<AdsManager>.Instance.jiagnlifanbei))
                {

                    Debug.LogError("Unity ======= " + Singleton<AdsManager>.Instance.AdsReady(Singleton<AdsManager>.Instance.jiagnlifanbei).ToString());
                    PanelRoot.TipsPanel.NewChildPanel<UiTipsNetPanel>("UI/UiTips/UiTipsNetPanel").Show();
                    return;
                }
                Singleton<AdsManager>.Instance.ShowAds(Singleton<AdsManager>.Instance.jiagnlifanbei);
            }

            if (btn.name == "Btn_Continue")
            {
                Singleton<SDKManager>.Instance.EventID(30000);
                // The loading panel is set up first and the game scene loaded after it. Its
                // callback flags a return to main, shows the menu view and closes this panel.
                PanelRoot.PopPanel.GetChildPanel<UiLoadingPanel>().Set(CommonData.CurMapId, CommonData.GameMode, 10, () =>
                {
                    CommonData.ResultBackToMain = true;
                    PanelRoot.WinPanel.GetChildPanel<UIMenuView>().Show();
                    // PlayGameCount was already incremented by ShowPlayersRank, so after the first
                    // match it equals 1 and the interstitial is skipped; from the second match on
                    // it plays.
                    if (HoleDataMgr.UserData.PlayGameCount > 1)
                    {
                        Singleton<AdsManager>.Instance.ShowAds(Singleton<AdsManager>.Instance.shipinchaping);
                    }
                    CloseImmediate();
                });
                SceneManager.LoadScene("game");
            }
        }

        /// <summary>
        /// Pays coinAward a second time only on a successful ad and only if no double was paid yet.
        /// Example: a rank worth 30 coins gave 30 in ShowPlayersRank, and a successful ad adds
        /// another 30, for 60 in total.
        /// </summary>
        void AdsDone(string name, bool state)
        {
            Debug.LogError("  name ==============  " + name+ " ,  coinAward === " + coinAward);
            if (!adsDoneState && state)
            {
                adsDoneState = true;
                CommonData.ClickDoubleAward = true;
                Btn_LookAt.gameObject.SetActive(false);
                Btn_Continue.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -390);
                HoleDataMgr.UserData.DoubleCoinAwardCount++;
                HoleDataMgr.UserData.CurCoin += coinAward;
                PanelRoot.TipsPanel.NewChildPanel<UiTipsCoinPanel>("UI/UiTips/UiTipsCoinPanel").Init("+" + coinAward);
            }
        }
        /// <summary>
        /// A failed ad changes nothing. A successful one restarts play instead of going to the
        /// menu: game over is cleared, the scene and camera grey reset, trial and reward flags
        /// cleared, and the current scene reloaded. The loading callback then opens the play panel
        /// and dispatches GameStart.
        /// </summary>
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
            PanelRoot.PopPanel.GetChildPanel<UiLoadingPanel>().Set(CommonData.CurMapId, CommonData.GameMode, 2, () =>
            {
                PanelRoot.WinPanel.NewChildPanel<UiPlayPanel>("UI/UiPlay/UiPlayPanel").Show();
                EventControl.Dispatch(this, "GameStart", 2);
            });
        }


        /// <summary>
        /// Treats the pool's order as the ranking, so index i is rank i+1. The counters are bumped
        /// and coinAward is reset before the loop, so each showing counts as one game even when the
        /// local player is not listed.
        /// </summary>
        void ShowPlayersRank()
        {
            HoleDataMgr.UserData.PlayGameCount++;
            coinAward = 0;
            CommonData.PlayMapGameCount++;
            if (!CommonData.IsTryLockMap)
            {
                CommonData.PlaySkinGameCount++;
            }

            // Default title, kept when the local player is not in the first seven rows.
            gameObject.GetTextByName("Lab_Title").text = "吃鸡狂魔";
            Transform itemGrids = transform.GetChildByName("Tr_ItemGrid");
            for (int i = 0; i < PlayerPool.GetPlayers().Count; i++)
            {
                // The grid only has rows named 0 to 6; players past the seventh are skipped.
                if (i < 7)
                {
                    Transform trans = itemGrids.Find(i + string.Empty);
                    BasePlayer player = PlayerPool.GetPlayers()[i];
                    trans.GetTextByName("LabName").text = player.PlayerName;
                    trans.GetTextByName("LabName").color = player.SkinColor;
                    trans.GetTextByName("LabScore").text = player.Score.ToString();
                    trans.GetTextByName("LabScore").color = player.SkinColor;

                    // The local player is matched by display name against the saved user name.
                    if (player.PlayerName == HoleDataMgr.UserData.UserName)
                    {
                        // Title text id is 50001 plus the zero-based rank; third place (i = 2)
                        // uses 50003.
                        gameObject.GetTextByName("Lab_Title").text = MultiLanguageMgr.GetText(50001 + i);

                        // The best score is saved only when not playing a trial of a locked map.
                        if (!CommonData.IsTryLockMap)
                        {
                            HoleDataMgr.UserData.SetMaxScore(player.Score, CommonData.CurMapId);
                        }
                        HoleDataMgr.UserData.LastRank = i + 1;

                        // Any finish below first resets the win streak; first place extends it.
                        if (i > 0)
                            HoleDataMgr.UserData.WinCount = 0;
                        else
                            HoleDataMgr.UserData.WinCount++;

                        int xing = xingArray[i];
                        // Coins come from column 2 of the RewardXing row keyed by the one-based
                        // rank, such as "3" for third; int.Parse throws if that cell is not a
                        // whole number.
                        string coin = ConfigMgr.RewardXing[(i + 1) + ""][2];
                        gameObject.GetTextByName("Lab_Xing").text = string.Format("+{0}{1}", xing, MultiLanguageMgr.GetText(51001));
                        gameObject.GetTextByName("Lab_Glod").text = string.Format("+{0}{1}", coin, MultiLanguageMgr.GetText(51002));
                        coinAward = int.Parse(coin);
                        HoleDataMgr.UserData.CurCoin += coinAward;
                        HoleDataMgr.UserData.CurExp += xing;
                        Singleton<SDKManager>.Instance.EventResult(HoleDataMgr.UserData.Level + "", (i + 1) + "");
                        Singleton<SDKManager>.Instance.RankResult((i + 1) + "");
                        // Analytics score bands are 1000 and up, 900–999, 800–899, 600–799,
                        // 300–599, 100–299, and everything lower. For example, 850 sends score_800
                        // and 700 sends score_600.
                        if (player.Score >= 1000)
                        {
                            Singleton<SDKManager>.Instance.Event("score_1000");
                        }
                        else if (player.Score >= 900 && player.Score < 1000)
                        {
                            Singleton<SDKManager>.Instance.Event("score_900");
                        }
                        else if (player.Score >= 800 && player.Score < 900)
                        {
                            Singleton<SDKManager>.Instance.Event("score_800");
                        }
                        else if (player.Score >= 600 && player.Score < 800)
                        {
                            Singleton<SDKManager>.Instance.Event("score_600");
                        }
                        else if (player.Score >= 300 && player.Score < 600)
                        {
                            Singleton<SDKManager>.Instance.Event("score_300");
                        }
                        else if (player.Score >= 100 && player.Score < 300)
                        {
                            Singleton<SDKManager>.Instance.Event("score_100");
                        }
                        else
                        {
                            Singleton<SDKManager>.Instance.Event("score_0");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the double flag and removes every listener this panel registered with itself as
        /// owner in Awake.
        /// </summary>
        protected override void OnDestroy()
        {
            adsDoneState = false;
            base.OnDestroy();
            EventControl.RemoveListener(this);
        }
    }
}
