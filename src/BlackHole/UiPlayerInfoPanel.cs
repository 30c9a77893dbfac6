/*
 * Top-left player info that shows coins, an experience bar and a rank badge. Show first applies
 * any pending level-up from stored experience, then draws the bar and badge from the resulting
 * level. The CoinUpdate event refreshes the coin text on its own.
 */
using SoulEngine;
using UnityEngine;
using SoulEngine.Action;
using SoulEngine.UI;
using UnityEngine.UI;

namespace BlackHole
{
    /// <summary>
    /// 玩家信息
    /// </summary>
    public class UIPlayerInfoPanel : UiPanel
    {
        public Transform TrBedge;
        public Image ExpSlider;
        /// <summary>
        /// Tier chosen by the last successful badge draw.
        /// </summary>
        public int DuanWei;
        public Text Lab_Coin;
        public GameObject Obj_Anchor_LeftUp;
        public int Level, CurExp, UpLevelNeedExp;
        public string Bedge;

        protected override void Awake()
        {
            base.Awake();

            Lab_Coin = UIComponents["Lab_Coin"] as Text;
            TrBedge = UIComponents["Tr_Bedge"] as Transform;
            ExpSlider = UIComponents["Img_Exp"] as Image;
            Obj_Anchor_LeftUp = UIComponents["Obj_Anchor_LeftUp"] as GameObject;
            EventControl.AddListener(this, "CoinUpdate", UserCoinUpdate);
            ScreenAdapter.Instance.ChangeTopAnchor(Obj_Anchor_LeftUp.transform, 0);
        }

        private void UserCoinUpdate()
        {            
            Lab_Coin.text = HoleDataMgr.UserData.CurCoin.ToString();
        }

        public override void Show()
        {
            base.Show();
            UserUpLevel();
            UpdatePlayerInfo(Level, CurExp, UpLevelNeedExp);
        }

        public void UserUpLevel()
        {
            // Loads the next-level requirement (column 1) and badge (column 2) from the level
            // config; with no row, the previous UpLevelNeedExp is used. At most one level is
            // gained per call, and leftover experience carries over. Past level 21 it stops
            // without a popup; otherwise it shows the level-up tip and unlocks maps.
            CurExp = HoleDataMgr.UserData.CurExp;
            Level = HoleDataMgr.UserData.Level;

            if (ConfigMgr.UserLevelConfig.ContainsKey(Level.ToString()))
            {
                UpLevelNeedExp = int.Parse(ConfigMgr.UserLevelConfig[Level.ToString()][1]);
                Bedge = ConfigMgr.UserLevelConfig[Level.ToString()][2];
            }

            if (CurExp >= UpLevelNeedExp)
            {
                CurExp = CurExp - UpLevelNeedExp;
                Level += 1;
                HoleDataMgr.UserData.CurExp = CurExp;
                HoleDataMgr.UserData.Level = Level;

                if (Level > 21)
                {
                    return;
                }
                if (ConfigMgr.UserLevelConfig.ContainsKey(Level.ToString()))
                {
                    UpLevelNeedExp = int.Parse(ConfigMgr.UserLevelConfig[Level.ToString()][1]);
                }

                PanelRoot.TipsPanel.NewChildPanel<UiUpLevelPanel>("UI/UiTips/UiUpLevelPanel").UpdateUpLevelInfo(Level);
                HoleDataMgr.UserData.UnLockMapData();
            }

        }

        public void UpdatePlayerInfo(int level, int curExp, int maxExp)
        {
            // Levels above 21 leave the display unchanged. A maxExp of 0 makes the float fill
            // infinite or NaN instead of throwing.
            if (level > 21)
            {
                return;
            }
            SetDuanweiAndXing(TrBedge, level);
            ExpSlider.fillAmount = curExp * 1f / maxExp;
            Lab_Coin.text = HoleDataMgr.UserData.CurCoin.ToString();
        }

        private void SetDuanweiAndXing(Transform trParent, int level)
        {
            // Levels 1–6 use tiers 1–2 with three stars each; from level 7, tiers start at 3 with
            // five stars each. Level 5 gives tier 2 with 2 stars, and level 12 gives tier 4 with 1
            // star. The badge child named after the tier is shown with its first stars children
            // active. A missing tier child leaves the badge hidden and DuanWei unchanged.
            int duanwei;
            int xingxing;
            if (level <= 6)
            {
                duanwei = (level - 1) / 3 + 1;
                xingxing = (level - 1) % 3 + 1;
            }
            else
            {
                duanwei = (level - 6 - 1) / 5 + 3;
                xingxing = (level - 6 - 1) % 5 + 1;
            }

            trParent.HideAllChild();
            Transform trM = trParent.Find(duanwei.ToString());

            if (trM == null)
            {
                return;
            }
            trM.gameObject.SetActive(true);
            trM.HideAllChild();
            for (int i = 0; i < xingxing; i++)
            {
                trM.GetChild(i).gameObject.SetActive(true);
            }
            DuanWei = duanwei;
        }

    }

}
