/*
 * Shows share rewards and progress. RequestShow opens the panel, copies the saved share count,
 * then fills the progress bar and reward markers from that copy. The share button claims a pending
 * reward if one exists: a skin once the count reaches 2, or 1000 coins once it reaches 5. If
 * nothing is pending, it starts a platform share through the SDK manager. ShareGetSkin and
 * ShareGetCoin become 1 when claimed, so each reward is given once, and the skin wins when both
 * are pending. RefreshBtn picks the button label using the same conditions as the click handler.
 */
using SoulEngine.UI;
using PanelLayer = SoulEngine.UI.PanelLayer;
using UnityEngine;
using BlackHole;
using UnityEngine.UI;
using SoulEngine;
using DG.Tweening;

namespace BlackHole
{
    public class UiShareGamePanel : UiPanel
    {
        #region Fields

        public Image Img_Skin;
        public Transform Tr_bg;
        public Text Lab_sure;

        public GameObject Obj_getskin;
        public GameObject Obj_getcoin;
        public Image Img_process;
        
        /// <summary>
        /// A copy of UserData.shareCount taken in RequestShow. ShowContent and the click handler
        /// read this copy, not the live value.
        /// </summary>
        private int shareCount;

        #endregion

        #region MonoBehaviour
        protected override void Awake()
        {
            base.Awake();

            Img_Skin = UIComponents["Img_Skin"];
            Tr_bg = UIComponents["Tr_bg"];
            
            Lab_sure = UIComponents["Lab_sure"];

            Obj_getskin = UIComponents["Obj_getskin"];
            Obj_getcoin = UIComponents["Obj_getcoin"];
            Img_process = UIComponents["Img_process"];

        }

        public override void Show()
        {
            base.Show();
        }
        /// <summary>
        /// Expects shareCount to be set already. RequestShow sets it just before calling this.
        /// </summary>
        public void ShowContent()
        {
            Tr_bg.localScale = new Vector3(0, 0, 0);
            Tr_bg.DOScale(1, 0.3f).SetEase(Ease.OutBack);

            // Each marker is active only when its reward flag is 1.
            Obj_getskin.SetActive(HoleDataMgr.UserData.ShareGetSkin == 1 ? true : false);
            Obj_getcoin.SetActive(HoleDataMgr.UserData.ShareGetCoin == 1 ? true : false);
            // Counts 0 to 5 map to fixed fill steps, so 3 shares gives 0.612. Any other count
            // keeps the 0.05 set here.
            Img_process.fillAmount = 0.05f;

            switch (shareCount)
            {
                case 0:
                    Img_process.fillAmount = 0.05f;
                    break;
                case 1:
                    Img_process.fillAmount = 0.183f;
                    break;
                case 2:
                    Img_process.fillAmount = 0.405f;
                    break;
                case 3:
                    Img_process.fillAmount = 0.612f;
                    break;
                case 4:
                    Img_process.fillAmount = 0.834f;
                    break;
                case 5:
                    Img_process.fillAmount = 1;
                    break;
                default:
                    break;
            }
            RefreshBtn();
        }
        protected override void Update()
        {
            base.Update();
        }

        void RefreshBtn()
        {
            // A pending skin claim (count at least 2, flag 0) is checked before a pending coin
            // claim (count at least 5, flag 0). Either one selects text 70010, and otherwise 70011
            // is used.
            if(shareCount >= 2 && HoleDataMgr.UserData.ShareGetSkin == 0)
            {
                Lab_sure.text = MultiLanguageMgr.GetText(70010);
            }else if(shareCount >= 5 && HoleDataMgr.UserData.ShareGetCoin == 0)
            {
                Lab_sure.text = MultiLanguageMgr.GetText(70010);
            }
            else
            {
                Lab_sure.text = MultiLanguageMgr.GetText(70011);
            }

        }

        /// <summary>
        /// Entry point: it opens the panel, refreshes shareCount from saved data, then builds the
        /// content from that value.
        /// </summary>
        public void RequestShow()
        {
            Show();
            shareCount = HoleDataMgr.UserData.shareCount;
            ShowContent();
        }

        #endregion

        #region Public
        public override void BtnClick(GameObject btn)
        {
            base.BtnClick(btn);
            if (btn.name == "Btn_Close" || btn.name == "Btn_Bg0")
            {
                Close();
            }
            if (btn.name == "Btn_Share")
            {
                // Example: with shareCount 5 and neither reward claimed, the first press claims
                // the skin and the next opening claims the coins. Only after both are claimed does
                // a press start a share.
                if (shareCount>=2 && HoleDataMgr.UserData.ShareGetSkin == 0)
                {
                    HoleDataMgr.UserData.ShareGetSkin = 1;
                    //显示皮肤     
                    EventControl.Dispatch<int>(UnitySingleton<UiManager>.Instance, "Skin_Unlock", CommonData.ShareGiftSkin);
                    HoleDataMgr.UserData.UpdateSkin(CommonData.ShareGiftSkin, true);

                    // Record runs after UpdateSkin, so the save includes the unlocked skin.
                    UnitySingleton<SceneMgr>.Instance.Record();
                }
                else if (shareCount >= 5 && HoleDataMgr.UserData.ShareGetCoin == 0)
                {
                    HoleDataMgr.UserData.ShareGetCoin = 1;
                    HoleDataMgr.UserData.CurCoin += 1000;
                    PanelRoot.TipsPanel.NewChildPanel<UiTipsCoinPanel>("UI/UiTips/UiTipsCoinPanel").Init("+1000");
                    EventControl.Dispatch(this, "CoinUpdate");
                }
                else
                {
                    Share();
                }
                // All three branches reach this point, so every share-button press sends
                // RandomMainBtn and closes the panel.
                EventControl.Dispatch(this, "RandomMainBtn");
                Close();
            }
        }

        /// <summary>
        /// Builds a share link from the SDK user id and a channel and passes it, with a title and
        /// text, to SDKManager.ShareContext. Android uses the SDK channel name, iPhone uses the
        /// fixed "apple", and any other platform shares nothing.
        /// </summary>
        void Share()
        {
            string channel = Singleton<SDKManager>.Instance.GetChannelName();
            string userid = Singleton<SDKManager>.Instance.UserId;
            string url;
            if (Application.platform == RuntimePlatform.Android)
            {
                url = string.Format("http://share.example/application/black_hole_share.php?act=share&uid={0}&channel={1}", userid, channel);
                Singleton<SDKManager>.Instance.ShareContext("【真人对战，疯狂吞噬整个城市】", "【快来下载“黑洞大作战”，与高手们同台竞技】", url, string.Empty);           
            }
            if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
                url = string.Format("http://share.example/application/black_hole_share.php?act=share&uid={0}&channel={1}", userid, "apple");
                Singleton<SDKManager>.Instance.ShareContext("【真人对战，疯狂吞噬整个城市】", "【快来下载“欢乐黑洞大战”，与高手们同台竞技】", url, string.Empty);
            }
        }

        #endregion

        #region Private

        #endregion
    }
}
