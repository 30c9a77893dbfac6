/*
 * Scene singleton that runs a round. Awake creates the scene canvas and mini-scene controller,
 * finds the follow camera and SceneTools, listens for "GameStart" and "GameOver", and saves
 * UserData once a second. GameStart spawns the local Player and the robots through PlayerPool.
 * GameOver updates the stored start odds and picks the next CommonData.AiFlag from them. Clear
 * destroys the spawned holes.
 */
using SoulEngine;
using UnityEngine;


namespace BlackHole
{
	/// <summary>
	/// 整个场景的逻辑管理脚本，管理玩家管理敌人
	/// </summary>
	public class SceneMgr : UnitySingleton<SceneMgr>
	{
		public FollowCamera FollowCamera;
		//  场景的其他设定数据
		public SceneTools SceneTools;
		// 【临时】场景中的UI界面，本来应该是通过某种单例传出来的，现在先这么做
	    public GameObject SceneCanvas;

		public static MiniScenesController MiniScenesController;

		public Player Player { get; private set; }

		private BasePlayer _firstPlayer;

		/// <summary>
		/// 玩家修改游戏初始概率
		/// </summary>
		private readonly int[] _odds = { -20, -10, 0, 5, 10, 15, 20 };

		protected override void Awake()
		{
		    base.Awake();
		    this.SceneTools = FindObjectOfType<SceneTools>();
		    SceneCanvas = UnityExtend.CreateLocalChild(this.gameObject,Resources.Load<GameObject>("Prefabs/SceneCanvas")) ;
			FollowCamera = this.gameObject.GetComponentInChildren<FollowCamera>();
			MiniScenesController = UnityExtend.CreateLocalChild(this.gameObject,Resources.Load<GameObject>("Prefabs/MiniScenesController")).GetComponent<MiniScenesController>();
			EventControl.AddListener<int>(this, "GameStart", this.GameStart);
			EventControl.AddListener(this, "GameOver", this.GameOver);

			// Record runs every second starting after one second, writing the same "HoleUserData"
			// key that HoleDataMgr reads at start.
			InvokeRepeating("Record",1,1);
		}
	    public void Record()
	    {
		    PlayerPrefs.SetString("HoleUserData", JsonUtility.ToJson(HoleDataMgr.UserData));
	    }

		/// <summary>
		/// 游戏开始时调用的函数，初始化玩家、异形兽等
		/// </summary>
		/// <param name="gameModel"></param>
		public void GameStart(int gameModel)
		{
			FollowCamera.PlaySetting();
            LoadRobots();
		}

		/// <summary>
		/// 游戏结束时调用，清除数据
		/// </summary>
		public void GameOver()
		{
			SetAiFlag();
		}

		/// <summary>
		/// 设置黑洞概率
		/// </summary>
		private void SetAiFlag()
		{
			// Uses the score order GetPlayers just sorted; an index above 6 means the player
			// finished eighth or lower.
			int playerIndex = PlayerPool.GetPlayers().IndexOf(Player);
			if (playerIndex > 6)
			{
				HoleDataMgr.UserData.StartOdds += 10;
			}
			if (HoleDataMgr.UserData.StartOdds < 0)
			{
				HoleDataMgr.UserData.StartOdds = 0;
			}
			// Integer Random.Range excludes its maximum, so rolls are 0 to 99 and suffixes 1 to 4.
			// Example: StartOdds 30 gives a 30 percent chance of "1001" to "1004", otherwise
			// "2001" to "2004".
			int randomOdds = UnityEngine.Random.Range(0, 100);
			if (randomOdds < HoleDataMgr.UserData.StartOdds)
			{
				CommonData.AiFlag = 1000 + UnityEngine.Random.Range(1, 5) + "";
			}
			else
			{
				CommonData.AiFlag = 2000 + UnityEngine.Random.Range(1, 5) + "";
			}
			Log.Warning("StartOdds: " + HoleDataMgr.UserData.StartOdds + " --- AiFlag: " + CommonData.AiFlag);
		}


		public void Init()
		{

		}
		public void ResetScene()
		{
			Clear();
		}


		private void LoadRobots()
		{
			//加载核心数据
			PlayerPool.Reset();

			//获取玩家出生地
			Transform trNode = this.SceneTools.transform.GetChildByName("GenerateNodes");
			// One random child of "GenerateNodes" is the shared spawn centre for the player and
			// every robot.
			Vector3 pos = trNode.GetChild(UnityEngine.Random.Range(0, trNode.childCount)).position;
			// 加载一个玩家
			Player = PlayerPool.LoadPlayer<Player>(LayerMgr.Player, CommonData.IsTryUsingSkin ? CommonData.TryUsingSkinId : HoleDataMgr.UserData.CurSkin);
			Player.gameObject.name = "Player";
			// Each GetCreatePosition call uses up one spawn node, so SceneTools needs one node per
			// hole: 7 in Rank mode, 20 otherwise.
			Player.transform.position = this.SceneTools.GetCreatePosition(pos).position;
			//是否继承关卡分数和黑洞等级
		    if (CommonData.ChangeHoleInit)
		    {
                // Both branches call SetHole(1); they differ only in calling AddScore versus
                // zeroing Score.
                Player.SetHole(1);
		        Player.AddScore();
		    }
		    else
		    {
                Player.SetHole(1);
		        Player.Score = 0;
		    }
            Player.PlayerName = HoleDataMgr.UserData.UserName;
			Player.SetCamera(FollowCamera);
			// 加载异形兽
			for (int i = 0; i < 19; i++)
			{
				// Rank mode stops after six robots; other modes load all 19.
				if (CommonData.GameMode == (int) PlayMode.Rank && i >= 6)
					break;
				// Robot layers run upward from 11, one per robot, which lets PlayerPool.GetPlayer
				// find a robot by layer.
				int layer = LayerMgr.Robot + i;
				int curSkin = PlayerPool.GetRandomSkin();
					Log.Debug ("curSkin: "+curSkin);
					Robot robot = PlayerPool.LoadPlayer<Robot>(layer, curSkin);
					// AI黑洞半径
					if(i<2)
					{
					// Indices 0 and 1 get High, 2 and 3 Middle, and the rest Lower.
					robot.RType=RobotType.High;
					}
					else
						if(i>=2&&i<4)
					{
						robot.RType=RobotType.Middle;
					}else
					{
						robot.RType=RobotType.Lower;
					}
					robot.transform.position = this.SceneTools.GetCreatePosition(pos).position;
					robot.SetHole(1);
					robot.PlayerName = PlayerPool.GetRandomName();
					robot.Number = i;
					robot.gameObject.name = "Robot:" + i;
			}
		}

	    /// <summary>
		/// 清除数据
		/// </summary>
		public void Clear()
		{
			_firstPlayer = null;
            //清理玩家数据
			PlayerPool.Clear();
			//清除主角数据
			if (Player != null)
			{
				Destroy(Player.gameObject);
				Player = null;
			}
		}

        /// <summary>
        /// 场景灯光开关
        /// </summary>
        /// <param name="state"></param>
        public void ActiveLight(bool state)
        {
            //灯光
            var lightComp = this.gameObject.GetComponentInChildren<Light>();
            if (lightComp == null)
                return;
            // True sets soft shadows. False removes them and calls OffShadowCast with its default
            // level, which turns off shadow casting on every tracked building.
            if (state)
            {
				lightComp.shadows = LightShadows.Soft;
			}
            else
            {
                lightComp.shadows = LightShadows.None;
                if (this.SceneTools != null)
                    this.SceneTools.OffShadowCast();
            }
        }
	}
}
