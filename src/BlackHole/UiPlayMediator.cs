/*
 * Drives the in-game HUD of UiPlayPanel by reacting to gameplay events: score pop-ups, kill
 * counts, level-up banners, death notices and the round clock. Awake subscribes to these events
 * through EventControl, and OnDestroy removes them all. The round clock starts when the start
 * countdown dispatches Game_StartDownTimeFinish. In mode 2 there is no clock; instead Update polls
 * the players until one reaches hole level 20 and then starts a final countdown. The countdowns
 * and deaths end the round through EndGame, which opens the settlement panel for the mode, closes
 * the play panel and dispatches GameOver.
 */
using UnityEngine;
using SoulEngine.UI;
using BlackHole;
using UnityEngine.UI;
using System;
using DG.Tweening;
using SoulEngine;



namespace BlackHole
{
    /// <summary>
    /// 中介者
    /// </summary>
    public class UiPlayMediator : UiMediator
    {
        public UiPlayPanel UiPlayPanel;

        int Score;

        SoulEngine.Timer _downTimer;

        public GameObject FlapTextPrefab;

        /// <summary>
        /// 击杀的人数
        /// </summary>
        int _killCount = 0;


        /// <summary>
        /// Set once any player reaches hole level 20 in mode 2. It keeps the final countdown from
        /// being started again on later frames.
        /// </summary>
        bool _survivalDownTime;

        protected override void Awake()
        {
            base.Awake();
            //初始化UIPanel
            UiPlayPanel = (UiPlayPanel)Panel;

            // One Timer component serves both countdowns; in a given mode only one of them is
            // started.
            _downTimer = this.gameObject.AddComponent<SoulEngine.Timer>();

            //监听事件
            EventControl.AddListener<int>(this, "ScoreUpdate", FlapText);
            EventControl.AddListener<int, BasePlayer>(this, "KillPlayer", KillPlayer);
            EventControl.AddListener<int>(this, "HoleUp", HoleUp);
            EventControl.AddListener<BasePlayer>(this, "IsDead", IsDead);
            EventControl.AddListener(this, "Game_StartDownTimeFinish", StartGame);
            EventControl.AddListener(this, "Game_SurvivalDownTimeFinish", SurvivalDownTimeFinish);

            string killText = MultiLanguageMgr.GetText(20003);
            // Shows a kill count of zero before any kill; KillPlayer reuses the same format.
            UiPlayPanel.LabKillPlayer.text = string.Format("{0}:{1}", killText, _killCount);
        }


        protected override void Update()
        {
            base.Update();
            // Called every frame as a poll. It returns at once unless the mode is 2 and the final
            // countdown has not yet begun.
            SurvivalDownTimeFinish();
        }

        void SurvivalDownTimeFinish()
        {
            if (CommonData.GameMode != 2) return;
            if (_survivalDownTime) return;

            foreach (var item in PlayerPool.GetPlayers())
            {
                if (item.HoleLevel >= 20)
                {
                    _survivalDownTime = true;
                }
            }
            if (!_survivalDownTime) return;
            // Counts up to SurvivalModeEndDownTime in 1-second steps. Each tick shows the
            // remaining seconds and ends the game when none remain.
            _downTimer.StartInvokeRepeating(CommonData.SurvivalModeEndDownTime, 1, () =>
            {
                float restTime = CommonData.SurvivalModeEndDownTime - _downTimer.CurrentTime;
                UiPlayPanel.LabRestTimeTips.gameObject.SetActive(true);
                UiPlayPanel.LabRestTimeTips.text = restTime + "";
                AnimMgr.EnlargeAndShrink(UiPlayPanel.LabRestTimeTips.transform, 1.6f, 0.4f);
                if (restTime <= 0)
                {
                    EndGame();
                }
            });
        }

