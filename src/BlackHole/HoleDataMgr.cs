/*
 * Loads the player's persistent UserData and keeps it as one JSON string in PlayerPrefs under
 * "HoleUserData". When that string is absent, it builds the data from individual PlayerPrefs keys
 * instead. After a round, SetEateMaxCount raises the stored per-category records.
 * UnLockNewSkinAndNotice then compares those records with skin thresholds from
 * ConfigMgr.SkinConfig, granting and saving each newly earned skin. IsUnlock separately checks a
 * skin's coin price against the current coins.
 */
using UnityEngine;
using SoulEngine;

namespace BlackHole
{
	public class HoleDataMgr
	{
		public static UserData UserData;

		public HoleDataMgr()
		{

		}

		public static void Init()
		{
			UserData = new UserData();
			LoadLocalUserData();
			Log.Debug(PlayerPrefs.GetString("HoleUserData", null));
			CommonData.shareUrl = Resources.Load<TextAsset>("shareUrl").text;
		}

        /// <summary>
        /// 从本地加载用户数据
        /// </summary>
        private static void LoadLocalUserData()
		{
			string json = PlayerPrefs.GetString("HoleUserData", null);

			// Saved JSON takes priority: every field comes from FromJson and nothing below runs.
			if (!string.IsNullOrEmpty(json))
            {
                UserData = JsonUtility.FromJson<UserData>(json);
                UserData.UnLockMapData();
				return;
			}
			Log.Info("Hole User Data Is Null...");
			UserData = new UserData();
			// Level comes from the first comma field of "UserLevel" (default "1,0") only while
			// "PlayerLevel" is 1 or unset; a larger "PlayerLevel" overrides it. Example: UserLevel
			// "4,120" with no PlayerLevel gives Level 4, while PlayerLevel 7 gives 7.
			string localUserData = PlayerPrefs.GetString("UserLevel", "1,0");
			if (!string.IsNullOrEmpty(localUserData))
			{
				if(PlayerPrefs.GetInt (PrefsData.PlayerLevel,1)<=1)
				{
					UserData.Level = int.Parse (localUserData.Split(',')[0]);
				
				}
			}
			if(PlayerPrefs.GetInt (PrefsData.PlayerLevel,1)>1)
			{
				UserData.Level = PlayerPrefs.GetInt (PrefsData.PlayerLevel,1);
			}
			if(PlayerPrefs.GetInt("PlayerCurExp", 0)>0)
			{
				UserData.CurExp = PlayerPrefs.GetInt("PlayerCurExp", 0);
			}
			UserData.UserName = PlayerPrefs.GetString("PlayerName", string.Empty);
			UserData.CurSkin = PlayerPrefs.GetInt("CurSkin");
			UserData.CurCoin = PlayerPrefs.GetInt("PlayerCurCoin", 0);
            UserData.LoignTime = PlayerPrefs.GetInt(PrefsData.LoginData, 0);
			UserData.LoignCount = PlayerPrefs.GetInt(PrefsData.LoginCount, 0);

			//得分
			UserData.EateLouMaxCount = PlayerPrefs.GetInt (PrefsData.Skin12);
			UserData.EateCarMaxCount = PlayerPrefs.GetInt (PrefsData.Skin13);
			UserData.EatePeopleMaxCount = PlayerPrefs.GetInt (PrefsData.Skin14);
			UserData.EatePoliceMaxCount = PlayerPrefs.GetInt (PrefsData.Skin15);
			//杀掉对方次数
			UserData.KillMaxCount = PlayerPrefs.GetInt (PrefsData.Skin16);
			UserData.setting.ShockOpen = PlayerPrefs.GetInt ("ShockOpen", 1);
			UserData.setting.GraphicLevel = PlayerPrefs.GetInt ("GraphicLevel", 3);
            UserData.GameModel = PlayerPrefs.GetInt (PrefsData.GameModel, (int)PlayMode.Rank);

            // Writing the assembled JSON at once means later launches take the saved-JSON path
            // above instead of rebuilding from separate keys.
            PlayerPrefs.SetString("HoleUserData", JsonUtility.ToJson(UserData));
            UserData.UnLockMapData();

        }

