/*
 * Drives one hole, whether human- or AI-controlled. Awake adds HoleSkin and BasePlayerInfo, finds
 * the named children and registers with ColliderTrigger, and play starts three seconds after
 * Start. Each frame, Update checks this hole against every other live hole from PlayerPool and
 * lets the larger kill the smaller when their centres are close enough, then MoveLimit clamps the
 * position to the current scene's boundary. Buildings swallowed arrive through
 * AddScore(BaseBuilding). When Score reaches UpLevelExp, UpLevel and SetHole read HoleLevelConfig
 * for the next threshold and radius and rescale the hole. After a kill, mode 1 resurrects the
 * loser later and mode 2 deactivates it.
 */
using BlackHole;
using DG.Tweening;
using SoulEngine;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BlackHole
{
    public class BasePlayer : MonoBehaviour
    {
        public bool IsGameStart { get; private set; }
        public bool IsDead { get; private set; }

        public HoleSkin Skin;
        public BasePlayerInfo BaseInfo;

        public string PlayerName;
        public int PlayerLevel;
        /// <summary>
        /// True when this object sits on the layer named "player"; SetLayer decides that.
        /// </summary>
        protected bool IsPlayer { get { return gameObject.layer == LayerMask.NameToLayer("player"); } }
        public int HoleLevel;
        /// <summary>
        /// Starts at 2 and is replaced from HoleLevelConfig in SetHole; it is also the uniform
        /// scale of the hole and the size limit for swallowable buildings.
        /// </summary>
        public int HoleRadius;
        public float MoveSpeed;

        public int Score;
        /// <summary>
        /// Counts only building scores, unlike Score, which also gains kill rewards and the fixed
        /// 8-point adds.
        /// </summary>
        public int EateBuildingScore;
        /// <summary>
        /// CurLevelExp is the Score at which the current level was reached and UpLevelExp the Score
        /// needed for the next; the experience bar is the fraction between them.
        /// </summary>
        public int CurLevelExp;
        public int UpLevelExp;
        private Transform _trTongzi;

        public GameObject HuangguanObj;
        public GameObject BlackHole;
        public ColliderTrigger ColliderTrigger;
        public List<Transform> ChaseBuildings;

        public string HoleColor;
        public Color SkinColor;
        public bool IsTrail;
        float _tmpDistance;
        float radians;
        int _addScore;

        protected virtual void Awake()
        {
            // Added at runtime, so every hole gets its own skin and info components.
            Skin = gameObject.AddComponent<HoleSkin>();
            BaseInfo = gameObject.AddComponent<BasePlayerInfo>();

            IsGameStart = false;
            HoleLevel = 1;
            HoleRadius = 2;
            IsDead = false;
            MoveSpeed = CommonData.MinMoveSpeed;

            // UpLevel null-checks _trTongzi, while the next three lookups are used directly.
            _trTongzi = gameObject.transform.GetChildByName("Tongzi");
            HuangguanObj = gameObject.transform.GetChildByName("Huangguan").gameObject;
            BlackHole = gameObject.transform.GetChildByName("BlackHole").gameObject;
            BlackHole.SetActive(true);
            ColliderTrigger = gameObject.transform.GetChildByName("ColliderTrigger").gameObject.AddComponent<ColliderTrigger>();
            ColliderTrigger.Set(this, AddScore);

            // The game-over event stops play; OnDestroy removes this listener.
            EventControl.AddListener(this, "GameOver", () => { IsGameStart = false; });
        }

        protected virtual void Start()
        {
            // Invoke calls GameStart by name after 3 seconds; until then AddScore(BaseBuilding)
            // ignores swallowed buildings.
            Invoke("GameStart", 3f);
        }

        void GameStart()
        {
            IsGameStart = true;
        }

        protected virtual void Update()
        {
            if (!IsDead)
            {
                // Each pair is seen from both sides, but the loser's IsDead is set at once, so the
                // other side skips it and a kill happens once.
                foreach (var item in PlayerPool.GetPlayers())
                {
                    if (item == this) continue;

                    if (item.IsDead) continue;

                    _tmpDistance = Vector3.Distance(new Vector3(item.transform.position.x, transform.position.y, item.transform.position.z), transform.position);
                    // The distance is taken in the horizontal plane at this hole's height. A kill
                    // needs it below half the radius difference: radii 6 and 2 give a threshold of
                    // 2, so centres 1.5 apart kill. Equal radii give 0, which no distance is
                    // below.
                    if (_tmpDistance < Math.Abs(item.HoleRadius - HoleRadius) / 2f)
                    {
                        // The other hole is larger, so this one dies and the other is credited
                        // with the kill.
                        if (item.HoleRadius > HoleRadius)
                        {
                            IsKilled(item);
                            item.BaseInfo.KillCount++;
                            HoleDataMgr.UnLockNewSkinAndNotice();
                        }
                        else
                        {
                            item.IsKilled(this);
                            BaseInfo.KillCount++;
                            HoleDataMgr.UnLockNewSkinAndNotice();
                        }
                    }
                }
            }

            // Runs even while dead.
            MoveLimit();
        }

        private void MoveLimit()
        {
            if (CommonData.GameOver)
            {
                return;
            }

            // Square arena. Once a coordinate reaches the boundary minus half the radius, it is
            // set 0.05 inside that limit and y is reset to 0. For example, boundary 50 and radius
            // 4 give a limit of 48, so x 49 becomes 47.95. Multiplying by x/|x| keeps the sign, so
            // x -49 becomes -47.95.
            if (CommonData.SceneName == "City")
            {
                if (Math.Abs(transform.position.x) >= CommonData.BoundaryDistance - HoleRadius / 2f)
                {
                    float a = (CommonData.BoundaryDistance - HoleRadius / 2f - 0.05f) * transform.position.x / Math.Abs(transform.position.x);
                    transform.position = new Vector3(a, 0, transform.position.z);
                }
                if (Math.Abs(transform.position.z) >= CommonData.BoundaryDistance - HoleRadius / 2f)
                {
                    float a = (CommonData.BoundaryDistance - HoleRadius / 2f - 0.05f) * transform.position.z / Math.Abs(transform.position.z);
                    transform.position = new Vector3(transform.position.x, 0, a);
                }
            }

            // Round arena. Past CommonData.SphereBoundary from the boundary object, the hole is
            // placed back on that circle at the same bearing, then 0.1 further inward. Atan2(x, z)
            // paired with Sin for x and Cos for z recovers the direction.
            if (CommonData.SceneName == "Haidao" && Vector3.Distance(transform.position, SceneMgr.Instance.SceneTools.SphereBoundary.position) >= CommonData.SphereBoundary)
            {
                Vector3 vec = transform.position - SceneMgr.Instance.SceneTools.SphereBoundary.position;
                radians = Mathf.Atan2(vec.x, vec.z);
                transform.position = new Vector3(Mathf.Sin(radians) * CommonData.SphereBoundary, 0f, Mathf.Cos(radians) * CommonData.SphereBoundary) + SceneMgr.Instance.SceneTools.SphereBoundary.position - vec.normalized * 0.1f;
            }

            if (CommonData.SceneName == "Jurassic")
            {
                if (Math.Abs(transform.position.x) >= CommonData.JurassicBoundary - HoleRadius / 2f)
                {
                    float a = (CommonData.JurassicBoundary - HoleRadius / 2f - 0.05f) * transform.position.x / Math.Abs(transform.position.x);
                    transform.position = new Vector3(a, 0, transform.position.z);
                }
                if (Math.Abs(transform.position.z) >= CommonData.JurassicBoundary - HoleRadius / 2f)
                {
                    float a = (CommonData.JurassicBoundary - HoleRadius / 2f - 0.05f) * transform.position.z / Math.Abs(transform.position.z);
                    transform.position = new Vector3(transform.position.x, 0, a);
                }
            }

            if (CommonData.SceneName == "Changan")
            {
                if (Math.Abs(transform.position.x) >= CommonData.ChangAnBoundary - HoleRadius / 2f)
                {
                    float a = (CommonData.ChangAnBoundary - HoleRadius / 2f - 0.05f) * transform.position.x / Math.Abs(transform.position.x);
                    transform.position = new Vector3(a, 0, transform.position.z);
                }
                if (Math.Abs(transform.position.z) >= CommonData.ChangAnBoundary - HoleRadius / 2f)
                {
                    float a = (CommonData.ChangAnBoundary - HoleRadius / 2f - 0.05f) * transform.position.z / Math.Abs(transform.position.z);
                    transform.position = new Vector3(transform.position.x, 0, a);
                }
            }

            // The Christmas arena is a rectangle: ChristmasBoundary_X limits x and
            // ChristmasBoundary_Y limits z.
            if (CommonData.SceneName == "Christmas")
            {
                if (Math.Abs(transform.position.x) >= CommonData.ChristmasBoundary_X - HoleRadius / 2f)
                {
                    float a = (CommonData.ChristmasBoundary_X - HoleRadius / 2f - 0.05f) * transform.position.x / Math.Abs(transform.position.x);
                    transform.position = new Vector3(a, 0, transform.position.z);
                }
                if (Math.Abs(transform.position.z) >= CommonData.ChristmasBoundary_Y - HoleRadius / 2f)
                {
                    float a = (CommonData.ChristmasBoundary_Y - HoleRadius / 2f - 0.05f) * transform.position.z / Math.Abs(transform.position.z);
                    transform.position = new Vector3(transform.position.x, 0, a);
                }
            }

            if (CommonData.SceneName == "Candyworld")
            {
                if (Math.Abs(transform.position.x) >= CommonData.CandyBoundary - HoleRadius / 2f)
                {
                    float a = (CommonData.CandyBoundary - HoleRadius / 2f - 0.05f) * transform.position.x / Math.Abs(transform.position.x);
                    transform.position = new Vector3(a, 0, transform.position.z);
                }
                if (Math.Abs(transform.position.z) >= CommonData.CandyBoundary - HoleRadius / 2f)
                {
                    float a = (CommonData.CandyBoundary - HoleRadius / 2f - 0.05f) * transform.position.z / Math.Abs(transform.position.z);
                    transform.position = new Vector3(transform.position.x, 0, a);
                }
            }
        }

        /// <summary>
        /// Column 2 of the skin row is the colour string, and column 5 equal to "1" enables the
        /// trail. An unknown index only logs, keeps the previous HoleColor and still passes the
        /// index to Skin.Change.
        /// </summary>
        public void ChangeSkin(int index)
        {
            if (ConfigMgr.SkinConfig.ContainsKey(index.ToString()))
            {
                HoleColor = ConfigMgr.SkinConfig[index.ToString()][2];
                IsTrail = ConfigMgr.SkinConfig[index.ToString()][5] == "1";
            }
            else
            {
                Log.Error("ChangeSkin: " + index);
            }

            SkinColor = KengineExtension.ConvertToColor(HoleColor);
            Skin.Change(index);
        }

        /// <summary>
        /// Called on the loser with the winner as argument. The winner gains HoleLevel * 5 + 5 of
        /// the loser, e.g. level 3 gives 20. It is added straight to Score, so the level threshold
        /// is next checked at the winner's next AddScore call.
        /// </summary>
        public virtual void IsKilled(BasePlayer player)
        {
            IsDead = true;
            
            BlackHole.SetActive(false);
            Skin.SkinObj.SetActive(false);
            BaseInfo.ObjPlayerInfo.SetActive(false);
            _addScore = HoleLevel * 5 + 5;
            player.Score += _addScore;
            // Score and kill popups fire only when the winner is the human player.
            if (PlayerPool.IsPlayer(player))
            {
                EventControl.Dispatch(this, "ScoreUpdate", _addScore);
                //获得战斗积分弹框
                EventControl.Dispatch(this, "KillPlayer", _addScore, this);
            }

            if (PlayerPool.IsPlayer(this))
            {
                SceneMgr.Instance.FollowCamera.ActiveGrey(true);
                // An ad shows only in mode 1, and only after more than two games played.
                if (CommonData.GameMode == 1 && HoleDataMgr.UserData.PlayGameCount > 2)
                {
                    Singleton<AdsManager>.Instance.ShowAds(Singleton<AdsManager>.Instance.jixuyouxi);
                }
            }

            if (CommonData.GameMode == 1)
            {
                // Invoke calls Resurrection by name after CommonData.ResurrectionTime seconds.
                Invoke("Resurrection", CommonData.ResurrectionTime);

            }

            if (CommonData.GameMode == 2)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Restores the hole with its level, radius and score unchanged.
        /// </summary>
        public virtual void Resurrection()
        {
            IsDead = false;
            BlackHole.SetActive(true);
            Skin.SkinObj.SetActive(true);
            BaseInfo.ObjPlayerInfo.SetActive(true);
            // The human player is identified by object name and only has its grey camera filter
            // removed. Any other hole is moved by a random offset per axis; Random.Range with int
            // arguments excludes its maximum, so the offset runs from -30 to 29.
            if (gameObject.name == SceneMgr.Instance.Player.gameObject.name)
            {
                SceneMgr.Instance.FollowCamera.ActiveGrey(false);
            }
            else
            {
                transform.position = new Vector3(transform.position.x + UnityEngine.Random.Range(-30, 30), 0, transform.position.z + UnityEngine.Random.Range(-30, 30));
            }
        }

        public void SetLayer(int layer)
        {
            Transform[] objs = transform.GetComponentsInChildren<Transform>();
            for (int i = 0; i < objs.Length; i++)
            {
                // The ColliderTrigger child always goes on LayerMgr.Trigger, and every other
                // object gets the given layer.
                objs[i].gameObject.layer = objs[i].name == "ColliderTrigger" ? LayerMgr.Trigger : layer;
            }
        }

        public void AddScore(BaseBuilding building)
        {
            // Only objects tagged "building" with a name of at least four characters count,
            // matching how BaseBuilding derives Key, and only after GameStart. CalculateCount runs
            // before the config check, so counters advance even for keys with no score row.
            if (building.gameObject.tag == "building" && building.name.Length >= 4 && IsGameStart)
            {
                BaseInfo.CalculateCount(building.Key);

                if (!ConfigMgr.ScoreConfig.ContainsKey(building.Key))
                {
                    return;
                }
                Score = Score + building.Score;
                EateBuildingScore += building.Score;
                if (gameObject.name == SceneMgr.Instance.Player.gameObject.name)
                {
                    EventControl.Dispatch(this, "ScoreUpdate", building.Score);
                }
                // Progress within the current level: CurLevelExp 100, UpLevelExp 200 and Score 150
                // give 0.5. A full or overfull bar is shown as empty.
                Skin.CurExpImage.fillAmount = (Score - CurLevelExp) * 1f / (UpLevelExp - CurLevelExp);

                if (Skin.CurExpImage.fillAmount >= 1)
                {
                    Skin.CurExpImage.fillAmount = 0;
                }

                // Raises at most one level per call, up to level 20. After UpLevel sets
                // CurLevelExp to UpLevelExp, a level with no HoleLevelConfig row leaves the two
                // equal, which blocks further level-ups.
                if (Score >= UpLevelExp && CurLevelExp < UpLevelExp && HoleLevel < 20)
                {
                    UpLevel();
                }
            }
        }

        /// <summary>
        /// Fixed 8-point gain that skips the building counters, the ScoreUpdate event and the
        /// IsGameStart check.
        /// </summary>
        public void AddScore()
        {
            Score = Score + 8;

            Skin.CurExpImage.fillAmount = (Score - CurLevelExp) * 1f / (UpLevelExp - CurLevelExp);

            if (Skin.CurExpImage.fillAmount >= 1)
            {
                Skin.CurExpImage.fillAmount = 0;
            }

            if (Score >= UpLevelExp && CurLevelExp < UpLevelExp && HoleLevel < 20)
            {
                UpLevel();
            }
        }

        /// <summary>
        /// Move speed grows linearly with level: level 4 gives MinMoveSpeed + 3 * AddMoveSpeed.
        /// </summary>
        protected virtual void UpLevel()
        {
            HoleLevel++;
            CurLevelExp = UpLevelExp;
            SetHole(HoleLevel);
            MoveSpeed = CommonData.MinMoveSpeed + (HoleLevel - 1) * CommonData.AddMoveSpeed;

            // 更新黑洞光环
            if (_trTongzi != null)
            {
                // Re-centres _trTongzi under the hole just below ground height.
                _trTongzi.transform.position = new Vector3(transform.position.x, -0.1f, transform.position.z);
            }
        }

        /// <summary>
        /// Columns 1 and 2 of the level row are the next threshold and the radius. A missing row
        /// leaves the threshold, radius, scale and chase list unchanged. The radius is tweened in
        /// as a uniform scale over 0.2 seconds, and ChaseBuildings is refilled with buildings no
        /// wider than the new radius.
        /// </summary>
        public void SetHole(int level)
        {
            string key = level.ToString();
            if (!ConfigMgr.HoleLevelConfig.ContainsKey(key))
            {
                return;
            }

            string[] data = ConfigMgr.HoleLevelConfig[key];
            UpLevelExp = int.Parse(data[1]);
            HoleRadius = int.Parse(data[2]);
            transform.DOScale(Vector3.one * HoleRadius, 0.2f);
            ChaseBuildings = BuildingPool.GetEateBuildings(HoleRadius);
        }

        public void ActiveHuangguan(bool state)
        {
            HuangguanObj.SetActive(state);
        }

        protected virtual void OnDestroy()
        {
            // Drops the game-over listener registered in Awake.
            EventControl.RemoveListener(this);
        }
    }
}
