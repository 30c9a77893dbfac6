/*
 * Keeps one hole's tallies and its floating name badge. Start creates the PlayerInfo prefab as a
 * child and fills in name, colour and rank, and Update keeps the badge under the hole at height
 * 0.05. BasePlayer.AddScore passes each swallowed building's key to CalculateCount, which bumps
 * counters from fixed key lists. For the human hole, CalculateCount then hands scores and counts
 * to HoleDataMgr. KillCount is raised by BasePlayer.
 */
using SoulEngine;
using UnityEngine;
using UnityEngine.UI;

namespace BlackHole
{
    public class BasePlayerInfo : MonoBehaviour
    {
        public BasePlayer Player;
        public GameObject ObjPlayerInfo;
        public int LouCount;
        public int CarCount;
        public int PeopleCount;
        public int PoliceCount;
        public int KillCount;
        /// <summary>
        /// True when this object is on the layer named "player".
        /// </summary>
        protected bool IsPlayer { get { return gameObject.layer == LayerMask.NameToLayer("player"); } }

        void Start()
        {
            Player = gameObject.GetComponent<BasePlayer>();
            ObjPlayerInfo = UnityExtend.CreateLocalChild(gameObject, Resources.Load<GameObject>("Prefabs/PlayerInfo"));
            // Name, level and colour are read once here; later changes show only if
            // SetPlayerNameAndLevel is called again.
            SetPlayerNameAndLevel(Player.PlayerName, Player.PlayerLevel, Player.SkinColor);
        }

        void Update()
        {
            if (ObjPlayerInfo != null)
            {
                ObjPlayerInfo.transform.position = new Vector3(transform.position.x, 0.05f, transform.position.z);
            }
        }

        public void SetPlayerNameAndLevel(string playerName, int level, Color holeColor)
        {
            ObjPlayerInfo.GetTextByName("PlayerName").color = holeColor;
            ObjPlayerInfo.GetTextByName("PlayerName").text = playerName;
            SetDuanweiAndXing(ObjPlayerInfo.transform.GetChildByName("Tr_Bedge"), level);
        }

        public void CalculateCount(string key)
        {
            //警察
            if (key == "1008")
            {
                // Key 1008 is also in the next list, so it raises both PoliceCount and
                // PeopleCount.
                PoliceCount++;
            }

            //人
            if (key == "1005" || key == "1006" || key == "1007" || key == "1008" || key == "1009")
            {
                PeopleCount++;
            }
            //车
            if (key == "2013" || key == "3004" || key == "3005" || key == "3006" || key == "3007")
            {
                CarCount++;
            }
            //楼
            if (key == "3011" || key == "3012" || key == "3013" || key == "3014" || key == "3015" || key == "3017" || key == "4002" || key == "4003" || key == "4004" || key == "4005" || key == "4006" || key == "4007" || key == "4009" || key == "5001" || key == "5002" || key == "5003" || key == "5004" || key == "5005" || key == "6001" || key == "6002" || key == "6003" || key == "6004" || key == "6005" || key == "6006")
            {
                LouCount++;
            }

            // Only the human hole records progress; the best map score is saved in mode 1 unless a
            // locked map is being tried.
            if (IsPlayer)
            {
                if (CommonData.GameMode == 1 && !CommonData.IsTryLockMap)
                {
                    HoleDataMgr.UserData.SetMaxScore(Player.Score, CommonData.CurMapId);
                }
                HoleDataMgr.SetEateMaxCount(this);
                HoleDataMgr.UnLockNewSkinAndNotice();
            }
        }

        /// <summary>
        /// Maps a level to a rank and a star count. Levels 1 to 6 use three stars per rank, e.g.
        /// level 5 gives rank 2 with 2 stars. Later levels use five stars per rank starting at rank
        /// 3, e.g. level 12 gives rank 4 with 1 star.
        /// </summary>
        private void SetDuanweiAndXing(Transform trParent, int level)
        {
            int duanwei, xing;
            if (level <= 6)
            {
                duanwei = (level - 1) / 3 + 1;
                xing = (level - 1) % 3 + 1;
            }
            else
            {
                duanwei = (level - 6 - 1) / 5 + 3;
                xing = (level - 6 - 1) % 5 + 1;
            }

            trParent.HideAllChild();
            // The rank is the child's name; if no child has it, the badge stays hidden.
            Transform tmp = trParent.Find(duanwei.ToString());
            if (tmp == null)
            {
                return;
            }
            tmp.gameObject.SetActive(true);
            tmp.HideAllChild();
            // Turns on the first xing children, so the rank object needs at least that many.
            for (int i = 0; i < xing; i++)
            {
                tmp.GetChild(i).gameObject.SetActive(true);
            }
        }
    }
}
