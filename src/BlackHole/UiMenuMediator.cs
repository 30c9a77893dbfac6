/*
 * Runs the main menu's logic for UiMenuPanel. It builds the hole model shown in the menu scene,
 * decides which reward buttons appear, rolls trial-map and trial-skin offers, paces feature ads,
 * and handles the remove-ads purchase and the link reward. The panel adds this component in its
 * own Awake and calls it from Show, from button clicks and from events; Panel is cast once to
 * reach the panel's widgets. Most decisions read and write shared state in HoleDataMgr.UserData
 * and CommonData, and results go out through EventControl events and the SDK and ads singletons.
 * InitHoleSkin must have run before ActiveChangeSkinPanel, because that method touches Skin.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;
using SoulEngine;
using SoulEngine.UI;
using SoulEngine.Action;
using SoulEngine.Net;

namespace BlackHole
{
    public class UiMenuMediator : UiMediator
    {
        /// <summary>
        /// Typed view of the base Panel, set once in Awake; every widget access in this class goes
        /// through it.
        /// </summary>
        public UiMenuPanel UiMenuPanel;
        /// <summary>
        /// Hole model currently shown in the menu scene; it is null until the first InitHoleSkin
        /// and is replaced on each later call.
        /// </summary>
        public HoleSkin Skin;
        public string Bedge;
        public int tempSkinId;

        protected override void Awake()
        {
            base.Awake();

            UiMenuPanel = (UiMenuPanel) Panel;

            // Purchase results arrive through the "Pay" event; the listener is keyed to this
            // component and removed in OnDestroy.
            EventControl.AddListener<bool, string>(this, "Pay", RemoveAds_Callback);
        }

        protected override void Start()
        {
            base.Start();
            // Shifts the top-anchored widgets with ScreenAdapter, then runs the daily login
            // bookkeeping once per menu creation.
            ScreenAdapter.Instance.ChangeTopAnchor(UiMenuPanel.UserExpPanel.transform, 0);
            ScreenAdapter.Instance.ChangeTopAnchor(UiMenuPanel.ObjAnchorRightUp.transform, 0);

            LoginCount();
            
        }
    
        /// <summary>
        /// Rebuilds the hole from a skin id: the trial skin when isTryUsingSkin is true, otherwise
        /// the player's current skin. The old model is destroyed first so the scene controller
        /// keeps a single hole; Unity removes it at the end of the frame, after the new one has
        /// been created.
        /// </summary>
        public void InitHoleSkin(bool isTryUsingSkin = false)
        {
            int skinId = isTryUsingSkin ? CommonData.TryUsingSkinId : HoleDataMgr.UserData.CurSkin;
            if (Skin != null)
            {
                Destroy(Skin.gameObject);
            }
            GameObject hole = UnityExtend.CreateLocalChild(UiMenuPanel.ScenesController.gameObject, GetHolePrefab(skinId));
            Skin = hole.AddComponent<HoleSkin>();
            Skin.Change(skinId);
        }
        
        /// <summary>
        /// Loads the prefab under Prefabs/Hole named in column 6 of the skin config row, keyed by
        /// the id as a string. A missing id is logged before that lookup.
        /// </summary>
        private static GameObject GetHolePrefab(int index)
        {
            if (!ConfigMgr.SkinConfig.ContainsKey(index.ToString()))
            {
                Log.Error("load hole error..." + index);
            }
            return Resources.Load<GameObject>("Prefabs/Hole/" + ConfigMgr.SkinConfig[index.ToString()][6]);
        }

    

        /// <summary>
        /// true opens the skin panel and hides the hole. false closes the panel, rebuilds the hole
        /// from the saved current skin (dropping any preview) and clears the new-skin tag. The last
        /// line needs Skin to have been built already.
        /// </summary>
        public void ActiveChangeSkinPanel(bool state)
        {
            if (state)
            {
                Panel.GetChildPanel<UiSkinPanel>().Show();
            }
            else
            {
                Panel.GetChildPanel<UiSkinPanel>().Hide();
                InitHoleSkin();
                UiMenuPanel.ClearNewSkinTag();
            }
            Skin.gameObject.SetActive(!state);
        }

        /// <summary>
        /// Builds a day stamp as two-digit year × 10000 + month × 100 + day from an invariant
        /// M/d/yy string, so the number reads as yyMMdd. When it differs from the stored stamp, the
        /// per-day counters reset, the login count rises by one and the link reward is offered
        /// again. A second call on the same day changes nothing, and skin unlocking runs either
        /// way.
        /// </summary>
        private static void LoginCount()
        {
            var now = DateTime.Now;
            var date = now.ToString("M/d/yy", System.Globalization.CultureInfo.InvariantCulture);
            var parts = date.Split('/');
            int day = int.Parse(parts[2]) * 10000 + int.Parse(parts[0]) * 100 + int.Parse(parts[1]);
            int lastLogDay = HoleDataMgr.UserData.LoignTime;

            if (lastLogDay != day)
            {
                HoleDataMgr.UserData.GiftCoinCount = 0;
                HoleDataMgr.UserData.DoubleCoinAwardCount = 0;
                HoleDataMgr.UserData.LoignTime = day;
                HoleDataMgr.UserData.LoignCount++;
                HoleDataMgr.UserData.IsExistLinkReward = true;

                HoleDataMgr.UserData.HoleBigAwardCount = 0;
            }
            HoleDataMgr.UnLockNewSkinAndNotice();
            
        }

        /// <summary>
        /// Hides every child of the button grid, then turns the free-coin and free-skin buttons
        /// back on by their own rules; the share button stays off.
        /// </summary>
        public void RandomEnableActiveBtn()
        {
            UnityExtend.HideAllChild(UiMenuPanel.Tr_BtnsGrid);
            bool isHasFreeSkin = HoleDataMgr.UserData.IsGetSkin(CommonData.WatchAdsSkin);
            
            UiMenuPanel.Btn_Share.gameObject.SetActive(false);

            // && binds tighter than ||. So free coin is hidden when its ad isn't ready on one of
            // the three listed channels, when today's GiftCoinCount has reached FreeCoinCount, or
            // when the ads config is 0. Otherwise it is shown and a show event is reported.
            if (!Singleton<AdsManager>.Instance.AdsReady(Singleton<AdsManager>.Instance.jinbi) &&
                (Singleton<SDKManager>.Instance.GetChannelName() == "tencent1" ||
                 Singleton<SDKManager>.Instance.GetChannelName() == "huawei" || Singleton<SDKManager>.Instance.GetChannelName() == "vivo")
                    || HoleDataMgr.UserData.GiftCoinCount >= CommonData.FreeCoinCount ||  Singleton<SDKManager>.Instance.GetAdsConfig() == 0)
            {
                UiMenuPanel.Btn_FreeCoin.gameObject.SetActive(false);
            }
            else
            {
                UiMenuPanel.Btn_FreeCoin.gameObject.SetActive(true);
                Singleton<SDKManager>.Instance.Event("show_freecoins");
            }

            // Free skin is hidden once the ad skin is owned, when its ad isn't ready on the listed
            // channels, or when the ads config is 0.
            if (
                isHasFreeSkin || 
                (!Singleton<AdsManager>.Instance.AdsReady(Singleton<AdsManager>.Instance.getSkinAds) &&
            (Singleton<SDKManager>.Instance.GetChannelName() == "tencent1" ||
            Singleton<SDKManager>.Instance.GetChannelName() == "huawei" || Singleton<SDKManager>.Instance.GetChannelName() == "vivo")) || Singleton<SDKManager>.Instance.GetAdsConfig()==0)
            {
                UiMenuPanel.Btn_FreeSkin.gameObject.SetActive(false);
            }
            else
            {
                UiMenuPanel.Btn_FreeSkin.gameObject.SetActive(true);
                Singleton<SDKManager>.Instance.Event("show_freeskin");
            }
            
            
        }
        
        /// <summary>
        /// Offers a random locked map for trial on each even, nonzero PlayMapGameCount (2, 4, 6…).
        /// It does so only if a locked map exists and its ad is ready; otherwise nothing happens.
        /// </summary>
        public void TryPlayLockMap()
        {
            List<int> lockMapList = HoleDataMgr.UserData.GetLockMapList();

            Debug.Log(" PlayMapGameCount  ==== " + CommonData.PlayMapGameCount);
            Debug.Log("lockMapList.Count  === " + lockMapList.Count);
               
            if (lockMapList.Count > 0 && CommonData.PlayMapGameCount > 0 && CommonData.PlayMapGameCount %2 == 0 && Singleton<AdsManager>.Instance.AdsReady(Singleton<AdsManager>.Instance.ditushiwan))
            {
                int index = lockMapList[Random.Range(0, lockMapList.Count)];
                    UiMenuPanel.NewChildPanel<UiTryPlayMapPanel>("UI/UiMenu/SecondPanel/UiTryPlayMapPanel").ShowTryPlayMap(index);
            }
        }

        /// <summary>
        /// Stores the clicked map and clears the trial-skin flag. For a bought map, it then offers
        /// a random locked skin on every third nonzero PlaySkinGameCount (3, 6, 9…) when the ad is
        /// ready. Returns true when the offer panel opened, which MapClick uses to hold back
        /// starting the level.
        /// </summary>
        public bool TryUsingLockSkin(int mapId)
        {
            UiMenuPanel.ClickMapId = mapId;
            CommonData.IsTryUsingSkin = false;
            bool isShow = false;
            List<int> lockSkinList = HoleDataMgr.UserData.GetLockSkinList();

            Debug.Log(" PlaySkinGameCount ==== " + CommonData.PlaySkinGameCount);
            Debug.Log(" lockSkinList ==== " + lockSkinList.Count);

            

            if (HoleDataMgr.UserData.IsBuyCity(mapId) && lockSkinList.Count > 0 && CommonData.PlaySkinGameCount > 0 && CommonData.PlaySkinGameCount % 3 == 0 && Singleton<AdsManager>.Instance.AdsReady(Singleton<AdsManager>.Instance.pifushiwan) )
            {
                Debug.Log(" 弹出试玩皮肤界面 ==== ");
                isShow = true;
                int index = lockSkinList[Random.Range(0, lockSkinList.Count)];
                UiMenuPanel.NewChildPanel<UiGiftSkinPanel>("UI/UiMenu/SecondPanel/UiGiftSkinPanel")
                    .Init(mapId, index, "pifushiwan");
                
            }
            
            return isShow;
        }

        /// <summary>
        /// Counts skin and mode button presses; the third press shows the feature ad and resets the
        /// count, so presses 3, 6 and 9 show ads. UiMenuPanel.Show also resets this count.
        /// </summary>
        public void CheckAdsSkinModel()
        {
            CommonData.ClickSkinModelCount++;
            if (CommonData.ClickSkinModelCount == 3)
            {
                CommonData.ClickSkinModelCount = 0;
                Singleton<AdsManager>.Instance.ShowAds(Singleton<AdsManager>.Instance.gongnengjian);
            }
        }

        #region 去除广告逻辑

        // 去除广告
        public void RemoveAds()
        {
            Singleton<SDKManager>.Instance.Pay("hole0002", "去除广告", "18", string.Empty);
        }


        /// <summary>
        /// Handles every "Pay" result. Only a success whose text is "hole0002" or "1" sets
        /// RemoveAds, hides the button and calls SceneMgr.Record; any other result is ignored.
        /// </summary>
        public void RemoveAds_Callback(bool isSuccess, string text)
        {
            Log.Debug("去广告：" + text);
            if (isSuccess)
            {
                if (text == "hole0002" || text == "1")
                {
                    HoleDataMgr.UserData.RemoveAds = 1;
                    UiMenuPanel.Btn_RemoveAds.SetActive(false);
                    UnitySingleton<SceneMgr>.Instance.Record();
                }
            }
        }
        #endregion

        public void WXLinkReward()
        {
            // The link flag is cleared before GoWechatApp runs. The 100-coin grant, the button
            // hide, the tip and CoinUpdate all happen inside its callback, and CoinUpdate
            // refreshes the coin label in UIPlayerInfoPanel.
            HoleDataMgr.UserData.IsExistLinkReward = false;
            UnitySingleton<WechatAdsManager>.Instance.GoWechatApp(() =>
            {
                UiMenuPanel.Btn_Link.gameObject.SetActive(false);
                HoleDataMgr.UserData.CurCoin += 100;
                PanelRoot.TipsPanel.NewChildPanel<UiTipsCoinPanel>("UI/UiTips/UiTipsCoinPanel").Init("+100");
                EventControl.Dispatch(this, "CoinUpdate");
            });
        }
        
        /// <summary>
        /// Decides whether a big-hole ad panel runs before a game. After more than one played game,
        /// and while HoleBigClose is under 2, it returns false only when coins are under 100 and
        /// either the ad isn't ready or two big-hole awards were taken today. With 100 coins or
        /// more it returns true; before that threshold it returns false.
        /// </summary>
        public bool CheckBigHole()
        {
            bool isBigHole = false;
            Log.Info("000000 === " + CommonData.HoleBigClose);
            Log.Info("111111 === " + HoleDataMgr.UserData.HoleBigAwardCount);
            
            if (HoleDataMgr.UserData.PlayGameCount > 1 && CommonData.HoleBigClose < 2 )
            {
                if (!Singleton<AdsManager>.Instance.AdsReady(Singleton<AdsManager>.Instance.kaijubianda) && HoleDataMgr.UserData.CurCoin < 100 ||
                    HoleDataMgr.UserData.HoleBigAwardCount >= 2 &&HoleDataMgr.UserData.CurCoin < 100)
                {
                    isBigHole = false;
                    Log.Info("222222 === " + isBigHole);
                }
                else
                {
                    isBigHole = true;
                    Log.Info("333333 === " + isBigHole);
                }
                
            }
          
            return isBigHole;
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Drops every EventControl listener registered with this component.
            EventControl.RemoveListener(this);
        }

        
    }
}
