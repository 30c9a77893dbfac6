/*
 * Offers a trial of a locked map in return for an ad. ShowTryPlayMap stores the map id and reveals
 * only the Tr_TryMap child named after that id. Inside it, only the child named after the current
 * language enum's integer value is shown, then the panel pops in. The unlock button plays the
 * ditushiwan ad, and its result arrives on "Ads_TryPlayMap". The handler closes the panel, sets
 * the try-map flags and dispatches ChooseLevel with true.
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
    public class UiTryPlayMapPanel : UiPanel
    {
        #region Fields
        public Transform Tr_bg;
        public Transform Tr_TryMap;
        public int mapId;
        #endregion

        #region MonoBehaviour
        protected override void Awake()
        {
            base.Awake();

            Tr_bg = UIComponents["Tr_bg"];
            Tr_TryMap = UIComponents["Tr_TryMap"];

            // Registered once per instance and removed in OnDestroy.
            EventControl.AddListener<string, bool>(this, "Ads_TryPlayMap", AdsDone);
        }

        public override void Show()
        {
            base.Show();
            Tr_bg.localScale = new Vector3(0, 0, 0);
            Tr_bg.DOScale(1, 0.3f).SetEase(Ease.OutBack);
        }

        public void ShowTryPlayMap(int mapid)
        {
            mapId = mapid;
            Tr_TryMap.HideAllChild();
            // Find returns null when no child has this name, and the SetActive below would then
            // throw. Each offered map therefore needs a child named by its id, with children named
            // by language index.
            Transform Trmap = Tr_TryMap.Find(mapid.ToString());
            Debug.Log(mapid.ToString() + "  === ShowTryPlayMap");
            Trmap.gameObject.SetActive(true);
            Trmap.HideAllChild();
            string str = ((int)MultiLanguageMgr.LType).ToString();
            Trmap.Find(str).gameObject.SetActive(true);
            Show();
        }

        #endregion

        #region Public
        public override void BtnClick(GameObject btn)
        {
            base.BtnClick(btn);
            if (btn.name == "Btn_Close" || btn.name == "Btn_Bg0")
            {
                // Closing resets PlayMapGameCount to -1 and starts no level.
                CommonData.PlayMapGameCount = -1;
                Close();
            }
            if (btn.name == "Btn_Unlock")
            {
                AdsManager.Instance.ShowAds(AdsManager.Instance.ditushiwan);
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Runs on every result of the ad. The state flag is never read, so the trial flags are set
        /// and the level is chosen either way.
        /// </summary>
        void AdsDone(string name, bool state)
        {
            Debug.Log(" AdsDone ====  " + name);
            CloseImmediate();
            CommonData.PlayMapGameCount = -1;
            CommonData.IsTryLockMap = true;

            EventControl.Dispatch<int, bool>(this, "ChooseLevel", mapId, true);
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
