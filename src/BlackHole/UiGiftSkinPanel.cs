/*
 * Shows a skin offer popup. Init stores the map id, skin id and offer type, shows or hides the
 * description object, then calls Show. Show pops the background in and copies the sprite from the
 * prefab named in column 7 of that skin's config row. The unlock button plays one of two ads
 * depending on the type, and the results come back through two event listeners that Awake
 * registers and OnDestroy removes. Closing, or a finished try ad, can write try-skin values into
 * CommonData and dispatch "ChooseLevel" with the stored map id.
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
    public class UiGiftSkinPanel : UiPanel
    {
        #region Fields       
        public Image Img_Skin;
        public Transform Tr_bg;
        public GameObject Obj_desc;
        /// <summary>
        /// Set by Init. Show reads it for the config lookup, and a successful try ad copies it into
        /// CommonData.TryUsingSkinId.
        /// </summary>
        int skinId;
        /// <summary>
        /// Offer type from Init. "mingripifu" and "2" are handled alike for the description and the
        /// close path, while the unlock button only acts on "pifushiwan" and "mingripifu".
        /// </summary>
        string type;
        /// <summary>
        /// Sent back with "ChooseLevel" when the panel is closed on the try path or after a try ad
        /// finishes.
        /// </summary>
        int mapId;
        #endregion

        #region MonoBehaviour
        protected override void Awake()
        {
            base.Awake();
            
            Img_Skin = UIComponents["Img_Skin"];
            Tr_bg = UIComponents["Tr_bg"];
            Obj_desc = UIComponents["Obj_desc"];

            // Each listener is registered once per instance, and OnDestroy removes both. The
            // handlers receive the ad name and a success flag.
            EventControl.AddListener<string, bool>(this, "Ads_GiftSkin", AdsGiftSkinDone);
            EventControl.AddListener<string, bool>(this, "Ads_TryPlaySkin", AdsTryPlaySkinDone);
        }

        public override void Show()
        {
            base.Show();
            
            // Starting at zero scale and tweening to 1 over 0.3 s with OutBack gives a pop-in with
            // a slight overshoot each time Show runs.
            Tr_bg.localScale = new Vector3(0, 0, 0);
            Tr_bg.DOScale(1, 0.3f).SetEase(Ease.OutBack);

            // Init must have stored skinId first. If no prefab exists at that path, Resources.Load
            // returns null and the next line throws.
            string[] temp = ConfigMgr.SkinConfig[skinId.ToString()];
            GameObject Obj_Skin = Resources.Load<GameObject>("Prefabs/UiSkins/" + temp[7]);
            Img_Skin.sprite = Obj_Skin.GetComponent<Image>().sprite;
            Img_Skin.SetNativeSize();
        }

        #endregion


        #region Public

        public void Init(int _mapId, int _skinId, string _type)
        {
            mapId = _mapId;
            skinId = _skinId;
            type = _type;
            // Both spellings of this type hide the description, and every other type, including
            // "pifushiwan", shows it.
            if (type == "mingripifu" || type == "2")
            {
                Obj_desc.SetActive(false);
            }
            else
            {
                Obj_desc.SetActive(true);
            }
            Show();
        }

        public override void BtnClick(GameObject btn)
        {
            base.BtnClick(btn);
            if (btn.name == "Btn_Close" || btn.name == "Btn_Bg0")
            {
                // Only offers other than "mingripifu" and "2" clear the try-skin state and go on
                // to the level for mapId. The other offers just close.
                if(type != "mingripifu" && type != "2")
                {
                    CommonData.IsTryUsingSkin = false;
                    CommonData.PlaySkinGameCount = -1;
                    EventControl.Dispatch<int, bool>(this, "ChooseLevel", mapId, false);
                }
                CloseImmediate();
            }

            if (btn.name == "Btn_Unlock")
            {
                // Readiness is always checked against getSkinAds, even for the type that plays the
                // pifushiwan ad. If it is not ready, a network tip panel opens and no ad plays.
                if (!AdsManager.Instance.AdsReady(AdsManager.Instance.getSkinAds))
                { 
                    Debug.LogError("Unity ======= " + AdsManager.Instance.AdsReady(AdsManager.Instance.getSkinAds));                  
                    PanelRoot.TipsPanel.NewChildPanel<UiTipsNetPanel>("UI/UiTips/UiTipsNetPanel").Show();
                    return;
                }
                //试玩
                if(type =="pifushiwan")
                    AdsManager.Instance.ShowAds(AdsManager.Instance.pifushiwan);
                //直接解锁
                else if (type == "mingripifu")
                    AdsManager.Instance.ShowAds(AdsManager.Instance.getSkinAds);
            }

        }

        #endregion

        #region Private

        /// <summary>
        /// On success this unlocks the skin id held in CommonData.WatchAdsSkin, saves through
        /// SceneMgr.Record and notifies listeners. The panel closes whether or not the ad
        /// succeeded.
        /// </summary>
        void AdsGiftSkinDone(string name, bool state)
        {
            if (state)
            {                
                HoleDataMgr.UserData.UpdateSkin(CommonData.WatchAdsSkin, true);
                
                UnitySingleton<SceneMgr>.Instance.Record();
                EventControl.Dispatch(this, "RandomMainBtn");

                EventControl.Dispatch<int>(UnitySingleton<UiManager>.Instance, "Skin_Unlock", CommonData.WatchAdsSkin);
            }
            CloseImmediate();
        }

        /// <summary>
        /// On success this sets skinId as the try skin and resets PlaySkinGameCount to -1. Whatever
        /// the result, it then goes on to the level for mapId and closes.
        /// </summary>
        void AdsTryPlaySkinDone(string name, bool state)
        {
            if (state)
            {
                CommonData.PlaySkinGameCount = -1;
                CommonData.IsTryUsingSkin = true;
                CommonData.TryUsingSkinId = skinId;
            }

            EventControl.Dispatch<int, bool>(this, "ChooseLevel", mapId, false);
            CloseImmediate();
        }

        #endregion

        #region needWrite functions

        protected override void OnDestroy()
        {
            base.OnDestroy();
            EventControl.RemoveListener(this);
        }

        #endregion


    }
}
