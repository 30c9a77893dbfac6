/*
 * Holds the player's saved progress and answers ownership and score queries for the rest of the
 * game. The constructor seeds a fresh profile with skins 0 to 5 and city 0 already owned, plus one
 * zero score per row of ConfigMgr.ScenesConfig, so that config must be loaded before a new
 * UserData is created. Skins and cities share the UserSkin record and are found by linear scans.
 * The add methods skip ids already present. ConfigMgr rows decide which skins and maps count as
 * locked and which maps unlock by Level.
 */
namespace BlackHole
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class UserData
    {
        public int CurExp;
        public int CurSkin;
        public int MaxScore;
        public List<UserSkin> SkinList;
        public int WinCount;
        public int LoignTime;
        public int LoignCount;
        public int KillMaxCount;
        public int EateLouMaxCount;
        public int EateCarMaxCount;
        public int EatePeopleMaxCount;
        public int EatePoliceMaxCount;
        public UserSetting setting;
        public int CurCoin;
        public List<MapMaxScore> MaxScoreScene;
        public int GiftCoinCount;
        public int DoubleCoinAwardCount;
        public int PlayGameCount;
        public string UserName = string.Empty;
        public int Level = 1;
        public int LastRank = 2;
        public List<UserSkin> CityList;
        public int ShareGetSkin;
        public int ShareGetCoin;
        public int RemoveAds;
        public int shareCount;
        public int buyCoin;
        public int GameModel = 1;
        public int HoleBigAwardCount;
        public int StartOdds = 60;
        public bool IsExistLinkReward = true;
        /// <summary>
        /// Read by GameStart at launch and, when non-empty, sent to SDKManager.Event.
        /// </summary>
        public string lastOperate = string.Empty;

        public UserData()
        {
            this.SkinList = new List<UserSkin> {
                new UserSkin { SkinId = 0 },
                new UserSkin { SkinId = 1 },
                new UserSkin { SkinId = 2 },
                new UserSkin { SkinId = 3 },
                new UserSkin { SkinId = 4 },
                new UserSkin { SkinId = 5 }
            };
            this.CityList = new List<UserSkin> {
                new UserSkin { SkinId = 0 }
            };
            this.MaxScoreScene = new List<MapMaxScore>();
            // MapId is the row index, so scenes are taken to be numbered 0 to Count-1; an empty
            // config leaves the list empty.
            for (int i = 0; i < ConfigMgr.ScenesConfig.Count; i++)
            {
                this.MaxScoreScene.Add(new MapMaxScore {
                    MapId = i,
                    MaxScore = 0
                });
            }
            this.setting = new UserSetting();
        }

        /// <summary>
        /// Keeps only a higher score: with 120 stored, 90 changes nothing and 150 replaces it. An
        /// unknown mapId is dropped silently.
        /// </summary>
        public void SetMaxScore(int score, int mapId)
        {
            for (int i = 0; i < this.MaxScoreScene.Count; i++)
            {
                if ((mapId == this.MaxScoreScene[i].MapId) && (this.MaxScoreScene[i].MaxScore < score))
                {
                    this.MaxScoreScene[i].MaxScore = score;
                }
            }
        }

        /// <summary>
        /// Returns 0 when no entry has the mapId; if several share it, the last one wins.
        /// </summary>
        public int GetMaxScore(int mapId)
        {
            int result = 0;
            for (int i = 0; i < this.MaxScoreScene.Count; i++)
            {
                if (mapId == this.MaxScoreScene[i].MapId)
                {
                    result = this.MaxScoreScene[i].MaxScore;
                }
            }
            return result;
        }

        /// <summary>
        /// Adds a UserSkin for id only when none exists; NewUnlock stays false on the new record.
        /// </summary>
        public void UpdateSkin(int id, bool state)
        {
            SoulEngine.Log.Debug("UpdateSkin: " + id);
            if (GetSkin(id) == null)
            {
                UserSkin item = new UserSkin {
                    SkinId = id
                };
                this.SkinList.Add(item);
            }
        }

        public UserSkin GetSkin(int id)
        {
            foreach (UserSkin skin in this.SkinList)
            {
                if (skin.SkinId == id)
                {
                    return skin;
                }
            }
            return null;
        }

        public bool IsGetSkin(int id)
        {
            foreach (UserSkin skin in this.SkinList)
            {
                if (skin.SkinId == id)
                {
                    return true;
                }
            }
            return false;
        }

        public List<int> GetLockSkinList()
        {
            List<int> list = new List<int>();
            // Looks up SkinConfig by the string keys "0" to Count-1 and takes column 0 as the skin
            // id, so keys must run contiguously from 0 and column 0 must parse as an int or this
            // throws.
            for (int i = 0; i < ConfigMgr.SkinConfig.Count; i++)
            {
                int item = int.Parse(ConfigMgr.SkinConfig[i.ToString()][0]);
                if (!this.IsGetSkin(item))
                {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Unlike IsBuyCity and AddCity, this tolerates a null or empty CityList and returns null
        /// in that case.
        /// </summary>
        public UserSkin GetCity(int id)
        {
            if ((this.CityList != null) && (this.CityList.Count != 0))
            {
                foreach (UserSkin skin in this.CityList)
                {
                    if (skin.SkinId == id)
                    {
                        return skin;
                    }
                }
            }
            return null;
        }

        public bool IsBuyCity(int id)
        {
            foreach (UserSkin skin in this.CityList)
            {
                if (skin.SkinId == id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Appends city id once; a repeat call finds the existing entry and does nothing.
        /// </summary>
        public void AddCity(int id, bool state)
        {
            SoulEngine.Log.Debug("AddCity: " + id);
            if (GetCity(id) == null)
            {
                UserSkin item = new UserSkin {
                    SkinId = id
                };
                this.CityList.Add(item);
                SoulEngine.Log.Info(this.CityList.Count);
            }
        }

        /// <summary>
        /// Column 5 of each scene row is compared with Level: at Level 3 a row holding 2 is added
        /// as a city and one holding 5 is not. The row key, parsed as an int, becomes the city id.
        /// </summary>
        public void UnLockMapData()
        {
            foreach (KeyValuePair<string, string[]> pair in ConfigMgr.ScenesConfig)
            {
                int unlockLevel = int.Parse(pair.Value[5]);
                if (this.Level >= unlockLevel)
                {
                    AddCity(int.Parse(pair.Key), true);
                }
            }
        }

        /// <summary>
        /// Checks ids 0 to ScenesConfig.Count-1 in ascending order and returns those not in
        /// CityList; with 4 scenes and cities {0, 2} the result is [1, 3].
        /// </summary>
        public List<int> GetLockMapList()
        {
            List<int> list = new List<int>();
            for (int i = 0; i < ConfigMgr.ScenesConfig.Count; i++)
            {
                if (!IsBuyCity(i))
                {
                    list.Add(i);
                }
            }
            return list;
        }
    }
}
