/*
 * Main in-game HUD. It caches the widgets that UiPlayMediator writes to, spawns the 3-2-1 start
 * countdown, and adds the mediator that handles gameplay events. Each frame it redraws the
 * leaderboard from PlayerPool: the first three entries fill rows 0 to 2, and row 3 is kept for the
 * local player when that player ranks lower. In mode 2 the timer label instead shows how many
 * other players are left, and the round ends when none remain. Showing the panel may also show a
 * banner ad, which is hidden again when the panel is destroyed.
 */
using UnityEngine;
using SoulEngine.UI;
using SoulEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

namespace BlackHole
{
    /// <summary>
    /// 游戏界面
    /// </summary>
    public class UiPlayPanel : UiPanel
    {
        public UiPlayMediator Mediator;
        #region 按键定义
        /// <summary>
        /// 倒计时文本
        /// </summary>
        public Text LabDownTime;
        /// <summary>
        /// 击杀玩家
        /// </summary>
        public Text LabKillPlayer;
        /// <summary>
        /// 提示玩家
        /// </summary>
        public Text LabKillPlayerTips;
        /// <summary>
        /// 剩余时间提示文本
        /// </summary>
        public Text LabRestTimeTips;

        /// <summary>
        /// 排行> 最高记录
        /// </summary>
        public Text Lab_BestRecord;
        /// <summary>
        /// 排行> 当前记录
        /// </summary>
        public Text Lab_CurRecord;

        /// <summary>
        /// 排名背景
        /// </summary>
        public Image Img_CurRecord;

        /// <summary>
        /// 游戏玩家面板容器
        /// </summary>
        public Transform TrPlayers;
        /// <summary>
        /// 升级特效提示
        /// </summary>
        public Transform TrHoleUp;
        /// <summary>
        /// 击杀玩家
        /// </summary>
        public Transform TrKillPlayerTips;
        /// <summary>
        /// 剩余时间提示面板
        /// </summary>
        public Transform TrRestTimeTips;

        /// <summary>
        /// 复活
        /// </summary>
        public GameObject ObjResurrection;
        #endregion

        /// <summary>
        /// 左上
        /// </summary>
        public GameObject TopLeft;
        /// <summary>
        /// 右上
        /// </summary>
        public GameObject TopRight;




        protected override void Awake()
        {
            base.Awake();
            // The countdown child is created first. When it finishes it dispatches
            // Game_StartDownTimeFinish, which the mediator added below receives.
            this.NewChildPanel<UiPlayGameStartPanel>(@"UI/UiPlay/UiPlayGameStartPanel").Show();

            LabRestTimeTips = UIComponents["Lab_RestTimeTips"].GetComponent<Text>();

            LabKillPlayerTips = UIComponents["Lab_KillPlayerTips"].GetComponent<Text>();

            LabKillPlayer = UIComponents["Lab_KillCount"].GetComponent<Text>();

            LabDownTime = UIComponents["Lab_DownTime"].GetComponent<Text>();


            Lab_BestRecord = UIComponents["Lab_BestRecord"].GetComponent<Text>();
            Lab_CurRecord = UIComponents["Lab_CurRecord"].GetComponent<Text>();

            Img_CurRecord = UIComponents["Img_CurRecord"].GetComponent<Image>();



            TrPlayers = UIComponents["Tr_Players"].transform;

            TrHoleUp = UIComponents["Tr_HoleUp"].transform;

            TrKillPlayerTips = UIComponents["Tr_KillPlayerTips"].transform;

            TrRestTimeTips = UIComponents["Tr_RestTimeTips"].transform;

            ObjResurrection = UIComponents["Obj_Resurrection"];

            TopLeft = UIComponents["Obj_Anchor_LeftUp"];
            TopRight = UIComponents["Obj_Anchor_RightUp"];


            // The top corners stay hidden during the start countdown; UiPlayMediator.StartGame
            // turns them back on.
            ActivePlayerPanel(false);


            // Added after every field is assigned. When this object is active, Unity runs the
            // mediator's Awake inside AddComponent, and that Awake already writes to
            // LabKillPlayer.
            Mediator = this.gameObject.AddComponent<UiPlayMediator>();

            TrRestTimeTips.gameObject.SetActive(true);
            // The tips container stays active while its children start hidden; RestTimeTipsShow
            // later shows one child at a time.
            TrRestTimeTips.HideAllChild();
        }

        protected override void Start()
        {
            base.Start();

            // Anchors are adjusted in Start, after Awake has cached TopLeft and TopRight.
            ScreenAdapter.Instance.ChangeTopAnchor(TopLeft.transform);
            ScreenAdapter.Instance.ChangeTopAnchor(TopRight.transform);

            Lab_BestRecord.transform.parent.gameObject.SetActive(false);
            Lab_CurRecord.transform.parent.gameObject.SetActive(false);
        }

