/*
 * Static registry of every hole in the current round. LoadPlayer instantiates a hole from its
 * skin's prefab and adds it to a shared buffer that ranking, lookup and Clear all work on. Reset
 * refills the pools of skin indices and names. GetRandomSkin and GetRandomName drain those pools,
 * so no value repeats until the next Reset.
 */
using System;
using System.Collections.Generic;
using SoulEngine;
using UnityEngine;


namespace BlackHole
{
    public class PlayerPool
    {
        /// <summary>
        /// Holds both the local Player and the robots; GetPlayers reorders it in place.
        /// </summary>
        private static List<BasePlayer> _playerBuffer = new List<BasePlayer>();

        private static GameObject _playerPrefab = null;

        private static List<string> _randomNameList = new List<string>();

        private static List<int> _randomColorList = new List<int>();

        public static void Reset()
        {
            InitRandomSkinList();
            InitNamesList();
        }

        public static List<BasePlayer> GetPlayers()
        {
            // Sorting the shared list itself means GetPlayerRank and other readers see the order
            // from the most recent GetPlayers call.
            PlayerSort(_playerBuffer);
            return _playerBuffer;
        }

        public static Robot GetFirstRobot()
        {
            foreach (var player in _playerBuffer)
            {
                if (player.gameObject.GetComponent<Robot>() != null)
                {
                    return player as Robot;
                }
            }
            return null;
        }

        public static BasePlayer GetPlayer(int layer)
        {
            foreach (var player in _playerBuffer)
            {
                if (player == null) continue;
                if (player.gameObject.layer == layer) return player;
            }
            return null;
        }
        
        /// <summary>
        /// 排序
        /// </summary>
        private static void PlayerSort(List<BasePlayer> list)
        {
            // Sorts descending by Score, swapping in place; equal scores are not swapped. Example:
            // scores 3, 8, 5 become 8, 5, 3.
            for ( int i = 0; i < list.Count; i++ ) 
            {
                for ( int j = i + 1; j < list.Count; j++ ) 
                {   
                    if (list[i].Score < list[j].Score)
                    {
                        BasePlayer tmp = list[ i ];
                        list[ i ] = list[ j ];
                        list[ j ] = tmp;
                    }
                }
            }
        }

        public static T LoadPlayer<T>(int layer, int index) where T : BasePlayer
        {
            var sceneCanvas = UnitySingleton<SceneMgr>.Instance.SceneCanvas;
            // Spawns under the scene canvas, using the prefab named in column 6 of the skin's
            // config row.
            GameObject holeObj = UnityExtend.CreateLocalChild(sceneCanvas, GetHolePrefab(index));
            T player = holeObj.AddComponent<T>();
            player.ChangeSkin(index);

            if (player.IsTrail)
            {
                UnitySingleton<AnimTrailRoot>.Instance.CreatePlayerTrail(player, player.SkinColor, 3f);
                // Reparents the shared trail root under the scene canvas each time a trailed hole
                // is loaded.
                UnitySingleton<AnimTrailRoot>.Instance.transform.SetParent(UnitySingleton<SceneMgr>.Instance.SceneCanvas.transform);
            }

            player.SetLayer(layer);
            _playerBuffer.Add(player);
            return player;
        }

        private static GameObject GetHolePrefab(int index)
        {
            if (!ConfigMgr.SkinConfig.ContainsKey (index.ToString ())) {
                Log.Error ("load hole error..."+index);
            }
            string prefabName="Prefabs/Hole/" + ConfigMgr.SkinConfig[index.ToString()][6];
            return Resources.Load<GameObject>(prefabName);
        }

        public static void Clear()
        {
            UnitySingleton<AnimTrailRoot>.Instance.RemovePlayerTrail();

            foreach (BasePlayer player in _playerBuffer)
            {
                GameObject.Destroy(player.gameObject);
            }
            _playerBuffer.Clear();
            _randomNameList.Clear();
            _randomColorList.Clear();
        }

        public static string GetRandomName()
        {
            int index = UnityEngine.Random.Range(0, _randomNameList.Count);
            string name = _randomNameList[index];
            // Removing the picked name keeps names unique per round, so at least one name must
            // remain for each call.
            _randomNameList.Remove(name);

            return name;
        }

        public static int GetOtherPlayerCount()
        {
            int count = 0;
            foreach (BasePlayer player in _playerBuffer)
            {
                // Counts every active buffered hole, the local Player included.
                if (player.gameObject.activeInHierarchy)
                    count++;
            }
            return count;
        }

        public static int GetRandomSkin()
        {
            int index = UnityEngine.Random.Range(0, _randomColorList.Count);
            int color = _randomColorList[index];
            // Skin indices are unique, so Remove drops exactly the picked entry.
            _randomColorList.Remove(color);
            return color;
        }

        public static bool IsPlayer(BasePlayer player)
        {
            return player.gameObject.GetComponent<Player>() != null;
        }

        public static int GetPlayerRank()
        {
            foreach (BasePlayer player in _playerBuffer)
            {
                if (IsPlayer(player))
                {
                    // Rank is 1-based in the buffer's current order; 0 means no entry has a Player
                    // component.
                    return _playerBuffer.IndexOf(player) + 1;
                }
            }
            return 0;
        }

        private static void InitRandomSkinList()
        {
            _randomColorList.Clear();
            // Fills indices 0 to Count-2 of the skin config; for example, 20 rows give 0 through
            // 18.
            for (int i = 0; i < ConfigMgr.SkinConfig.Count - 1; i++)
            {
                _randomColorList.Add(i);
            }
        }
        private static void InitNamesList()
        {
            _randomNameList.Clear();
            // Likewise takes every name except the last array entry.
            for (int i = 0; i < ConfigMgr.Names.Length - 1; i++)
            {
                _randomNameList.Add(ConfigMgr.Names[i]);
            }
        }

        
        

    }

}
