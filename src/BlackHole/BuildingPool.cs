/*
 * Keeps one static list of swallowable transforms shared by all holes. InitPool seeds it,
 * BaseBuilding.OnEnable adds each object back when enabled, and GetEateBuildings picks the entries
 * a hole of a given radius can take while dropping inactive ones.
 */
using SoulEngine;
using System.Collections.Generic;
using UnityEngine;

namespace BlackHole
{
    public class BuildingPool
    {
        static List<Transform> BuildingBuffer = new List<Transform>();

        public static void InitPool(Transform[] array)
        {
            BuildingBuffer.Clear();
            foreach (Transform item in array)
            {
                // Keeps only objects tagged "building" that carry a BoxCollider.
                if (item.gameObject.tag != "building")
                {
                    continue;
                }
                if (item.gameObject.GetComponent<BoxCollider>() == null)
                {
                    continue;
                }
                BuildingBuffer.Add(item);
            }
            Log.Warning("count: " + BuildingBuffer.Count);
        }

        /// <summary>
        /// Entries without a BaseBuilding stay in the list but are never returned. The height cut
        /// uses the HoleLevel of SceneMgr.Instance.Player whichever hole asks.
        /// </summary>
        public static List<Transform> GetEateBuildings(int size)
        {
            List<Transform> eateBuildings = new List<Transform>();
            for (int i = 0; i < BuildingBuffer.Count; i++)
            {
                Transform tr = BuildingBuffer[i];
                BaseBuilding building = tr.GetComponent<BaseBuilding>();
                if (building != null)
                {
                    if (tr.gameObject.activeInHierarchy)
                    {
                        if (building.EatedSize <= size && !eateBuildings.Contains(tr))
                        {
                            if (tr.transform.position.y < (SceneMgr.Instance.Player.HoleLevel + 5))
                            {
                                eateBuildings.Add(tr);
                            }
                        }
                    }
                    else
                    {
                        // Inactive entries are dropped, and the decrement keeps the element
                        // shifted into this slot from being skipped; OnEnable adds them back
                        // later.
                        BuildingBuffer.Remove(tr);
                        i--;
                    }
                }
            }
            return eateBuildings;
        }

        public static void AddBuilding(Transform tr)
        {
            if (!BuildingBuffer.Contains(tr))
            {
                BuildingBuffer.Add(tr);
            }
        }

        public static void RemoveBuilding(Transform tr)
        {
            if (BuildingBuffer.Contains(tr))
            {
                BuildingBuffer.Remove(tr);
            }
        }
    }
}
