/*
 * Main menu screen. Awake fetches the widgets from UIComponents by name, adds a UiMenuMediator and
 * subscribes to menu events. Show resets per-visit flags, rebuilds the hole, refreshes buttons and
 * tags, and may raise offers. Button presses are routed by GameObject name to child panels or
 * mediator calls. A map click or level choice flows through MapClick, ChooseLevel and GameStart,
 * which loads the map scene and opens the play UI once loading finishes. Shared state lives in
 * HoleDataMgr.UserData and CommonData, and listeners are removed in OnDestroy.
 */
using SoulEngine;
using SoulEngine.Action;
using SoulEngine.UI;
using SoulEngine.Net;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

namespace BlackHole
{
    /// <summary>
    /// 主界面
    /// </summary>
    public class UiMenuPanel : UiPanel
    {
        public UiMenuMediator Mediator;
        public InputField InputName;
        public GameObject UserExpPanel;
        public Image ImageSkinTag;
        public Text UnLockCountLabel;
        public GameObject Obj_ModeTag1, Obj_ModeTag2;
        public GameObject ObjAnchorRightUp;
        public Transform Tr_BtnsGrid;
        public Button Btn_Share, Btn_FreeCoin, Btn_FreeSkin,Btn_Link;
        public GameObject Btn_RemoveAds;
        
        public Text Lab_RemoveAds;
        protected float tweenTime = 0.5f;
        /// <summary>
        /// Map id last clicked, set by the mediator's TryUsingLockSkin.
        /// </summary>
        public int ClickMapId;

        /// <summary>
        /// Gate for interstitials raised by the AdsBtn event; it stays false while a shown ad's
        /// cooldown runs.
        /// </summary>
        public bool isAdsOpen;
        /// <summary>
        /// Menu scene controller taken from SceneMgr; the mediator parents the hole model under it.
        /// </summary>
        public MiniScenesController ScenesController;

        protected override void Awake()
        {
            base.Awake();

            isAdsOpen = true;
            ScenesController = SceneMgr.MiniScenesController;
            
            // Each key must exist in UIComponents. An as cast yields null on a type mismatch, and
            // for Btn_RemoveAds the following .gameObject access then throws.
            UserExpPanel = UIComponents["Obj_Anchor_LeftUp"] as GameObject;
            Tr_BtnsGrid = UIComponents["Tr_BtnsGrid"] as Transform; 
            // The grid starts fully hidden; the mediator turns on the applicable buttons during
            // Show.
            UnityExtend.HideAllChild(Tr_BtnsGrid);
            Btn_Share = UIComponents["Btn_Share"] as Button;
            Btn_FreeCoin = UIComponents["Btn_FreeCoin"] as Button;
            Btn_FreeSkin = UIComponents["Btn_FreeSkin"] as Button;
            Btn_Link = UIComponents["Btn_Link"] as Button;
            Obj_ModeTag1 = UIComponents["Obj_ModeTag1"] as GameObject;
            Obj_ModeTag2 = UIComponents["Obj_ModeTag2"] as GameObject;
            InputName = UIComponents["Input_Name"] as InputField;
            UnLockCountLabel = transform.GetTextByName("Label_UnLockCount");
            ObjAnchorRightUp = UIComponents["Obj_Anchor_RightUp"] as GameObject;
            Btn_RemoveAds = (UIComponents["Btn_RemoveAds"] as Button).gameObject;
            Lab_RemoveAds = UIComponents["Lab_RemoveAds"] as Text;
            ImageSkinTag = UIComponents["Img_SkinTag"] as Image;
            string defaultName = MultiLanguageMgr.GetText(10011);
            // A stored user name wins; a null or empty name falls back to localized text 10011.
            InputName.text = string.IsNullOrEmpty(HoleDataMgr.UserData.UserName) ? defaultName : HoleDataMgr.UserData.UserName;
            

            // The mediator must exist before the RandomMainBtn listener below, which takes one of
            // its methods as the delegate.
            Mediator = gameObject.AddComponent<UiMenuMediator>();

            
            CommonData.SetGameMode(HoleDataMgr.UserData.GameModel);

            EventControl.AddListener<string>(this, "MapUnlock", UnlockMap);
            EventControl.AddListener<string>(this, "MapClick", MapClick);
            EventControl.AddListener<bool>(this, "ModelChoose", ShowModelChooseBtn);
            EventControl.AddListener<bool>(this, "Skin_Tag", ClearNewSkinTag);
            EventControl.AddListener(this, "ResetCoin", ResetCoin);
            EventControl.AddListener<int, bool>(this, "ChooseLevel", ChooseLevel);
            EventControl.AddListener(this, "RandomMainBtn", Mediator.RandomEnableActiveBtn);
            EventControl.AddListener(this, "CoinAnim", BuyCoinAnim);
            EventControl.AddListener<AdsItem>(this, "AdsBtn", ShowChaPingAds);
        }

