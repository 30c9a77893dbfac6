using UnityEngine;


namespace BlackHole
{
	/// <summary>
	/// 游戏公用数据
	/// </summary>
	public class CommonData
	{
		/// <summary>
		/// 玩家最小可移动速度
		/// </summary>
		public const float MinMoveSpeed = 10f;
		/// <summary>
		/// 每次吃物体后加的移动速度
		/// </summary>
		public const float AddMoveSpeed = 0.5f;
		/// <summary>
		/// 角色复活时间
		/// </summary>
		public const float ResurrectionTime = 5f;
		
		/// <summary>
		/// 游戏结束后结算界面往下滚动时间
		/// </summary>
		public const float GameEndDownTime = 120;
		/// <summary>
		/// 无尽模式下游戏往下滚动时间
		/// </summary>
		public const float SurvivalModeEndDownTime = 15;
		/// <summary>
		/// 玩家吃物体距离
		/// </summary>
		public const float EateDistance = 40;
		/// <summary>
		/// 玩家边界距离
		/// </summary>
		public const float BoundaryDistance = 124.5f;
		/// <summary>
		/// 球型时的玩家边界范围
		/// </summary>
		public const float SphereBoundary = 206;
		/// <summary>
		/// 侏罗纪时的玩家边界范围
		/// </summary>
		public const float JurassicBoundary = 165f;
		/// <summary>
		/// 长安地图的边界范围
		/// </summary>
		public const float ChangAnBoundary = 114;
		/// <summary>
		/// 圣诞节地图的边界范围  X
		/// </summary>
		public const float ChristmasBoundary_X = 120;
		/// <summary>
		/// 圣诞节地图的边界范围  Y
		/// </summary>
		public const float ChristmasBoundary_Y = 165;
		/// <summary>
		/// 糖果地图的边界范围
		/// </summary>
		public const float CandyBoundary = 130;


		public static bool GameOver;
		public static string AiFlag = "1001";

		public static string SceneName = string.Empty;
		public static string shareUrl = string.Empty;

		public static bool ShowShareSkinDialog;
		/// <summary>
		/// 分享送礼物 皮肤id
		/// </summary>
		public const int ShareGiftSkin = 20;
		/// <summary>
		/// 观看广告送礼物 皮肤id
		/// </summary>
		public const int WatchAdsSkin = 16;

		public static int PlayMapGameCount;
		public static int PlaySkinGameCount;
		public static int ClickSkinModelCount;
		public static bool IsTryUsingSkin;
		public static int TryUsingSkinId;
		public static bool IsTryLockMap;
		public static bool ResultBackToMain;
		public static bool ClickDoubleAward;
		public static int CurMapId;
		//玩ios解锁皮肤游戏局数
		public static int PlayIOSSkinGameCount;

		public static int GameMode { get; private set; }
		
		/// <summary>
		/// 玩家是否升级
		/// </summary>
		public static bool isLevUp = false;
		
		/// <summary>
		/// 游戏约束
		/// </summary>
		public static int HoleBigClose;
		
		/// <summary>
		/// 是否要重新初始化黑洞
		/// </summary>
		public static bool ChangeHoleInit;

		//免费金币个数
		public static int FreeCoinCount = 5;
		public static void SetGameMode(int mode)
		{
			GameMode = mode;
		}

		public static void SetGameOver(bool value )
		{
			GameOver = value;
		}
	}
}