        public override void Show()
        {
            base.Show();


            HoleDataMgr.UserData.lastOperate = "last_playing";
            // Banner ads appear only when PlayGameCount is above 2.
            if (HoleDataMgr.UserData.PlayGameCount > 2)
            {
                Debug.Log(" 11111 bannerAds ===== ");
                Singleton<AdsManager>.Instance.ShowAds(Singleton<AdsManager>.Instance.bannerAds);
            }

        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Singleton<AdsManager>.Instance.HideAds(Singleton<AdsManager>.Instance.bannerAds);
        }


        protected override void Update()
        {
            base.Update();
            // The leaderboard is refreshed every frame from the current player list.
            UpdatePlayersScore(PlayerPool.GetPlayers());
        }

        public void ActivePlayerPanel(bool state)
        {
            TopLeft.SetActive(state);
            TopRight.SetActive(state);
        }
        public void UpdatePlayersScore(List<BasePlayer> list)
        {
            if (CommonData.GameMode == 2)
            {
                // Shows the count of other players minus one. When that reaches zero or less, the
                // mediator ends the round.
                LabDownTime.text = string.Format("<size=36>{0}:{1}</size>", MultiLanguageMgr.GetText(20014), PlayerPool.GetOtherPlayerCount() - 1);

                if (PlayerPool.GetOtherPlayerCount() - 1 <= 0) Mediator.EndGame();
            }
            for (int i = 0; i < list.Count; i++)
            {
                BasePlayer tmpPlayer = list[i];

                // The crown goes only to the first entry in the list.
                tmpPlayer.ActiveHuangguan(i == 0);

                if (i < 3)//Top3
                {
                    UpdateItemInfo(i, TrPlayers.GetChild(i), tmpPlayer);
                    // When the local player is among the first three entries, the extra fourth row
                    // is hidden.
                    if (tmpPlayer.PlayerName == HoleDataMgr.UserData.UserName)//可能进入top3  隐藏第四个
                    {
                        TrPlayers.GetChild(3).gameObject.SetActive(false);
                    }

                    // Rows at or beyond GetOtherPlayerCount are hidden, so a match with fewer
                    // players shows fewer rows. For example, a count of 2 hides row 2.
                    if (i >= PlayerPool.GetOtherPlayerCount())
                    {
                        TrPlayers.GetChild(i).gameObject.SetActive(false);
                    }
                }
                else//TNP 第四
                {
                    // Outside the top three, only the local player is shown, in row 3 with their
                    // true rank; at list index 5 the row reads rank 6.
                    if (tmpPlayer.PlayerName == HoleDataMgr.UserData.UserName)
                    {
                        TrPlayers.GetChild(3).gameObject.SetActive(true);
                        UpdateItemInfo(i, TrPlayers.GetChild(3), tmpPlayer);
                    }

                }
            }
        }

        /// <summary>
        /// 得分
        /// </summary>
        void UpdateItemInfo(int cnt, Transform tr, BasePlayer tmpPlayer)
        {
            // Mode 1 shows rank, score and name: cnt 0 and score 120 give 1 - 120, followed by
            // text 20015 and the name. Mode 2 shows hole level and name.
            Text labRank = tr.GetTextByName("LabScore");
            if (CommonData.GameMode == 1)
            {

                string scoreText = MultiLanguageMgr.GetText(20015);
                labRank.text = string.Format("{0} - {1}{2}  {3}", cnt + 1, tmpPlayer.Score, scoreText, tmpPlayer.PlayerName);
            }

            if (CommonData.GameMode == 2)
            {
                string levelText = MultiLanguageMgr.GetText(20016);
                labRank.text = string.Format("{0}:{1} - {2}", levelText, tmpPlayer.HoleLevel, tmpPlayer.PlayerName);
            }
            // The local player's row gets a background in their skin color at alpha 180/255 with
            // white text. Other rows hide the background and use the player's skin color for the
            // text.
            if (tmpPlayer.PlayerName == HoleDataMgr.UserData.UserName)
            {
                tr.GetChildByName("ColorImage").SetActive(true);
                tr.GetImageByName("ColorImage").color = new Color(tmpPlayer.SkinColor.r, tmpPlayer.SkinColor.g, tmpPlayer.SkinColor.b, 180f / 255);
                labRank.color = Color.white;
            }
            else
            {
                tr.GetChildByName("ColorImage").SetActive(false);
                labRank.color = tmpPlayer.SkinColor;
            }

        }
    }

}
