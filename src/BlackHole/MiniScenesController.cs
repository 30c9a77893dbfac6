/*
 * The menu's map picker: one clickable map a row of ScenesConfig, found as the child named by the
 * map's scene name, with a "Lock" child shown while the map is not owned. Clicking an owned map
 * sends MapClick, a locked one MapUnlock, each with the map id.
 */
namespace BlackHole
{
    using SoulEngine;
    using UnityEngine;
    using UnityEngine.UI;

    public class MiniScenesController : MonoBehaviour
    {
        private void Awake()
        {
            for (int i = 0; i < ConfigMgr.ScenesConfig.Count; i++)
            {
                int mapId = i;
                GetMap(mapId).GetComponent<Button>().onClick.AddListener(() => MapClicked(mapId));
            }
            UpdateMapUnlock();
        }

        private Transform GetMap(int mapId)
        {
            return transform.Find(ConfigMgr.ScenesConfig[mapId.ToString()][1]);
        }

        private void MapClicked(int mapId)
        {
            string evt = HoleDataMgr.UserData.IsBuyCity(mapId) ? "MapClick" : "MapUnlock";
            EventControl.Dispatch(this, evt, mapId.ToString());
        }

        public void UpdateMapUnlock()
        {
            for (int i = 0; i < ConfigMgr.ScenesConfig.Count; i++)
            {
                GetMap(i).Find("Lock").gameObject.SetActive(!HoleDataMgr.UserData.IsBuyCity(i));
            }
        }

        public void Show()
        {
            gameObject.SetActive(true);
            UpdateMapUnlock();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Active(bool state)
        {
            gameObject.SetActive(state);
        }
    }
}