        public void StartGame()
        {
            Singleton<SDKManager>.Instance.Event("gamestart");
            UiPlayPanel.ActivePlayerPanel(true);

            // Mode 2 gets no round clock here. Its end comes from SurvivalDownTimeFinish, from a
            // death in IsDead, and from UiPlayPanel's player count.
            if (CommonData.GameMode == 2) return;
            _downTimer.StartInvokeRepeating(CommonData.GameEndDownTime, 1, () =>
            {
                float restTime = CommonData.GameEndDownTime - _downTimer.CurrentTime;
                // The 60 and 30 second notices fire only when restTime equals those values exactly
                // on a tick.
                if (Math.Abs(restTime - 60) <= 0)
                {
                    RestTimeTipsShow(60);
                }
                if (Math.Abs(restTime - 30) <= 0)
                {
                    RestTimeTipsShow(30);
                }
                // Formats the remaining time as minutes and seconds. For example, 125 seconds
                // gives 02:05 and 9 gives 00:09.
                UiPlayPanel.LabDownTime.text = string.Format("<size=50>{0}</size>", TimeStr((int)(restTime / 60)) + ":" + TimeStr((int)(restTime % 60)));
                // From ten seconds down, a large per-second number also pulses on screen.
                if (restTime <= 10)
                {
                    UiPlayPanel.LabRestTimeTips.gameObject.SetActive(true);
                    UiPlayPanel.LabRestTimeTips.text = restTime + "";
                    AnimMgr.EnlargeAndShrink(UiPlayPanel.LabRestTimeTips.transform, 1.6f, 0.4f);
                }
                if (restTime <= 0)
                {
                    EndGame();
                }

            });
        }

        /// <summary>
        /// A player is passed only from IsDead in mode 2, as the player whose death ended the
        /// round; the mode 1 branch does not use it.
        /// </summary>
        public void EndGame(BasePlayer player = null)
        {
            CommonData.SetGameOver(true);

            if (CommonData.GameMode == 1)
                PanelRoot.WinPanel.NewChildPanel<UiSettlementPanel>(@"UI/UiSettlement/UiSettlementPanel").Show();
            if (CommonData.GameMode == 2)
                PanelRoot.WinPanel.NewChildPanel<UiSurvivalSettlementPanel>(@"UI/UiSettlement/UiSurvivalSettlementPanel").ShowResult(PlayerPool.GetPlayerRank(), player);
            UiPlayPanel.CloseImmediate();
            // GameOver is dispatched last, after the game-over flag and the settlement panel are
            // set up.
            EventControl.Dispatch(this, "GameOver");

        }
        void HoleUp(int level)
        {
            string holeUpText;
            // Level 20 and above uses text 20008, the same threshold that triggers the mode 2
            // final countdown; lower levels use text 20009.
            if (level >= 20)
            {
                holeUpText = MultiLanguageMgr.GetText(20008);
            }
            else
            {

                holeUpText = MultiLanguageMgr.GetText(20009);
            }
            UiPlayPanel.TrHoleUp.GetComponentInChildren<Text>().text = holeUpText;
            // The banner is reset to y 100 before each tween, so every level-up starts from the
            // same spot. It then rises to y 400 in 0.6 s and hides.
            this.UiPlayPanel.TrHoleUp.localPosition = new Vector3(0, 100, 0);
            UiPlayPanel.TrHoleUp.gameObject.SetActive(true);
            UiPlayPanel.TrHoleUp.DOLocalMoveY(400, 0.6f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                UiPlayPanel.TrHoleUp.gameObject.SetActive(false);
            });
            // The new level is also passed to SceneTools.OffShadowCast.
            SceneMgr.Instance.SceneTools.OffShadowCast(level);


        }
        void IsDead(BasePlayer tmpPlayer)
        {
            // In mode 1 a death is not final. A banner shows the event's player name in that
            // player's hole color, and it hides when the 3-second scale tween on this object
            // completes.
            if (CommonData.GameMode == 1)//经典模式
            {
                this.UiPlayPanel.ObjResurrection.SetActive(true);

                string killText = string.Format("{0}<color=#{1}><size=48>{2}</size></color>{3}", MultiLanguageMgr.GetText(20010), tmpPlayer.HoleColor.Trim(), tmpPlayer.PlayerName, MultiLanguageMgr.GetText(20011));
                this.UiPlayPanel.ObjResurrection.GetTextByName("KilledLabel").text = killText;

                transform.DOScale(Vector3.one, 3f).OnComplete(() =>
                {
                    this.UiPlayPanel.ObjResurrection.SetActive(false);
                });

            }
            if (CommonData.GameMode == 2)//生死模式
            {
                // In mode 2 any reported death ends the round, and that player is passed to the
                // survival settlement.
                EndGame(tmpPlayer);
            }

        }
        //击杀玩家
        void KillPlayer(int score, BasePlayer killedPlayer)
        {
            _killCount++;
            string killText = MultiLanguageMgr.GetText(20003);
            string tipText = MultiLanguageMgr.GetText(20012);
            UiPlayPanel.LabKillPlayer.text = string.Format("{0}:{1}", killText, _killCount);
            UiPlayPanel.LabKillPlayerTips.text = tipText + " +" + score;
            // The tip takes the killed player's skin color and floats from y 50 to y 330 over one
            // second before hiding.
            UiPlayPanel.LabKillPlayerTips.color = killedPlayer.SkinColor;

            Transform tr = UiPlayPanel.TrKillPlayerTips;

            tr.gameObject.SetActive(true);
            tr.localPosition = new Vector3(0, 50, 0);

            tr.DOLocalMoveY(330, 1).SetEase(Ease.OutSine).OnComplete(() =>
            {
                tr.gameObject.SetActive(false);
            });

        }