        private static void LoadSkins()
        {
            for (int i = 6; i < ConfigMgr.SkinConfig.Count; i++)
            {
                if (IsUnlock(i))
                {
                }
            }
        }

        public static void SetEateMaxCount(BasePlayerInfo info)
        {
	        // Records only change in Rank mode. Each field keeps the larger of the stored best and
	        // this round's count; for example, a stored 12 cars and 9 this round stays 12.
	        if (CommonData.GameMode == (int)PlayMode.Rank)
	        {
		        //杀掉对方次数
		        if (UserData.KillMaxCount < info.KillCount)
		        {
			        UserData.KillMaxCount = info.KillCount;
		        }
		        //车得分
		        if (UserData.EateCarMaxCount < info.CarCount)
		        {
		            UserData.EateCarMaxCount = info.CarCount;
		        }
		        //娄得分
		        if (UserData.EateLouMaxCount < info.LouCount)
		        {
			        UserData.EateLouMaxCount = info.LouCount;
		        }
		        //人得分
		        if (UserData.EatePeopleMaxCount < info.PeopleCount)
		        {
			        UserData.EatePeopleMaxCount = info.PeopleCount;
		        }
		        //警察得分
		        if (UserData.EatePoliceMaxCount < info.PoliceCount)
		        {
			        UserData.EatePoliceMaxCount = info.PoliceCount;
		        }
	        }
        }

        /// <summary>
        /// Unlocks each skin whose record target (SkinConfig column 8) the player's record has
        /// reached, saves, and shows the unlock tip.
        /// </summary>
        public static void UnLockNewSkinAndNotice()
        {
            // Rows are looked up by the strings "0" to Count-1, so the config must be keyed by
            // consecutive indices from zero.
            for (int i = 0; i < ConfigMgr.SkinConfig.Count; i++)
            {
                string[] row = ConfigMgr.SkinConfig[i.ToString()];
                int skinId = int.Parse(row[0]);
                // Column 0 is the skin id and column 8 the record threshold; an empty threshold
                // means no record unlock. Example: id 13 with threshold "50" unlocks once
                // EateCarMaxCount reaches 50. Owned skins are skipped, so each unlock fires once.
                if (row[8] != string.Empty && !UserData.IsGetSkin(skinId) && GetRecord(skinId) >= int.Parse(row[8]))
                {
                    UserData.UpdateSkin(skinId, true);
                    PlayerPrefs.SetString("HoleUserData", JsonUtility.ToJson(UserData));
                    EventControl.Dispatch(UnitySingleton<SoulEngine.UI.UiManager>.Instance, "Skin_Unlock", skinId);
                }
            }
        }

        /// <summary>
        /// Maps a skin id to the UserData stat its threshold is measured against. Skins 9 and 10
        /// share Level, and any other id yields 0.
        /// </summary>
        private static int GetRecord(int skinId)
        {
            switch (skinId)
            {
                case 8:
                    return UserData.LoignCount;
                case 9:
                case 10:
                    return UserData.Level;
                case 12:
                    return UserData.EateLouMaxCount;
                case 13:
                    return UserData.EateCarMaxCount;
                case 14:
                    return UserData.EatePeopleMaxCount;
                case 15:
                    return UserData.EatePoliceMaxCount;
                case 16:
                    return UserData.KillMaxCount;
            }
            return 0;
        }

		/// <summary>
		/// Column 4 is the coin price, and an id absent from the config gives false. Example: price
		/// 300 with 250 coins gives false.
		/// </summary>
		public static bool IsUnlock(int skinId)
		{
			if (!ConfigMgr.SkinConfig.ContainsKey(skinId.ToString()))
			{
				return false;
			}
			int cost=int.Parse(ConfigMgr.SkinConfig[skinId.ToString()][4]);
			if(UserData.CurCoin>=cost)
			{
				return true;
			}
			return false;
		}
	}
}