        /// <summary>
        /// Shows the item's ad only after more than one played game and while the gate is open. It
        /// then closes the gate until a delayed callback scheduled with 30f reopens it, so AdsBtn
        /// events inside that window are ignored.
        /// </summary>
        private void ShowChaPingAds(AdsItem item)
        {
            if (isAdsOpen &&HoleDataMgr.UserData.PlayGameCount > 1)
                
            {
                Debug.LogWarning(" ShowChaPingAds 1111 ==== " + isAdsOpen);
                Singleton<AdsManager>.Instance.ShowAds(item);
                isAdsOpen = false;
                gameObject.Invoke(30f, () =>
                {
                    Debug.Log(" ShowChaPingAds 2222 ==== " + isAdsOpen);
                    isAdsOpen = true;
                });
            }
        }

        private void UnlockMap(string key)
       {
           // key is a map id as text; once the unlock panel finishes, the scene controller
           // refreshes its unlocked maps.
           NewChildPanel<UiUnlockMapPanel>("UI/UiMenu/SecondPanel/UiUnlockMapPanel")
               .ShowUnLockMap(int.Parse(key), () =>
            {
                    ScenesController.UpdateMapUnlock();
                });
        }

        private void MapClick(string key)
        {
            // key is parsed as the map id. A trial-skin offer takes over the click, and the level
            // starts only when no offer was shown.
            int level = int.Parse(key);
            if (Mediator.TryUsingLockSkin(level)) return;
            ChooseLevel(level);
        }

        /// <summary>
        /// Buttons are matched by GameObject name, so renaming one in the prefab drops its handler.
        /// Each name is tested on its own, and unlisted names get only the base handling.
        /// </summary>
        public override void BtnClick(GameObject btn)
        {
            base.BtnClick(btn);
            
            if (btn.name == "Btn_Skin")
            {
               
                // Skin and mode entry count toward the every-third-press ad, close open child
                // panels and hide the main-screen controls before opening their own panel.
                Mediator.CheckAdsSkinModel();
                HideAllChildPanel();
                ShowModelChooseBtn(false);
                NewChildPanel<UiSkinPanel>("UI/UISkin/UiSkinPanel").Show();
            }

            if (btn.name == "Btn_Mode")
            {
                Mediator.CheckAdsSkinModel();
                HideAllChildPanel();
                ShowModelChooseBtn(false);
                NewChildPanel<UiModelChoose>("UI/UIModeChoose/UiModelChoosePanel").Show();
            }
            
            if (btn.name == "Btn_Share")
            {
                NewChildPanel<UiShareGamePanel>("UI/UiMenu/SecondPanel/UiShareGamePanel").RequestShow();
            }
            if (btn.name == "Btn_FreeSkin")
            {
                Singleton<SDKManager>.Instance.EventID(40002);
                NewChildPanel<UiGiftSkinPanel>("UI/UiMenu/SecondPanel/UiGiftSkinPanel").Init(CommonData.CurMapId,CommonData.WatchAdsSkin, "mingripifu");
            }
            if (btn.name == "Btn_FreeCoin")
            {
                Singleton<SDKManager>.Instance.EventID(40001);
                // The limit is checked again at click time because the button may have been shown
                // before today's count reached FreeCoinCount.
                if (HoleDataMgr.UserData.GiftCoinCount < CommonData.FreeCoinCount)
                {
                    NewChildPanel<UiGiftCoinPanel>("UI/UiMenu/SecondPanel/UiGiftCoinPanel").Show();
                }
                
            }
            if (btn.name == "Btn_Setting")
            {
                NewChildPanel<UISettingPanel>("UI/UiSetting/UiSettingPanel").Show();
            }
            if (btn.name == "Btn_Ads")
            {
                NewChildPanel<UiAdvertisingPanel>("UI/UiMenu/SecondPanel/UiAdvertisingPanel").Show();
            }

           

            if (btn.name == "Btn_GameModel")
            {
                NewChildPanel<UiModelChoose>("UI/UIModeChoose/UiModelChoosePanel").Show();
            }

            if (btn.name == "Btn_RemoveAds")
            {
                Mediator.RemoveAds();
            }
            if (btn.name == "Btn_Link")
            {
                Mediator.WXLinkReward();
            }

        }