        void RestTimeTipsShow(int time)
        {
            // Hides every child and then shows only RestTimeTips, so the 60 and 30 second notices
            // never stack.
            UiPlayPanel.TrRestTimeTips.HideAllChild();
            Transform tr = UiPlayPanel.TrRestTimeTips.Find("RestTimeTips");
            tr.gameObject.SetActive(true);

            AnimMgr.EnlargeAndCancelByOver(tr, 1f, 0.6f, 1);

            string tipStr = MultiLanguageMgr.GetText(20013);
            UiPlayPanel.TrRestTimeTips.GetTextByName("RestTimeTipsLabel").text = string.Format("{0}{1}", time, tipStr);
        }

        string TimeStr(int time)
        {
            // Pads the value to two digits: 5 becomes 05, while 10 and above are left as they are.
            if (time < 10) return "0" + time;
            return time + "";
        }

        void FlapText(int score)
        {
            // The prefab is loaded on first use and kept in this field for later pop-ups.
            if (FlapTextPrefab == null)
            {
                FlapTextPrefab = Resources.Load<GameObject>("Prefabs/FlapText");                                //特效预制体
            }
            GameObject tmp = gameObject.CreateLocalChild(FlapTextPrefab);
            tmp.GetComponentInChildren<Text>().text = "+" + score;
            tmp.transform.localPosition = new Vector3(0, 100, 0);
            Text txt = tmp.GetComponentInChildren<Text>();
            txt.color = Color.white;

            // Each pop-up rises from y 100 to y 200 in 0.6 s, then fades its text to transparent
            // over 0.3 s and is destroyed.
            tmp.transform.DOLocalMoveY(200, 0.6f).SetEase(Ease.OutSine)
                .OnComplete(() =>
                {
                    DOTween.ToAlpha(() => txt.color, color => txt.color = color, 0, 0.3f).SetEase(Ease.InCirc).OnComplete(() =>
                    {

                        tmp.SetActive(false);
                        Destroy(tmp);
                    });
                });

            // Vibration is throttled: _isVibrating stays set until a 0.05 s tween finishes, so
            // scores that arrive in that window do not vibrate again.
            if (HoleDataMgr.UserData.setting.ShockOpen == 1 && !_isVibrating)
            {
                _isVibrating = true;
                Singleton<SDKManager>.Instance.Vibrate(50);
                transform.DOScale(Vector3.one, 0.05f).SetEase(Ease.OutElastic).OnComplete(() => { _isVibrating = false; });
            }

        }

        bool _isVibrating;


        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes every EventControl listener registered with this object as owner.
            EventControl.RemoveListener(this);
        }
    }
}