        // 玩游戏入口
        public void ChooseLevel(int index,bool isTryPlay = false)
        {
            // Column 5 of the scene config row is the player level that unlocks the map. The map
            // is playable when bought, when that level is reached, or during a trial; otherwise
            // the call does nothing. When CheckBigHole is true, the ads panel runs first and
            // starts the game from its callback.
            int unlockLevel = int.Parse(ConfigMgr.ScenesConfig[index.ToString()][5]);
            if (HoleDataMgr.UserData.IsBuyCity(index) || HoleDataMgr.UserData.Level >= unlockLevel || isTryPlay)
            {
                if (Mediator.CheckBigHole())
                {
                    NewChildPanel<UiHoleAdsPanel>("UI/UiMenu/SecondPanel/UiHoleAdsPanel").ShowHoleAds(() =>
                    {
                        GameStart(index);
                    });
                }
                else
                {
                    GameStart(index);
                }
                
            }
        }
        
        /// <summary>
        /// Reports event 10000 + index (map 3 gives 10003), hides the menu view, saves the typed
        /// name and loads the scene named in column 1. The loading panel's callback, after its 2f
        /// duration, hides the menu scene, opens the play panel, sets CurMapId and dispatches
        /// GameStart with 2. CurMapId keeps the previous map until that callback runs.
        /// </summary>
        public void GameStart(int index)
        {
            Singleton<SDKManager>.Instance.EventID(10000 + index);
            ParentPanel.Hide();
            HoleDataMgr.UserData.UserName = InputName.text;
            CommonData.ClickDoubleAward = false;
            string name = ConfigMgr.ScenesConfig[index.ToString()][1];
            CommonData.SceneName = name;
            SceneManager.LoadScene(name);
            PanelRoot.PopPanel.NewChildPanel<UiLoadingPanel>("UI/UiLoading/UiLoadingPanel").Set(index, CommonData.GameMode, 2f, () =>
            {
                ScenesController.Hide();
                PanelRoot.WinPanel.NewChildPanel<UiPlayPanel>("UI/UiPlay/UiPlayPanel").Show();
                CommonData.CurMapId = index;
                EventControl.Dispatch(this, "GameStart", 2);
            });
        }

        public override void Show()
        {
            // Per-visit reset: trial and result flags are cleared, and the scene is reset and the
            // hole rebuilt before the scene controller is shown. This way TryPlayLockMap and later
            // offers see a fresh menu.
            base.Show();
            
            HoleDataMgr.UserData.lastOperate = "last_main";
            CommonData.ChangeHoleInit = false;
            
            CommonData.ClickSkinModelCount = 0;
            UnitySingleton<SceneMgr>.Instance.FollowCamera.ActiveGrey(false);

            CommonData.IsTryLockMap = false;
            CommonData.IsTryUsingSkin = false;
            Mediator.RandomEnableActiveBtn();
            CommonData.FreeCoinCount = 5;
            Btn_RemoveAds.gameObject.SetActive(false);
            CommonData.ResultBackToMain = false;
            CommonData.SetGameOver(false);
            UnitySingleton<SceneMgr>.Instance.ResetScene();
            Mediator.InitHoleSkin();
            ScenesController.Show();
            Mediator.TryPlayLockMap();
            
            IsExistNewSkin();
            ChooseModel();
            Obj_ModeTag1.transform.ScaleLoops(1.2f, 0.7f);
            Obj_ModeTag2.transform.ScaleLoops(1.2f, 0.7f);


            // A pending share-gift skin is announced, granted and recorded once, then the flag is
            // cleared so later visits skip it.
            if (CommonData.ShowShareSkinDialog)
            {
                EventControl.Dispatch(UnitySingleton<UiManager>.Instance, "Skin_Unlock", CommonData.ShareGiftSkin);
                HoleDataMgr.UserData.UpdateSkin(CommonData.ShareGiftSkin, true);
                UnitySingleton<SceneMgr>.Instance.Record();
                CommonData.ShowShareSkinDialog = false;
            }
            // The link button starts hidden. A callback delayed by 3f shows it only if an ad
            // texture exists and the link reward is still unclaimed today, and sets that texture
            // as its image.
            Btn_Link.gameObject.SetActive(false);
            gameObject.Invoke(3f,()=> {
               var texture= UnitySingleton<WechatAdsManager>.Instance.GetAdsTexture();
                if(texture!=null)
                {
                    Btn_Link.gameObject.SetActive(HoleDataMgr.UserData.IsExistLinkReward);
                    Btn_Link.GetComponentInChildren<RawImage>().texture = texture;
                }    
                else
                {
                    Log.Warning("------------------------ WX Texture Is Null");
                }            
            });           
        }

        /// <summary>
        /// Sets an 8-coin daily limit and shows the remove-ads button while ads aren't removed. An
        /// ad is shown on return from a result screen when ads aren't removed, the ad is ready, the
        /// double award wasn't clicked and PlayGameCount + 1 divides by value. Counts 3 to 9 give
        /// value 2, counts above 10 give 1, and any other count keeps 10000; with PlayGameCount 5,
        /// 6 % 2 is 0 and the ad shows.
        /// </summary>
        private void ShowIOS()
        {
            CommonData.FreeCoinCount = 8;
            Btn_RemoveAds.SetActive(HoleDataMgr.UserData.RemoveAds == 0);
            Lab_RemoveAds.text = MultiLanguageMgr.GetText(10010);
            int value = 10000;
            if (HoleDataMgr.UserData.PlayGameCount > 2 && HoleDataMgr.UserData.PlayGameCount < 10)
            {
                value = 2;
            }
            if (HoleDataMgr.UserData.PlayGameCount > 10)
            {
                value = 1;
            }
            if (HoleDataMgr.UserData.RemoveAds == 0 && CommonData.ResultBackToMain &&
                Singleton<AdsManager>.Instance.AdsReady(Singleton<AdsManager>.Instance.adsIos6) && !CommonData.ClickDoubleAward && ((HoleDataMgr.UserData.PlayGameCount + 1) % value == 0))
            {
                Singleton<AdsManager>.Instance.ShowAds(Singleton<AdsManager>.Instance.adsIos6);
            }
            // For Chinese language, level 3 or higher, a known user id and no share coin yet, the
            // share count is queried. The reply is parsed as an integer unless HttpMgr reports an
            // error.
            if (HoleDataMgr.UserData.ShareGetCoin == 0 && (MultiLanguageMgr.LType == LanguageType.Chinese) && HoleDataMgr.UserData.Level >= 3 && Singleton<SDKManager>.Instance.HasUserId)
            {
                HttpMgr.Post(CommonData.shareUrl + "query", "uid", Singleton<SDKManager>.Instance.UserId, (str) =>
                {
                    Debug.LogError("str ==== " + str);
                    if (!HttpMgr.IsError)
                    {
                        HoleDataMgr.UserData.shareCount = int.Parse(str);
                    }
                });
            }
            if (Btn_RemoveAds.gameObject.activeInHierarchy)
            {
                Btn_RemoveAds.transform.RotateLoops(30, 0.18f);
            }
        }

        public void BuyCoinAnim()
        {
        }

        public void ChooseModel()
        {
            // Shows the tag matching mode 1 or 2; any other mode hides both tags.
            Obj_ModeTag1.SetActive(HoleDataMgr.UserData.GameModel == 1);
            Obj_ModeTag2.SetActive(HoleDataMgr.UserData.GameModel == 2);
        }

        public void IsExistNewSkin()
        {
            // Scans skin config rows keyed "0" to Count - 1, so keys must run consecutively from
            // 0. The scan stops at the first skin that is unlocked but not owned, so skinCnt ends
            // as 0 or 1. The count label is only ever hidden here, and the tag shows when a new
            // skin exists.
            int skinCnt = 0;
            for (int i = 0; i < ConfigMgr.SkinConfig.Count; i++)
            {
                int skinId = int.Parse(ConfigMgr.SkinConfig[i.ToString()][0]);
                if (HoleDataMgr.IsUnlock(skinId) && !HoleDataMgr.UserData.IsGetSkin(skinId))
                {
                    skinCnt++;
                    break;
                }
            }

            if (skinCnt <= 0)
            {
                UnLockCountLabel.gameObject.SetActive(false);
                ImageSkinTag.gameObject.SetActive(false);
            }
            else
            {
                ImageSkinTag.gameObject.SetActive(true);
            }
            Debug.Log("cnt  =============  " + skinCnt);
        }

        public void ClearNewSkinTag(bool state = false)
        {
            // The default false hides the tag; the Skin_Tag event can pass true to show it.
            ImageSkinTag.gameObject.SetActive(state);
        }

        public void ShowModelChooseBtn(bool state)
        {
            // Toggles the main-screen controls and the menu scene together. Showing them also
            // resets the tab group and rebuilds the hole, which undoes any skin preview.
            ObjAnchorRightUp.SetActive(state);
            InputName.gameObject.SetActive(state);
            ScenesController.Active(state);
            ChooseModel();
            if (state)
            {
                STabButtonGroup.SetGroupToNormal(100);
                Mediator.InitHoleSkin();
            }
           
        }

        public void ResetCoin()
        {
            // Hides free coin right away and re-evaluates the button grid in a callback delayed by
            // 30. That callback does nothing if the panel has become inactive by then.
            Btn_FreeCoin.gameObject.SetActive(false);
            gameObject.Invoke(30, () =>
            {
                if (gameObject.activeInHierarchy)
                {
                    Mediator.RandomEnableActiveBtn();
                }
            });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes every listener registered in Awake with this panel as owner.
            EventControl.RemoveListener(this);
        }
    }
}
